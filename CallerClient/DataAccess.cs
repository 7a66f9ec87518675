/*
 * 来电记录的读写和号码归属地查询；经DbFactory按DBType在Access或SQL Server上运行，连接字符串为CallerDB，值都以参数传入
 */
using System;
using System.Configuration;
using System.Data;

namespace CallerClient
{
    public static class DataAccess
    {
        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["CallerDB"].ConnectionString; }
        }

        /// <summary>
        /// 执行查询，返回第一个结果集
        /// </summary>
        private static DataTable Query(string sql, params IDbDataParameter[] parameters)
        {
            using (IDbConnection conn = DbFactory.IDbConnection(ConnectionString))
            {
                IDbCommand comm = DbFactory.IDbCommand(sql, conn);
                foreach (IDbDataParameter p in parameters)
                    comm.Parameters.Add(p);
                DataSet ds = new DataSet();
                DbFactory.IDbDataAdapter(comm).Fill(ds);
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// 按编号获取来电记录
        /// </summary>
        public static DataTable GetCallLog(int id)
        {
            return Query("SELECT * FROM CallLog WHERE ID = @ID",
                DbFactory.IDbDataParameter("@ID", dbType.Int, id));
        }

        /// <summary>
        /// 获取某号码的全部来电记录
        /// </summary>
        public static DataTable GetCallLog(string telNumber)
        {
            return Query("SELECT * FROM CallLog WHERE TelNumber = @TelNumber ORDER BY DateAndTime DESC",
                DbFactory.IDbDataParameter("@TelNumber", dbType.NVarChar, telNumber));
        }

        /// <summary>
        /// 获取来电记录
        /// </summary>
        /// <param name="type">0：当天，1：当月</param>
        /// <param name="date">日期</param>
        public static DataTable GetCallLog(int type, string date)
        {
            DateTime start = DateTime.Parse(date).Date;
            if (type == 1)
                start = start.AddDays(1 - start.Day);
            DateTime end = type == 1 ? start.AddMonths(1) : start.AddDays(1);
            return Query("SELECT * FROM CallLog WHERE DateAndTime >= @Start AND DateAndTime < @End ORDER BY DateAndTime DESC",
                DbFactory.IDbDataParameter("@Start", dbType.DateTime, start),
                DbFactory.IDbDataParameter("@End", dbType.DateTime, end));
        }

        /// <summary>
        /// 按手机号码前7位查询归属地
        /// </summary>
        public static DataTable GetMobileCode(string code)
        {
            return Query("SELECT * FROM MobileCode WHERE Code = @Code",
                DbFactory.IDbDataParameter("@Code", dbType.NVarChar, code));
        }

        /// <summary>
        /// 按区号（不含前导0）查询归属地
        /// </summary>
        public static DataTable GetTelCode(int telCode)
        {
            return Query("SELECT * FROM TelCode WHERE TelCode = @TelCode",
                DbFactory.IDbDataParameter("@TelCode", dbType.Int, telCode));
        }

        /// <summary>
        /// 在事务中保存一条来电记录
        /// </summary>
        public static void InsertCallLogTran(string telNumber, string source, string dateAndTime, int clientID, string clientName)
        {
            using (IDbConnection conn = DbFactory.IDbConnection(ConnectionString))
            {
                conn.Open();
                IDbTransaction tran = conn.BeginTransaction();
                try
                {
                    IDbCommand comm = DbFactory.IDbCommand("INSERT INTO CallLog (TelNumber, Source, DateAndTime, ClientID, ClientName) VALUES (@TelNumber, @Source, @DateAndTime, @ClientID, @ClientName)", conn);
                    comm.Transaction = tran;
                    comm.Parameters.Add(DbFactory.IDbDataParameter("@TelNumber", dbType.NVarChar, telNumber));
                    comm.Parameters.Add(DbFactory.IDbDataParameter("@Source", dbType.NVarChar, source));
                    comm.Parameters.Add(DbFactory.IDbDataParameter("@DateAndTime", dbType.DateTime, DateTime.Parse(dateAndTime)));
                    comm.Parameters.Add(DbFactory.IDbDataParameter("@ClientID", dbType.Int, clientID));
                    comm.Parameters.Add(DbFactory.IDbDataParameter("@ClientName", dbType.NVarChar, clientName));
                    comm.ExecuteNonQuery();
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 清空全部来电记录
        /// </summary>
        public static void ClearData()
        {
            using (IDbConnection conn = DbFactory.IDbConnection(ConnectionString))
            {
                conn.Open();
                DbFactory.IDbCommand("DELETE FROM CallLog", conn).ExecuteNonQuery();
            }
        }
    }
}
