-- CallerDB的表结构和归属地数据（SQL Server脚本，以GO分批）
CREATE TABLE CallLog (
    ID INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TelNumber nvarchar(50) NOT NULL,
    Source nvarchar(200) NULL,
    DateAndTime datetime NOT NULL,
    ClientID int NOT NULL DEFAULT 0,
    ClientName nvarchar(100) NULL
)
GO
CREATE TABLE MobileCode (
    ID INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Code nvarchar(7) NOT NULL,
    Area nvarchar(100) NOT NULL
)
GO
CREATE TABLE TelCode (
    ID INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Province nvarchar(50) NOT NULL,
    Area nvarchar(50) NOT NULL,
    TelCode int NOT NULL,
    ZipCode nvarchar(6) NULL
)
GO
INSERT INTO MobileCode (Code, Area) VALUES (N'1380013', N'北京 移动');
INSERT INTO MobileCode (Code, Area) VALUES (N'1350000', N'北京 移动');
INSERT INTO MobileCode (Code, Area) VALUES (N'1390571', N'浙江杭州 移动');
INSERT INTO MobileCode (Code, Area) VALUES (N'1390755', N'广东深圳 移动');
INSERT INTO MobileCode (Code, Area) VALUES (N'1392200', N'广东广州 移动');
GO
INSERT INTO TelCode (Province, Area, TelCode, ZipCode) VALUES (N'北京', N'北京', 10, N'100000');
INSERT INTO TelCode (Province, Area, TelCode, ZipCode) VALUES (N'上海', N'上海', 21, N'200000');
INSERT INTO TelCode (Province, Area, TelCode, ZipCode) VALUES (N'广东', N'广州', 20, N'510000');
INSERT INTO TelCode (Province, Area, TelCode, ZipCode) VALUES (N'广东', N'深圳', 755, N'518000');
INSERT INTO TelCode (Province, Area, TelCode, ZipCode) VALUES (N'浙江', N'杭州', 571, N'310000');
INSERT INTO TelCode (Province, Area, TelCode, ZipCode) VALUES (N'江苏', N'南京', 25, N'210000');
GO
