namespace CallerServer
{
    partial class Default
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labSource;
        private System.Windows.Forms.Label labDateAndTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox tbxClientName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label labLastPostDate;
        private System.Windows.Forms.TextBox tbxLastPostBody;
        private System.Windows.Forms.TextBox tbxTelNumber;
        private System.Windows.Forms.Button btnShow;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labUserType;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ColumnHeader columnHeader0;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TextBox tbxHost;
        private System.Windows.Forms.TextBox tbxPort;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.TextBox tbxNetState;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 最近来电ToolStripMenuItem;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNow;
        private System.Windows.Forms.Button btnNowMonth;
        private System.Windows.Forms.Button btnOpenPort;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.CheckBox cbxAutoRun;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbxToShow;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label labLastPostName;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbxClientID;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label labConsultantName;
        private System.Windows.Forms.ListBox lbxAT;
        private System.Windows.Forms.CheckBox cbxAgcenable;
        private System.Windows.Forms.CheckBox cbxEchoenable;
        private System.Windows.Forms.ComboBox cbxRecformat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOpenDir;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ListView lvwLines;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Timer timerRestart;


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Default));
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.tbxLastPostBody = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labLastPostName = new System.Windows.Forms.Label();
            this.labLastPostDate = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.labConsultantName = new System.Windows.Forms.Label();
            this.tbxClientID = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.labUserType = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.tbxClientName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnShow = new System.Windows.Forms.Button();
            this.tbxTelNumber = new System.Windows.Forms.TextBox();
            this.labDateAndTime = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labSource = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOpenDir = new System.Windows.Forms.Button();
            this.cbxAgcenable = new System.Windows.Forms.CheckBox();
            this.cbxRecformat = new System.Windows.Forms.ComboBox();
            this.cbxEchoenable = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvwLines = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxToShow = new System.Windows.Forms.CheckBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.cbxAutoRun = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnOpenPort = new System.Windows.Forms.Button();
            this.tbxHost = new System.Windows.Forms.TextBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.tbxNetState = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.tbxPort = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader0 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.最近来电ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnNowMonth = new System.Windows.Forms.Button();
            this.btnNow = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label14 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lbxAT = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.timerRestart = new System.Windows.Forms.Timer(this.components);
            this.tabPage2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox6);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(564, 396);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "来电显示";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.tbxLastPostBody);
            this.groupBox6.Controls.Add(this.label18);
            this.groupBox6.Controls.Add(this.label12);
            this.groupBox6.Controls.Add(this.labLastPostName);
            this.groupBox6.Controls.Add(this.labLastPostDate);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Location = new System.Drawing.Point(9, 240);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(549, 150);
            this.groupBox6.TabIndex = 23;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "最后回访";
            // 
            // tbxLastPostBody
            // 
            this.tbxLastPostBody.Location = new System.Drawing.Point(137, 20);
            this.tbxLastPostBody.Multiline = true;
            this.tbxLastPostBody.Name = "tbxLastPostBody";
            this.tbxLastPostBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxLastPostBody.Size = new System.Drawing.Size(337, 64);
            this.tbxLastPostBody.TabIndex = 7;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(78, 120);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(53, 12);
            this.label18.TabIndex = 11;
            this.label18.Text = "回访者：";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(66, 23);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 6;
            this.label12.Text = "回访内容：";
            // 
            // labLastPostName
            // 
            this.labLastPostName.AutoSize = true;
            this.labLastPostName.Location = new System.Drawing.Point(138, 121);
            this.labLastPostName.Name = "labLastPostName";
            this.labLastPostName.Size = new System.Drawing.Size(11, 12);
            this.labLastPostName.TabIndex = 14;
            this.labLastPostName.Text = "-";
            // 
            // labLastPostDate
            // 
            this.labLastPostDate.AutoSize = true;
            this.labLastPostDate.Location = new System.Drawing.Point(138, 96);
            this.labLastPostDate.Name = "labLastPostDate";
            this.labLastPostDate.Size = new System.Drawing.Size(11, 12);
            this.labLastPostDate.TabIndex = 8;
            this.labLastPostDate.Text = "-";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(66, 95);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 5;
            this.label11.Text = "回访时间：";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.labConsultantName);
            this.groupBox4.Controls.Add(this.tbxClientID);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.labUserType);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.tbxClientName);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Location = new System.Drawing.Point(9, 119);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(549, 115);
            this.groupBox4.TabIndex = 22;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "客户信息";
            // 
            // labConsultantName
            // 
            this.labConsultantName.AutoSize = true;
            this.labConsultantName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labConsultantName.ForeColor = System.Drawing.Color.Crimson;
            this.labConsultantName.Location = new System.Drawing.Point(136, 74);
            this.labConsultantName.Name = "labConsultantName";
            this.labConsultantName.Size = new System.Drawing.Size(15, 14);
            this.labConsultantName.TabIndex = 22;
            this.labConsultantName.Text = "-";
            // 
            // tbxClientID
            // 
            this.tbxClientID.Location = new System.Drawing.Point(388, 42);
            this.tbxClientID.Name = "tbxClientID";
            this.tbxClientID.Size = new System.Drawing.Size(86, 21);
            this.tbxClientID.TabIndex = 16;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(352, 46);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(41, 12);
            this.label20.TabIndex = 15;
            this.label20.Text = "编号：";
            // 
            // labUserType
            // 
            this.labUserType.AutoSize = true;
            this.labUserType.Location = new System.Drawing.Point(137, 20);
            this.labUserType.Name = "labUserType";
            this.labUserType.Size = new System.Drawing.Size(11, 12);
            this.labUserType.TabIndex = 10;
            this.labUserType.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(66, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "客户类型：";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(90, 77);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(41, 12);
            this.label19.TabIndex = 12;
            this.label19.Text = "顾问：";
            // 
            // tbxClientName
            // 
            this.tbxClientName.Location = new System.Drawing.Point(137, 42);
            this.tbxClientName.Name = "tbxClientName";
            this.tbxClientName.Size = new System.Drawing.Size(209, 21);
            this.tbxClientName.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(90, 46);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 3;
            this.label10.Text = "姓名：";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnShow);
            this.groupBox2.Controls.Add(this.tbxTelNumber);
            this.groupBox2.Controls.Add(this.labDateAndTime);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.labSource);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(9, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(549, 107);
            this.groupBox2.TabIndex = 21;
            this.groupBox2.TabStop = false;
            // 
            // btnShow
            // 
            this.btnShow.Location = new System.Drawing.Point(326, 25);
            this.btnShow.Name = "btnShow";
            this.btnShow.Size = new System.Drawing.Size(60, 25);
            this.btnShow.TabIndex = 8;
            this.btnShow.Text = "查询(&S)";
            this.btnShow.UseVisualStyleBackColor = true;
            this.btnShow.Click += new System.EventHandler(this.btnShow_Click);
            // 
            // tbxTelNumber
            // 
            this.tbxTelNumber.BackColor = System.Drawing.Color.NavajoWhite;
            this.tbxTelNumber.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbxTelNumber.ForeColor = System.Drawing.Color.Red;
            this.tbxTelNumber.Location = new System.Drawing.Point(140, 25);
            this.tbxTelNumber.Name = "tbxTelNumber";
            this.tbxTelNumber.Size = new System.Drawing.Size(180, 26);
            this.tbxTelNumber.TabIndex = 7;
            // 
            // labDateAndTime
            // 
            this.labDateAndTime.AutoSize = true;
            this.labDateAndTime.Location = new System.Drawing.Point(141, 83);
            this.labDateAndTime.Name = "labDateAndTime";
            this.labDateAndTime.Size = new System.Drawing.Size(11, 12);
            this.labDateAndTime.TabIndex = 6;
            this.labDateAndTime.Text = "-";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(69, 84);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 5;
            this.label8.Text = "来电时间：";
            // 
            // labSource
            // 
            this.labSource.AutoSize = true;
            this.labSource.ForeColor = System.Drawing.Color.Green;
            this.labSource.Location = new System.Drawing.Point(141, 57);
            this.labSource.Name = "labSource";
            this.labSource.Size = new System.Drawing.Size(11, 12);
            this.labSource.TabIndex = 4;
            this.labSource.Text = "-";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(69, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "归 属 地：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "来电号码：";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox7);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(564, 396);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "录音设置";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label3);
            this.groupBox7.Controls.Add(this.btnOpenDir);
            this.groupBox7.Controls.Add(this.cbxAgcenable);
            this.groupBox7.Controls.Add(this.cbxRecformat);
            this.groupBox7.Controls.Add(this.cbxEchoenable);
            this.groupBox7.Controls.Add(this.label13);
            this.groupBox7.Location = new System.Drawing.Point(6, 208);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(552, 182);
            this.groupBox7.TabIndex = 8;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "录音设置";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 12);
            this.label3.TabIndex = 18;
            this.label3.Text = "录音文件压缩格式：";
            // 
            // btnOpenDir
            // 
            this.btnOpenDir.Location = new System.Drawing.Point(130, 80);
            this.btnOpenDir.Name = "btnOpenDir";
            this.btnOpenDir.Size = new System.Drawing.Size(75, 23);
            this.btnOpenDir.TabIndex = 24;
            this.btnOpenDir.Text = "打开文件夹";
            this.btnOpenDir.UseVisualStyleBackColor = true;
            this.btnOpenDir.Click += new System.EventHandler(this.btnOpenDir_Click);
            // 
            // cbxAgcenable
            // 
            this.cbxAgcenable.AutoSize = true;
            this.cbxAgcenable.Location = new System.Drawing.Point(214, 55);
            this.cbxAgcenable.Name = "cbxAgcenable";
            this.cbxAgcenable.Size = new System.Drawing.Size(72, 16);
            this.cbxAgcenable.TabIndex = 21;
            this.cbxAgcenable.Text = "自动增益";
            this.cbxAgcenable.UseVisualStyleBackColor = true;
            // 
            // cbxRecformat
            // 
            this.cbxRecformat.FormattingEnabled = true;
            this.cbxRecformat.Location = new System.Drawing.Point(133, 29);
            this.cbxRecformat.Name = "cbxRecformat";
            this.cbxRecformat.Size = new System.Drawing.Size(261, 20);
            this.cbxRecformat.TabIndex = 19;
            // 
            // cbxEchoenable
            // 
            this.cbxEchoenable.AutoSize = true;
            this.cbxEchoenable.Location = new System.Drawing.Point(133, 55);
            this.cbxEchoenable.Name = "cbxEchoenable";
            this.cbxEchoenable.Size = new System.Drawing.Size(72, 16);
            this.cbxEchoenable.TabIndex = 20;
            this.cbxEchoenable.Text = "回音抵消";
            this.cbxEchoenable.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(60, 86);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 12);
            this.label13.TabIndex = 23;
            this.label13.Text = "录音文件：";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvwLines);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(552, 196);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "线路";
            // 
            // lvwLines
            // 
            this.lvwLines.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwLines.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9});
            this.lvwLines.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvwLines.FullRowSelect = true;
            this.lvwLines.GridLines = true;
            this.lvwLines.LabelEdit = true;
            this.lvwLines.LargeImageList = this.imageList1;
            this.lvwLines.Location = new System.Drawing.Point(3, 17);
            this.lvwLines.Name = "lvwLines";
            this.lvwLines.Size = new System.Drawing.Size(546, 173);
            this.lvwLines.SmallImageList = this.imageList1;
            this.lvwLines.TabIndex = 25;
            this.lvwLines.UseCompatibleStateImageBehavior = false;
            this.lvwLines.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwLines_AfterLabelEdit);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "";
            this.columnHeader5.Width = 0;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "姓名";
            this.columnHeader6.Width = 100;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "电话";
            this.columnHeader7.Width = 90;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "时间";
            this.columnHeader8.Width = 130;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "来自";
            this.columnHeader9.Width = 130;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "phone0.png");
            this.imageList1.Images.SetKeyName(1, "phone1.png");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(572, 422);
            this.tabControl1.TabIndex = 21;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox5);
            this.tabPage5.Controls.Add(this.groupBox3);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(564, 396);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "网络设置";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.cbxToShow);
            this.groupBox5.Controls.Add(this.btnUpdate);
            this.groupBox5.Controls.Add(this.cbxAutoRun);
            this.groupBox5.Location = new System.Drawing.Point(6, 271);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(552, 119);
            this.groupBox5.TabIndex = 19;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "其它设置";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 29;
            this.label7.Text = "来电弹窗：";
            this.label7.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 33);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 26;
            this.label9.Text = "开机运行：";
            // 
            // cbxToShow
            // 
            this.cbxToShow.AutoSize = true;
            this.cbxToShow.Location = new System.Drawing.Point(90, 74);
            this.cbxToShow.Name = "cbxToShow";
            this.cbxToShow.Size = new System.Drawing.Size(15, 14);
            this.cbxToShow.TabIndex = 28;
            this.cbxToShow.UseVisualStyleBackColor = true;
            this.cbxToShow.Visible = false;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(151, 26);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(82, 23);
            this.btnUpdate.TabIndex = 25;
            this.btnUpdate.Text = "检测新版(&U)";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // cbxAutoRun
            // 
            this.cbxAutoRun.AutoSize = true;
            this.cbxAutoRun.Location = new System.Drawing.Point(90, 31);
            this.cbxAutoRun.Name = "cbxAutoRun";
            this.cbxAutoRun.Size = new System.Drawing.Size(15, 14);
            this.cbxAutoRun.TabIndex = 27;
            this.cbxAutoRun.UseVisualStyleBackColor = true;
            this.cbxAutoRun.CheckedChanged += new System.EventHandler(this.cbxAutoRun_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnOpenPort);
            this.groupBox3.Controls.Add(this.tbxHost);
            this.groupBox3.Controls.Add(this.btnStop);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.tbxNetState);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.btnStart);
            this.groupBox3.Controls.Add(this.tbxPort);
            this.groupBox3.Location = new System.Drawing.Point(6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(552, 259);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "网络设置";
            // 
            // btnOpenPort
            // 
            this.btnOpenPort.Location = new System.Drawing.Point(148, 49);
            this.btnOpenPort.Name = "btnOpenPort";
            this.btnOpenPort.Size = new System.Drawing.Size(123, 23);
            this.btnOpenPort.TabIndex = 24;
            this.btnOpenPort.Text = "打开防火墙端口(&O)";
            this.btnOpenPort.UseVisualStyleBackColor = true;
            this.btnOpenPort.Click += new System.EventHandler(this.btnOpenPort_Click);
            // 
            // tbxHost
            // 
            this.tbxHost.Location = new System.Drawing.Point(315, 125);
            this.tbxHost.Name = "tbxHost";
            this.tbxHost.Size = new System.Drawing.Size(152, 21);
            this.tbxHost.TabIndex = 9;
            this.tbxHost.Text = "127.0.0.1";
            this.tbxHost.Visible = false;
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(162, 123);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 17;
            this.btnStop.Text = "停止(&S)";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(260, 129);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 12);
            this.label16.TabIndex = 10;
            this.label16.Text = "服务器：";
            this.label16.Visible = false;
            // 
            // tbxNetState
            // 
            this.tbxNetState.Enabled = false;
            this.tbxNetState.Location = new System.Drawing.Point(81, 84);
            this.tbxNetState.Name = "tbxNetState";
            this.tbxNetState.Size = new System.Drawing.Size(152, 21);
            this.tbxNetState.TabIndex = 16;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(38, 89);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(41, 12);
            this.label17.TabIndex = 15;
            this.label17.Text = "状态：";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(39, 54);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(41, 12);
            this.label15.TabIndex = 12;
            this.label15.Text = "端口：";
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(81, 123);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 14;
            this.btnStart.Text = "运行(&R)";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // tbxPort
            // 
            this.tbxPort.Location = new System.Drawing.Point(82, 50);
            this.tbxPort.Name = "tbxPort";
            this.tbxPort.Size = new System.Drawing.Size(50, 21);
            this.tbxPort.TabIndex = 11;
            this.tbxPort.Text = "2014";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.listView1);
            this.tabPage3.Controls.Add(this.panel2);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(564, 396);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "历史记录";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader0,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(0, 39);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(564, 357);
            this.listView1.TabIndex = 12;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader0
            // 
            this.columnHeader0.Text = "";
            this.columnHeader0.Width = 0;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "姓名";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "电话";
            this.columnHeader2.Width = 90;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "时间";
            this.columnHeader3.Width = 130;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "来自";
            this.columnHeader4.Width = 130;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.最近来电ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.Size = new System.Drawing.Size(140, 26);
            // 
            // 最近来电ToolStripMenuItem
            // 
            this.最近来电ToolStripMenuItem.Name = "最近来电ToolStripMenuItem";
            this.最近来电ToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.最近来电ToolStripMenuItem.Text = "最近来电(&S)";
            this.最近来电ToolStripMenuItem.Click += new System.EventHandler(this.最近来电ToolStripMenuItem_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnNowMonth);
            this.panel2.Controls.Add(this.btnNow);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.btnPrev);
            this.panel2.Controls.Add(this.btnClear);
            this.panel2.Controls.Add(this.dateTimePicker1);
            this.panel2.Controls.Add(this.label14);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(564, 39);
            this.panel2.TabIndex = 19;
            // 
            // btnNowMonth
            // 
            this.btnNowMonth.Location = new System.Drawing.Point(199, 7);
            this.btnNowMonth.Name = "btnNowMonth";
            this.btnNowMonth.Size = new System.Drawing.Size(41, 23);
            this.btnNowMonth.TabIndex = 10;
            this.btnNowMonth.Text = "本月";
            this.btnNowMonth.UseVisualStyleBackColor = true;
            this.btnNowMonth.Click += new System.EventHandler(this.btnNowMonth_Click);
            // 
            // btnNow
            // 
            this.btnNow.Location = new System.Drawing.Point(346, 7);
            this.btnNow.Name = "btnNow";
            this.btnNow.Size = new System.Drawing.Size(38, 23);
            this.btnNow.TabIndex = 9;
            this.btnNow.Text = "今日";
            this.btnNow.UseVisualStyleBackColor = true;
            this.btnNow.Click += new System.EventHandler(this.btnNow_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(295, 7);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(45, 23);
            this.btnNext.TabIndex = 8;
            this.btnNext.Text = "后1天";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(246, 7);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(43, 23);
            this.btnPrev.TabIndex = 7;
            this.btnPrev.Text = "前1天";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(464, 6);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(82, 23);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "全部清空(&C)";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(53, 9);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(132, 21);
            this.dateTimePicker1.TabIndex = 4;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(15, 13);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(41, 12);
            this.label14.TabIndex = 5;
            this.label14.Text = "日期：";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.lbxAT);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(564, 396);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "状态";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lbxAT
            // 
            this.lbxAT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxAT.FormattingEnabled = true;
            this.lbxAT.ItemHeight = 12;
            this.lbxAT.Location = new System.Drawing.Point(3, 3);
            this.lbxAT.Name = "lbxAT";
            this.lbxAT.Size = new System.Drawing.Size(558, 390);
            this.lbxAT.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8);
            this.panel1.Size = new System.Drawing.Size(588, 438);
            this.panel1.TabIndex = 22;
            // 
            // timerRestart
            // 
            this.timerRestart.Interval = 200;
            this.timerRestart.Tick += new System.EventHandler(this.timerRestart_Tick);
            // 
            // Default
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 438);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Default";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "云帆来电显示系统(服务器) for YF4";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Default_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Default_FormClosed);
            this.Load += new System.EventHandler(this.Default_Load);
            this.SizeChanged += new System.EventHandler(this.Default_SizeChanged);
            this.tabPage2.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
