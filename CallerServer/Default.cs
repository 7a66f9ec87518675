/*
 * Runs the server side of a caller-ID desk. A 200 ms UI timer polls each channel of the BriSDKLib
 * telephone device. A caller-ID event passes through FilterNumber and GetTel into the shared
 * TelNumber field, then CallNMBR works out where the number is from, and GetClientInfo fetches the
 * client through the Caller web service, fills the form, logs the call and reloads the history
 * list. Each stage pushes Base64 fields framed as key:value and ended by $ to every TCP client
 * accepted by the background Host thread, through Send. Hook events start and stop per-channel WAV
 * recording, and settings are read from app.config at load and written back by SaveConfig on a
 * real shutdown.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using CallerServer.CallerAPI;
using CallerClient;

namespace CallerServer
{
    /// <summary>
    /// 来电显示主窗体
    /// 服务器端
    /// </summary>
    public partial class Default : Form
    {
        /// <summary>
        /// Passed as cmdShow to ShowWindowAsync in ShowForm so that a hidden or minimized window
        /// comes back in its normal state.
        /// </summary>
        public const int WS_SHOWNORMAL = 1;
        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);  // 设置窗口显示
        //hWnd 应用程序标识  cmdShow  窗口状态（0隐藏，1正常）
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);  //设置此窗体为活动窗体
        /// <summary>
        /// 坐席API
        /// </summary>
        private Caller caller = null;
        /// <summary>
        /// Cleaned number of the latest call or manual lookup, written by FilterNumber. CallNMBR,
        /// GetClientInfo and the off-hook recording all read it, so a later call on any channel
        /// replaces the value they use.
        /// </summary>
        private string TelNumber = "";
        /// <summary>
        /// Listening socket used by the Host thread. btnStop_Click closes it, which makes the
        /// blocking Accept return with an exception.
        /// </summary>
        private Socket socket;

        /// <summary>
        /// Login dialog shown modally from the constructor. Its notifyIcon1 also serves as the tray
        /// icon for balloon tips and for the running or stopped icon.
        /// </summary>
        private Login login = new Login();
        private string lastNumber = "";
        private DateTime lastTelTime = DateTime.MinValue;
        /// <summary>
        /// Maps a channel index to a display name, parsed from the ChannelNames setting in the form
        /// index$name|index$name.
        /// </summary>
        private Dictionary<int, string> channelNames = new Dictionary<int, string>();
        /// <summary>
        /// Name of the channel of the latest caller-ID event, added to the source text and tips. A
        /// manual lookup keeps whatever value the last call left here.
        /// </summary>
        private string c_channelName = "";
        /// <summary>
        /// Channel count from the last successful Hardware_Start. The timer polls channels 0 to
        /// TelLines-1, so it polls nothing until a device opens.
        /// </summary>
        private int TelLines = 0;
        /// <summary>
        /// Per-channel state indexed by channel number. It has 128 slots, so channel indexes used
        /// by RecStart and RecClose must stay below 128.
        /// </summary>
        private tag_pstn_Data[] m_tagpstnData = new tag_pstn_Data[128];
        /// <summary>
        /// Listener thread. btnStop_Click sets it to null before closing the socket, which lets
        /// Host tell a deliberate stop apart from a socket failure.
        /// </summary>
        private Thread host = null;
        /// <summary>
        /// Accepted client connections. Every read or change happens under lock(users), because
        /// Host adds clients from its own thread while Send and btnStop_Click run on the UI thread.
        /// </summary>
        private List<Socket> users = new List<Socket>();
        /// <summary>
        /// True while stopped. The Host loop listens and accepts only while it is false.
        /// </summary>
        private bool btnStopState = false;
        /// <summary>
        /// Set when the device fails to open or reports a reconnect. timerRestart_Tick then retries
        /// Hardware_Start until a retry succeeds.
        /// </summary>
        private bool Restart = false;
        private DateTime restartTime = DateTime.Now;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Default()
        {
            // The database type must be set on DbFactory before InitializeComponent and any
            // DataAccess call. Any value other than Access, including a missing key, selects SQL
            // Server.
            if (ConfigurationManager.AppSettings["DatabaseType"] == "Access")
            {
                DbFactory.DBType = DatabaseType.Access;
            }
            else
            {
                DbFactory.DBType = DatabaseType.SqlServer;
            }
            InitializeComponent();
            // Attached before the login dialog runs, so the tray icon can restore the main window
            // from the start.
            login.notifyIcon1.MouseDoubleClick += new MouseEventHandler(notifyIcon1_MouseDoubleClick);
            //不检查跨线程安全警告
            Control.CheckForIllegalCrossThreadCalls = false;
            login.Owner = this;
            // Closing the login dialog without OK ends the process here, before Load runs or the
            // device is opened.
            if (login.ShowDialog() != DialogResult.OK)
            {
                Environment.Exit(0);
            }
            // 在窗口创建前设置：Mono在窗体载入时改变这两项会重建窗口
            #region 最小化启动
            if (Config.AutoRun)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
            }
            #endregion
        }

        #region 数据处理
        /// <summary>
        /// 绑定列表
        /// </summary>
        public void Bind()
        {
            // Loads the log for the date in dateTimePicker1, as a short-date string, with type 0.
            // The this-month button instead calls the overload with type 1.
            Bind(0, dateTimePicker1.Value.ToString("d"));
        }

        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Date"></param>
        public void Bind(int type, string Date)
        {
            // Cleared first so that each call rebuilds the whole list from the rows
            // DataAccess.GetCallLog returns.
            listView1.Items.Clear();
            DataTable dt = DataAccess.GetCallLog(type, Date);
            foreach (DataRow dr in dt.Rows)
            {
                ListViewItem lvi = new ListViewItem();
                // The row ID is kept in Tag, and contextMenuStrip1_Opening and the recent-calls
                // menu read it back as an int. The first column has zero width, so ClientName is
                // the first visible column.
                lvi.Tag = (int)dr["ID"];
                lvi.SubItems.Add(dr["ClientName"].ToString());
                lvi.SubItems.Add(dr["TelNumber"].ToString());
                lvi.SubItems.Add(dr["DateAndTime"].ToString());
                lvi.SubItems.Add(dr["Source"].ToString());
                listView1.Items.Add(lvi);
            }
        }
        #region 号码过滤
        /// <summary>
        /// 号码过滤
        /// </summary>
        /// <param name="number">号码</param>
        /// <returns></returns>
        private Number FilterNumber(string number)
        {
            // Null, empty or whitespace input returns a default Number whose Code is null and
            // leaves TelNumber unchanged. Callers test Code for emptiness and skip the call.
            if (string.IsNullOrEmpty(number)) { return new Number(); }
            if (number.Trim() == "") { return new Number(); }
            // Line breaks are removed before trimming, so a device string such as 13812345678
            // followed by CR LF reaches GetTel as plain digits.
            number = number.Replace("\r\n", "");
            number = number.Replace("\r", "");
            number = number.Replace("\n", "");
            number = number.Trim();
            Number num = GetTel(number);
            // The shared field receives num.Code, which GetTel may have shortened: a 12-digit
            // number starting 01 loses its leading 0.
            TelNumber = num.Code;
            return num;
        }
        #endregion
        #region 号码归属地查询
        /// <summary>
        /// 号码归属地查询
        /// </summary>
        /// <param name="num">电话号码类</param>
        private void CallNMBR(Number num)
        {
            // Stays 未知 when no rule below finds a place, for example for a mobile number shorter
            // than seven digits.
            string source = "未知";
            // The number is sent to the clients before any lookup, so they can show it even if the
            // later steps fail.
            Send("tel:" + EncodeBase64("utf-8", TelNumber) + "$");
            if (!num.Foreign)
            {
                #region 查询手机号码的归属地
                if (num.Type == NumberMode.Mobile)
                {
                    try
                    {
                        // The first seven digits are looked up: 13812345678 gives the prefix
                        // 1381234, and the Area of the first matching row becomes the source.
                        if (num.Code.Length >= 7)
                        {
                            string h = num.Code.Substring(0, 7);
                            DataTable dt = DataAccess.GetMobileCode(h);
                            if (dt.Rows.Count > 0)
                            {
                                source = string.Format("{0}",
                                    dt.Rows[0]["Area"]);
                            }
                        }
                    }
                    catch
                    {
                        // If the lookup throws, the source falls back to a local or long-distance
                        // mobile label, based on the Local flag that GetTel set.
                        source = num.Local ? "本地手机号" : "长途手机号";
                    }
                }
                #endregion
                #region 查询固定电话号码的归属地
                // num.Type == 0 is NumberMode.Tel, so fixed-line and unknown numbers both take
                // this branch.
                if (num.Type == 0 || num.Type == NumberMode.Unknown)
                {
                    if (num.Local)
                    {
                        source = "本地电话号码";
                    }
                    else
                    {
                        // Codes in the list below use three digits and all others use four.
                        // 02112345678 gives pre = 21 and 05711234567 gives pre = 571, since
                        // int.Parse drops the leading zero. A three-digit number not in the list
                        // leaves pre at 0.
                        if (num.Code.Length >= 3)
                        {
                            int pre = 0;
                            if ("|010|020|021|022|023|024|025|027|028|029|".Contains(num.Code.Substring(0, 3)))
                            {
                                pre = int.Parse(num.Code.Substring(0, 3));
                            } 
                            else if (num.Code.Length >= 4)
                            {
                                pre = int.Parse(num.Code.Substring(0, 4));
                            }
                            DataTable dt = DataAccess.GetTelCode(pre);
                            if (dt.Rows.Count > 0)
                            {
                                // The leading zero that int.Parse removed is put back in front of
                                // TelCode in the shown text.
                                source = string.Format("{0} - {1} 区号：0{2}",
                                    dt.Rows[0]["Province"],
                                    dt.Rows[0]["Area"],
                                    dt.Rows[0]["TelCode"],
                                    dt.Rows[0]["ZipCode"]
                                    );
                            }
                        }
                    }
                }
                #endregion
            }
            // Checked after the domestic branches, so a number starting 00 always ends up as 海外号码.
            if (num.Foreign)
            {
                source = "海外号码";
            }
            // The channel name is added in 【】. This combined text is what gets sent, stored in the
            // call log and shown in tips.
            labSource.Text = source + "【" + c_channelName + "】";
            // Client fields are blanked before GetClientInfo, so values from the previous caller
            // do not stay if this lookup fails.
            labUserType.Text = "";
            tbxClientID.Text = "";
            tbxClientName.Text = "";
            tbxLastPostBody.Text = "";
            labLastPostDate.Text = "";
            labLastPostName.Text = "";
            labConsultantName.Text = "";
            string sTips = string.Format("号码：{0}，来自：{1}。", TelNumber, labSource.Text);
           

            //气泡提示框
            login.notifyIcon1.ShowBalloonTip(5000, "来电提醒：", sTips, ToolTipIcon.Info);
            Send("from:" + EncodeBase64("utf-8", labSource.Text) + "$");
            // The window is brought forward only when cbxToShow is checked; that check box is
            // hidden on the settings tab.
            if (cbxToShow.Checked)
                ShowForm(this);
            //在界面线程上查询客户信息：下一个来电不会在查询中途改写号码和控件
            GetClientInfo();
        }

        /// <summary>
        /// 获取客户信息
        /// </summary>
        private void GetClientInfo()
        {
            //客户编号
            int ClientID = 0;
            //客户姓名
            string ClientName = "";
            //客户联系方式
            string Contact = "";
            //客户顾问
            string ConsultantName = "";
            // The whole lookup sits in one try with an empty catch. A failed service call or a
            // missing column leaves whatever fields were already filled, and the tip, call log and
            // list refresh below still run.
            try
            {
                //调用API进行数据查询
                DataSet ds = caller.GetCallerInfo(TelNumber);
                // Table 0 holds the client row and table 1 the latest follow-up; only the first
                // row of each is read.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    //区分客户类型
                    if ((int)dt.Rows[0]["clienttype"] == 1)
                    {
                        // Rows with clienttype 1 are formal clients and come in two shapes:
                        // StudentID with StudentName, or ClientID with ClientName, both with
                        // ConsultantName. The (int) casts throw on DBNull or on another type.
                        if (dt.Columns.Contains("StudentID"))
                        {
                            //客户编号
                            ClientID = (int)dt.Rows[0]["StudentID"];
                            //客户姓名
                            ClientName = dt.Rows[0]["StudentName"].ToString();
                            //客户顾问
                            ConsultantName = dt.Rows[0]["ConsultantName"].ToString();
                        }
                        else
                        {
                            //客户编号
                            ClientID = (int)dt.Rows[0]["ClientID"];
                            //客户姓名
                            ClientName = dt.Rows[0]["ClientName"].ToString();
                            //客户顾问
                            ConsultantName = dt.Rows[0]["ConsultantName"].ToString();
                        }
                        // Contact is optional. When it is present, the name is shown and sent as
                        // Name-Contact.
                        if (dt.Columns.Contains("Contact"))
                        {
                            //客户联系方式
                            Contact = dt.Rows[0]["Contact"].ToString();
                        }
                        labUserType.Text = "正式客户";
                        tbxClientID.Text = ClientID.ToString();
                        tbxClientName.Text = ClientName + (Contact == "" ? "" : ("-" + Contact));
                        labConsultantName.Text = ConsultantName;
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            tbxLastPostBody.Text = ds.Tables[1].Rows[0]["Content"].ToString();
                            labLastPostDate.Text = ds.Tables[1].Rows[0]["DateAndTime"].ToString();
                            labLastPostName.Text = ds.Tables[1].Rows[0]["TrueName"].ToString();
                        }
                    }
                    else
                    {
                        //客户编号
                        ClientID = (int)dt.Rows[0]["PotentialID"];
                        //客户姓名
                        ClientName = dt.Rows[0]["PotentialName"].ToString();
                        //客户顾问
                        ConsultantName = dt.Rows[0]["TrueName"].ToString();
                        if (dt.Columns.Contains("Contact"))
                        {
                            //客户联系方式
                            Contact = dt.Rows[0]["Contact"].ToString();
                        }
                        // Potential clients take ID, name and consultant from PotentialID,
                        // PotentialName and TrueName; the display steps then follow the formal
                        // branch.
                        labUserType.Text = "潜在客户";
                        tbxClientID.Text = ClientID.ToString();
                        tbxClientName.Text = ClientName + (Contact == "" ? "" : ("-" + Contact));
                        labConsultantName.Text = ConsultantName;
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            tbxLastPostBody.Text = ds.Tables[1].Rows[0]["Content"].ToString();
                            labLastPostDate.Text = ds.Tables[1].Rows[0]["DateAndTime"].ToString();
                            labLastPostName.Text = ds.Tables[1].Rows[0]["TrueName"].ToString();
                        }
                    }
                    // One record message carries eight Base64 fields separated by ; and ended by
                    // $. Because Base64 text contains neither character, the values cannot break
                    // the framing.
                    Send(string.Format("usertype:{0};clientid:{1};clientname:{2};consultantname:{3};contact:{4};lastpostbody:{5};lastpostdate:{6};lastpostname:{7}$",
                        EncodeBase64("utf-8", labUserType.Text), EncodeBase64("utf-8", ClientID.ToString()),
                        EncodeBase64("utf-8", ClientName), EncodeBase64("utf-8", ConsultantName),
                        EncodeBase64("utf-8", Contact), EncodeBase64("utf-8", tbxLastPostBody.Text),
                        EncodeBase64("utf-8", labLastPostDate.Text), EncodeBase64("utf-8", labLastPostName.Text)));
                }
                else
                {
                    // With no matching row the caller is labelled 新客户, and the same record message
                    // is sent with ClientID 0 and empty fields.
                    labUserType.Text = "新客户";
                    tbxClientID.Text = "";
                    tbxClientName.Text = "";
                    tbxLastPostBody.Text = "";
                    labLastPostDate.Text = "";
                    labLastPostName.Text = "";
                    labConsultantName.Text = "";
                    Send(string.Format("usertype:{0};clientid:{1};clientname:{2};consultantname:{3};contact:{4};lastpostbody:{5};lastpostdate:{6};lastpostname:{7}$",
                        EncodeBase64("utf-8", labUserType.Text), EncodeBase64("utf-8", ClientID.ToString()),
                        EncodeBase64("utf-8", ClientName), EncodeBase64("utf-8", ConsultantName),
                        EncodeBase64("utf-8", Contact), EncodeBase64("utf-8", tbxLastPostBody.Text),
                        EncodeBase64("utf-8", labLastPostDate.Text), EncodeBase64("utf-8", labLastPostName.Text)));
                }
            }
            catch
            {
            }
            string sTips = "";
            // ClientName decides which message follows. A known client sends its name; an unknown
            // one sends the literal new in the name field.
            if (ClientName != "")
            {
                sTips = string.Format(labUserType.Text + "（{0}，顾问:{1}{2}）。", ClientName + (Contact == "" ? "" : ("-" + Contact)), ConsultantName, "【" + c_channelName + "】");
                Send(string.Format("name:{0};msg:{1}$", EncodeBase64("utf-8", ClientName), EncodeBase64("utf-8", sTips)));
            } 
            else
            {
                sTips = string.Format("新客户{0}，来自：{1}。", TelNumber, labSource.Text);
                Send(string.Format("name:{0};msg:{1}$", EncodeBase64("utf-8", "new"), EncodeBase64("utf-8", sTips)));
            }
            //气泡提示框
            login.notifyIcon1.ShowBalloonTip(30000, "来电提醒：", sTips, ToolTipIcon.Info);
            //保存来电记录
            DataAccess.InsertCallLogTran(TelNumber, labSource.Text, labDateAndTime.Text, 0, ClientName + (Contact == "" ? "" : ("-" + Contact)));
            Bind();
        }
        #endregion
        #region 电话状态
        /// <summary>
        /// Sorts a number by length and leading digits into Tel, Mobile or Unknown, with Local and
        /// Foreign flags. Only the 12-digit 01 case changes Code.
        /// </summary>
        private Number GetTel(string TelNumber)
        {
            Number num;
            num = new Number();
            string tel = TelNumber.Trim();
            // NUL characters from the device buffer are removed before the length checks, which
            // count characters.
            tel = tel.Replace("\0", "");
            num.Type = NumberMode.Tel;
            num.Code = tel;
            num.Local = false;
            num.Foreign = false;
            // Zero or one character is returned as a non-local Tel with the code unchanged.
            if (tel.Length < 2)
            {
                return num;
            }

            // A 00 prefix marks an international number and skips all length rules.
            if (tel.StartsWith("00"))
            {
                num.Foreign = true;
                return num;
            }
            switch (tel.Length)
            {
                // Three to six digits are Unknown. Without a leading 0 they count as local, so
                // CallNMBR shows 本地电话号码.
                case 3:
                case 4:
                case 5:
                case 6:
                    if (!tel.StartsWith("0"))
                    {
                        num.Type = NumberMode.Unknown;
                        num.Local = true;
                    }
                    else
                    {
                        num.Type = NumberMode.Unknown;
                        num.Local = false;
                    }
                    break;
                // Seven or eight digits without a leading 0 are a local Unknown number; with a
                // leading 0 they are a long-distance Tel.
                case 7:
                case 8:
                    if (!tel.StartsWith("0"))
                    {
                        num.Type = NumberMode.Unknown;
                        num.Local = true;
                    }
                    else
                    {
                        num.Type = NumberMode.Tel;
                        num.Local = false;
                    }
                    break;
                // Ten digits are always a long-distance Tel, for example 0571234567.
                case 10:
                    num.Type = NumberMode.Tel;
                    num.Local = false;
                    break;
                // Eleven digits: 13812345678 becomes a local Mobile, and 02112345678 becomes a
                // long-distance Tel.
                case 11:
                    if (tel.StartsWith("0"))
                    {
                        num.Type = NumberMode.Tel;
                        num.Local = false;
                    }
                    else
                    {
                        num.Type = NumberMode.Mobile;
                        num.Local = true;
                    }
                    break;
                // Twelve digits starting 01 but not 010 are a mobile number dialled with a leading
                // 0: 013812345678 becomes Code 13812345678, Mobile, non-local. Numbers starting
                // 010 stay Tel.
                case 12:
                    if (tel.StartsWith("01") && !tel.StartsWith("010"))
                    {
                        num.Code = tel.Substring(1, 11);
                        num.Type = NumberMode.Mobile;
                        num.Local = false;
                    }
                    else
                    {
                        num.Type = NumberMode.Tel;
                        num.Local = false;
                    }
                    break;
                // Lengths 9 and 13 or more are Tel, and local only when there is no leading 0.
                default:
                    if (tel.StartsWith("0"))
                    {
                        num.Type = NumberMode.Tel;
                        num.Local = false;
                    }
                    else
                    {
                        num.Type = NumberMode.Tel;
                        num.Local = true;
                    }
                    break;
            }
            return num;
        }

        /// <summary>
        /// Turns text into Base64 of its bytes in the named encoding; every field reaches the
        /// clients this way. With utf-8, ab becomes the bytes 61 62 and the text YWI=.
        /// </summary>
        public static string EncodeBase64(string code_type, string code)
        {
            string encode = "";
            // GetBytes runs outside the try, so an unknown encoding name throws to the caller.
            // Only a failure in the Base64 step falls back to returning the text unchanged.
            byte[] bytes = System.Text.Encoding.GetEncoding(code_type).GetBytes(code);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = code;
            }
            return encode;
        }

        /// <summary>
        /// Reverses EncodeBase64: YWI= with utf-8 gives ab. Convert.FromBase64String runs outside
        /// the try, so malformed input throws to the caller.
        /// </summary>
        public static string DecodeBase64(string code_type, string code)
        {
            string decode = "";
            byte[] bytes = Convert.FromBase64String(code);
            try
            {
                decode = System.Text.Encoding.GetEncoding(code_type).GetString(bytes);
            }
            catch
            {
                decode = code;
            }
            return decode;
        }
        #endregion
        #endregion

        #region 窗体消息处理
        //窗体载入
        private void Default_Load(object sender, EventArgs e)
        {
            // The designer puts - in these fields; they start blank until a call fills them.
            labUserType.Text = "";
            tbxClientID.Text = "";
            tbxClientName.Text = "";
            tbxLastPostBody.Text = "";
            labLastPostDate.Text = "";
            labLastPostName.Text = "";
            labConsultantName.Text = "";
            // Polling starts before the device opens. TelLines is still 0, so early ticks poll
            // nothing.
            timerRestart.Start();
            try
            {
                // Removes a ~CallerServer.exe left next to the executable; a locked or protected
                // file is ignored.
                if (File.Exists(Application.StartupPath + "\\~CallerServer.exe"))
                {
                    File.Delete(Application.StartupPath + "\\~CallerServer.exe");
                }
            }
            catch
            {
            }
            //非管理员不能写入Run键：启动不因此失败
            try
            {
                // Assigning Checked raises cbxAutoRun_CheckedChanged when the value changes, which
                // also calls RegRun or DeleteRun. The explicit calls below cover the case where
                // the value stays the same.
                if (GetRun())
                {
                    cbxAutoRun.Checked = true;
                }
                else
                {
                    cbxAutoRun.Checked = false;
                }
                if (cbxAutoRun.Checked)
                {
                    RegRun();
                }
                else
                {
                    DeleteRun();
                }
            }
            catch
            {
            }
            // All devices are closed before the settings are read and Hardware_Start opens them
            // again.
            try
            {
                //关闭设备
                BriSDKLib.QNV_Tool((uint)BriSDKLib.BRI_TOOL_ID.BRI_TOOL_CLOSE_ALL_DEVICE, 0, "", "", null, 0);
            }
            catch
            {
            }
            // Missing keys fall back to the given defaults, and any nonzero value means on. A
            // non-numeric value makes int.Parse throw and stops Load.
            Config.RecSound = int.Parse(ConfigurationManager.AppSettings["RecSound"] ?? "1") == 0 ? false : true;
            Config.Recformat = int.Parse(ConfigurationManager.AppSettings["Recformat"] ?? "0");
            Config.Agcenable = int.Parse(ConfigurationManager.AppSettings["Agcenable"] ?? "0") == 0 ? false : true;
            Config.Echoenable = int.Parse(ConfigurationManager.AppSettings["Echoenable"] ?? "0") == 0 ? false : true;
            BindChannelNames();
            // The item order is the format index: RecStart passes SelectedIndex to QNV_RecordFile
            // as the format. The items must keep this order, and Config.Recformat must be 0 to 9.
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_DEFAULT (BRI_AUDIO_FORMAT_PCM8K16B)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_ALAW8K\t (8k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_ULAW8K (8k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_IMAADPCM8K4B (4k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_PCM8K8B (8k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_PCM8K16B (16k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_MP38K8B (1.2k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_MP38K16B( 2.4k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_TM8K1B (1.5k/s)");
            cbxRecformat.Items.Add("BRI_WAV_FORMAT_GSM6108K(2.2k/s)");
            cbxRecformat.SelectedIndex = Config.Recformat;
            cbxAgcenable.Checked = Config.Agcenable;
            cbxEchoenable.Checked = Config.Echoenable;
            // A failure here shows a message and sets Restart, so the timer keeps retrying and the
            // form stays open.
            Hardware_Start(false);
            try
            {
                // With a CookieContainer, later calls on this Caller carry the cookies received
                // during the login below.
                caller = new Caller();
                caller.Url = Config.ServiceUrl;
                System.Net.CookieContainer cookie = new CookieContainer();
                caller.CookieContainer = cookie;
                if (!caller.IsSchoolLogin())
                {
                    // A negative result is used as the key into Config.ErrorList to get the
                    // message text.
                    int result = caller.SchoolLogin(int.Parse(Config.UserName), Config.Password, "", Config.Version);
                    if (result < 0)
                    {
                        string strErrorMessage = Config.ErrorList[result];
                        MessageBox.Show(strErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("登录云帆培训管理软件失败。\r\n原因：" + ex.Message);
            }
            //绑定
            Bind();
            #region 网络设置
            string host = string.IsNullOrEmpty(ConfigurationManager.AppSettings["Host"]) ? "127.0.0.1" : ConfigurationManager.AppSettings["Host"];
            int port = string.IsNullOrEmpty(ConfigurationManager.AppSettings["Port"]) ? 2014 : int.Parse(ConfigurationManager.AppSettings["Port"]);
            int net = string.IsNullOrEmpty(ConfigurationManager.AppSettings["Net"]) ? 0 : int.Parse(ConfigurationManager.AppSettings["Net"]);
            tbxHost.Text = host;
            tbxPort.Text = port.ToString();
            if (net == 1)
            {
                btnStart_Click(btnStart, new EventArgs());
            }
            else
            {
                // host is still null here, so host.IsAlive throws inside btnStop_Click's first
                // try, and that catch only clears host.
                btnStop_Click(btnStop, new EventArgs());
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds channelNames from app.config: 0$Front|1$Back gives 0 to Front and 1 to Back.
        /// Pieces without exactly one $ are skipped; a non-numeric or repeated index throws.
        /// </summary>
        private void BindChannelNames()
        {
            channelNames.Clear();
            Config.ChannelNames = ConfigurationManager.AppSettings["ChannelNames"] ?? "";
            string key = Config.ChannelNames;
            string[] keys = key.Split('|');
            foreach (string str in keys)
            {
                string[] keys1 = str.Split('$');
                if (keys1.Length == 2)
                {
                    channelNames.Add(int.Parse(keys1[0]), keys1[1]);
                }
            }
        }

        /// <summary>
        /// Same parsing for a value just saved from a label edit, without reading the file again.
        /// </summary>
        private void BindChannelNames(string value)
        {
            channelNames.Clear();
            Config.ChannelNames = value;
            string key = Config.ChannelNames;
            string[] keys = key.Split('|');
            foreach (string str in keys)
            {
                string[] keys1 = str.Split('$');
                if (keys1.Length == 2)
                {
                    channelNames.Add(int.Parse(keys1[0]), keys1[1]);
                }
            }
        }

        //最小化后最小化到托盘
        private void Default_SizeChanged(object sender, EventArgs e)
        {
            // Hiding on minimize takes the window off screen; it returns only through the tray
            // double-click or ShowForm.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Writes or removes the Run entry as soon as the box changes.
        /// </summary>
        private void cbxAutoRun_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxAutoRun.Checked)
            {
                RegRun();
            }
            else
            {
                DeleteRun();
            }
        }
        #region 开机启动
        /// <summary>
        /// 设为开机启动
        /// </summary>
        private void RegRun()
        {
            //读取注册表
            RegistryKey LocalMachine = Registry.LocalMachine;
            // The value under HKEY_LOCAL_MACHINE Run is named CallerServer and holds the quoted
            // executable path plus -r. It is written only when no value with that name exists.
            RegistryKey Run = LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (Run == null)
            {
                Run = LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            }
            if (Run.GetValue("CallerServer") == null)
            {
                string value = string.Format("\"{0}\\CallerServer.exe\" -r", Application.StartupPath);
                Run.SetValue("CallerServer", value);
            }
            Run.Close();
            LocalMachine.Close();
        }
        /// <summary>
        /// 删除开机启动
        /// </summary>
        private void DeleteRun()
        {
            RegistryKey LocalMachine = Registry.LocalMachine;
            RegistryKey Run = LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (Run == null)
            {
                Run = LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            }
            if (Run.GetValue("CallerServer") != null)
            {
                // The false argument keeps DeleteValue from throwing if the value has gone in the
                // meantime.
                Run.DeleteValue("CallerServer", false);
            }
            Run.Close();
            LocalMachine.Close();
        }
        /// <summary>
        /// 获取开机启动
        /// </summary>
        private bool GetRun()
        {
            bool IsRun = false;
            RegistryKey LocalMachine = Registry.LocalMachine;
            // Opened read-only. A missing key is created, which needs write access to
            // HKEY_LOCAL_MACHINE.
            RegistryKey Run = LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", false);
            if (Run == null)
            {
                Run = LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            }
            if (Run.GetValue("CallerServer") == null)
            {
                IsRun = false;
            }
            else
            {
                IsRun = true;
            }
            Run.Close();
            LocalMachine.Close();
            return IsRun;
        }
        #endregion
        #region 在线升级
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The update dialog is modal, so the main form waits until it closes.
            Update u = new Update();
            u.ShowDialog();
        }
        #endregion
        #region 查询
        private void btnShow_Click(object sender, EventArgs e)
        {
            // A number typed into tbxTelNumber runs the same lookup as a caller-ID event, with the
            // channel name left by the last call.
            Number num = FilterNumber(tbxTelNumber.Text);
            if (!string.IsNullOrEmpty(num.Code))
            {
                tbxTelNumber.Text = num.Code;
                // The time is set before CallNMBR because GetClientInfo stores labDateAndTime.Text
                // in the call log.
                labDateAndTime.Text = System.DateTime.Now.ToString();
                CallNMBR(num);
                lastNumber = num.Code;
            }
        }
        #endregion
        #region 窗口关闭事件处理
        private void Default_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an application exit, Task Manager or Windows shutdown really closes the form,
            // after closing the device and saving settings. Any other close, such as the title-bar
            // button, is cancelled and the form goes to the tray.
            switch (e.CloseReason)
            {
                case CloseReason.ApplicationExitCall:
                case CloseReason.TaskManagerClosing:
                case  CloseReason.WindowsShutDown:
                    Hardware_Close();
                    //保存配置
                    SaveConfig();
                    e.Cancel = false;
                    break;
                default:
                    e.Cancel = true;
                    // Minimizing raises SizeChanged, which hides the window.
                    WindowState = FormWindowState.Minimized;
                    //托盘运行,窗体隐藏
                    ShowInTaskbar = false;
                    break;
            }
        }
       
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //显示窗口
            ShowInTaskbar = true;
            // Show runs before the state is set to Normal because Default_SizeChanged had hidden
            // the window.
            this.Show();
            WindowState = FormWindowState.Normal;
        }
        #endregion
        #region 历史记录变化事件处理
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu opens only for a selected row whose record still exists; after 全部清空, for
            // example, it stays closed.
            if (listView1.SelectedItems.Count <= 0)
            {
                e.Cancel = true;
                return;
            }
            ListViewItem lvi = listView1.SelectedItems[0];
            DataTable dt = DataAccess.GetCallLog((int)lvi.Tag);
            if (dt.Rows.Count > 0)
            {

            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// Restores f through WinForms, then again through user32 calls on its handle to bring it
        /// to the front, and finally activates this form.
        /// </summary>
        private void ShowForm(Form f)
        {
            f.Show();
            f.WindowState = FormWindowState.Normal;
            ShowWindowAsync(f.Handle, WS_SHOWNORMAL);    // 显示
            SetForegroundWindow(f.Handle);//当到最前端

            this.Activate(); //激活窗口
        }

        #region 公共方法
        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveConfig()
        {
            // Writes into CallerServer.exe.config next to the executable. Default_FormClosing
            // calls it only on a real shutdown.
            AppConfig ac = new AppConfig(Application.StartupPath + "\\CallerServer.exe.config");
            ac.SetAppSettingsNode("Recformat", cbxRecformat.SelectedIndex.ToString(), "0");
            ac.SetAppSettingsNode("Echoenable", cbxEchoenable.Checked ? "1" : "0", "0");
            ac.SetAppSettingsNode("Agcenable", cbxAgcenable.Checked ? "1" : "0", "0");
            ac.SetAppSettingsNode("ToShow", cbxToShow.Checked?"1":"0", "0");
            ac.SetAppSettingsNode("Host", tbxHost.Text.Trim(), "127.0.0.1");
            ac.SetAppSettingsNode("Port", tbxPort.Text.Trim(), "2014");
            // Net records whether the listener is running, judged by btnStop being enabled, so the
            // next start resumes the same state.
            ac.SetAppSettingsNode("Net", btnStop.Enabled ? "1" : "0", "0");
            ac.Save();
        }

        public void SaveChannelNames(string names)
        {
            // Called from lvwLines_AfterLabelEdit, so a renamed line is saved at once rather than
            // at shutdown.
            AppConfig ac = new AppConfig(Application.StartupPath + "\\CallerServer.exe.config");
            ac.SetAppSettingsNode("ChannelNames", names, "");
            ac.Save();
        }
        #endregion
        #region 全部清空历史记录
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clears the records only after the OK confirmation, then reloads the list.
            if (MessageBox.Show("执行此操作将清除所有记录。",
                        "", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                DataAccess.ClearData();
                Bind();
            }
        }
        #endregion

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // The previous-day, next-day and today buttons only change the picker value and arrive
            // here, so each reloads the list.
            Bind();
        }

        private void Default_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
        #endregion
        #region 网络通信
        /// <summary>
        /// 监听
        /// </summary>
        private void Host()
        {
            try
            {
                // Listens on every IPv4 interface at the port in tbxPort, which btnStart_Click has
                // already checked as numeric.
                IPEndPoint ip = new IPEndPoint(IPAddress.Any, int.Parse(tbxPort.Text));//创建IPEndPoint对象作为服务器的地址
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp); //创建Socket对象
                socket.Bind(ip); //绑定地址
                // Loops on the background thread until Accept throws, which happens when
                // btnStop_Click closes the socket or the bind fails.
                while (true)
                {
                    Application.DoEvents();
                    if (!btnStopState) //监听状态
                    {
                        // Allows a backlog of 10 pending connections. Accept blocks until a client
                        // connects.
                        socket.Listen(10);   //开始侦听
                        Socket connSocket = socket.Accept(); //连接网络
                        if (connSocket != null)  //当网络连接成功时
                        {
                            // The lock matches Send and btnStop_Click, which walk the same list on
                            // the UI thread.
                            lock (users)
                            {
                                users.Add(connSocket);
                            }
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                //端口被占用等（不是停止时关闭的监听）：提示并回到停止状态
                if (host == Thread.CurrentThread)
                {
                    // Moves the message and the stop to the UI thread. btnStop_Click clears host
                    // before closing the socket, so a deliberate stop fails the host check and
                    // shows nothing.
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        MessageBox.Show("启动监听失败：" + ex.Message);
                        btnStop_Click(btnStop, EventArgs.Empty);
                    }));
                }
            }
        }

        /// <summary>
        /// Sends one UTF-8 message to every connected client with no length prefix, so clients rely
        /// on the $ terminator. A client whose connection was reset is closed and removed; other
        /// socket errors leave it in the list.
        /// </summary>
        private void Send(string msg)
        {
            List<Socket> delete = new List<Socket>();
            // The lock is held for the whole send, so Host cannot add a client in the middle of
            // the loop.
            lock (users)
            {
                foreach (Socket user in users)
                {
                    try
                    {
                        if (user != null)
                        {
                            byte[] sendStr = Encoding.UTF8.GetBytes(msg);//转为byte
                            user.Send(sendStr, sendStr.Length, SocketFlags.None);
                        }
                    }
                    catch (SocketException ex)
                    {
                        if (ex.SocketErrorCode == SocketError.ConnectionReset)
                        {
                            delete.Add(user);
                        }
                    }
                }
                // Removal waits until after the loop because the list cannot change while foreach
                // walks it.
                foreach (Socket user in delete)
                {
                    user.Close();
                    users.Remove(user);
                }
            }
        }

        /// <summary>
        /// Checks the host and port text, then starts a new Host thread with an empty client list
        /// and switches the buttons and tray icon to running.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            //基本验证
            if (tbxHost.Text.Trim() == "")
            {
                MessageBox.Show("请设置主机名称或IP。");
                return;
            }
            if (tbxPort.Text.Trim() == "")
            {
                MessageBox.Show("请设置服务端口。");
                return;
            }
            try
            {
                // Parsed only to reject a non-numeric port; Host parses the text again.
                int iPort = int.Parse(tbxPort.Text);
            }
            catch
            {
                MessageBox.Show("端口设置错误。");
                return;
            }
            // Clients from an earlier run are dropped from the list; btnStop_Click has already
            // closed them.
            users.Clear();
            //开启线程以监听
            host = new Thread(new ThreadStart(Host));
            //后台线程：程序退出时不因监听而留下进程
            host.IsBackground = true;
            host.Start();
            btnStop.Enabled = true;
            btnStart.Enabled = false;
            tbxNetState.Text = "运行中";
            login.notifyIcon1.Icon = CallerClient.Properties.Resources.logo;
            //使线程能运行
            btnStopState = false;

        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Set first so that a loop still running stops listening.
            btnStopState = true;//使监听线程停止工作
            try
            {
                if (host.IsAlive)
                {
                    host.Abort();//结束主线程
                }
                host = null;
            }
            catch
            {
                host = null;
            }
            try
            {
                if (socket != null)
                {
                    if (socket.IsBound)
                    {
                        socket.Close();//断开侦听器与端口的关系，但不断开已连接的客服端
                    }
                }
            }
            catch
            {
            }
            btnStop.Enabled = false;
            btnStart.Enabled = true;
            tbxNetState.Text = "已停止";
            login.notifyIcon1.Icon = CallerClient.Properties.Resources.logo2;
            // Open client connections are closed as well, so the clients see the server go away.
            lock (users)
            {
                foreach (Socket user in users)
                {
                    user.Close();
                }
                users.Clear();
            }
        }
        #endregion
        #region ListView 菜单
        /// <summary>
        /// Opens the Show dialog with the record ID taken from Tag.
        /// </summary>
        private void 最近来电ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listView1.SelectedItems[0];
                Show show = new Show();
                show.Tag = lvi.Tag;
                show.ShowDialog();
            }
        }
        #endregion

        private void btnPrev_Click(object sender, EventArgs e)
        {
            dateTimePicker1.Value = dateTimePicker1.Value.AddDays(-1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            dateTimePicker1.Value = dateTimePicker1.Value.AddDays(1);
        }

        private void btnNow_Click(object sender, EventArgs e)
        {
            dateTimePicker1.Value = System.DateTime.Now;
        }

        private void btnNowMonth_Click(object sender, EventArgs e)
        {
            // Uses type 1 with today's date without touching the picker, so the next picker change
            // returns to type 0.
            Bind(1, System.DateTime.Now.ToString("d"));
        }

        /// <summary>
        /// Adds a Windows Firewall rule for TCP on the port in tbxPort, for any scope and IP
        /// version. A non-numeric port or a refused change ends in the failure message.
        /// </summary>
        private void btnOpenPort_Click(object sender, EventArgs e)
        {
            try
            {
               // 更改防火墙状态
                OpenPort.GloballyOpenPort(string.Format("云帆来电服务{0}端口",tbxPort.Text), int.Parse(tbxPort.Text), NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL,
                    NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP,
                    NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY);
                MessageBox.Show("端口成功打开。");
            }
            catch(Exception ex)
            {
                MessageBox.Show("端口打开失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Appends one timestamped line to Log\yyyy-MM-dd.txt in the program folder, one file per
        /// day, creating the folder when needed.
        /// </summary>
        private void WriteLog(string msg)
        {
            string logPath = Application.StartupPath + "\\Log\\";
            System.IO.Directory.CreateDirectory(logPath);
            StreamWriter writ = new StreamWriter(logPath + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt", true);
            writ.Write(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ");
            writ.Write(msg);
            writ.WriteLine();
            writ.Close();
        }

        /// <summary>
        /// Each status line goes both to the daily log and to the top of lbxAT, so the newest is
        /// shown first.
        /// </summary>
        private void AppendStatus(string ms)
        {
            WriteLog(ms);
            lbxAT.Items.Insert(0, ms);
        }

        /// <summary>
        /// Decodes UTF-16 little-endian bytes.
        /// </summary>
        public static string FromUnicodeByteArray(byte [] characters)
        {
            UnicodeEncoding encoding = new UnicodeEncoding();
            string result = encoding.GetString(characters);
            return result;
        }

        /// <summary>
        /// Decodes the whole buffer, trailing zero bytes included. A 1024-byte event buffer becomes
        /// 1024 characters, so callers strip the NULs.
        /// </summary>
        public static string FromASCIIByteArray(byte [] characters)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            string result = encoding.GetString(characters);
            return result;
        }

        /// <summary>
        /// Opens the device and rebuilds the line list, returning 1 on success and -1 on failure.
        /// The restart flag only changes the status text and whether a failure shows a message.
        /// </summary>
        private int Hardware_Start(bool restart)
        {
            // Both a failed open and a channel count of 0 or less count as failure.
            if ((BriSDKLib.QNV_OpenDevice(0, 0, "") <= 0) || (BriSDKLib.QNV_DevInfo(0, (uint)BriSDKLib.BRI_DEV_ID.BRI_DEV_CHANNEL_NUMBER) <= 0))
            {
                if (restart)
                {
                    AppendStatus("重新打开设备失败");
                }
                else
                {
                    AppendStatus("打开设备失败");
                    MessageBox.Show("打开设备失败");
                    // Only the first, non-restart failure sets Restart; a failed retry leaves it
                    // as it was.
                    Restart = true;
                }
                return -1;
            }
            else
            {
                int i = 0;
                // The count queried with -1 becomes TelLines and sets the number of rows in the
                // line list.
                int wChannelNumber = BriSDKLib.QNV_DevInfo(-1, (uint)BriSDKLib.BRI_DEV_ID.BRI_DEV_CHANNEL_NUMBER);
                TelLines = wChannelNumber;
                ListViewItem lli = null;
                lvwLines.Items.Clear();
                for (short iCh = 0; iCh < wChannelNumber; iCh++)
                {
                    i++;
                    int icon = 1;
                    lli = new ListViewItem();
                    // Tag holds the channel index; lvwLines_AfterLabelEdit writes it as the key of
                    // each saved name.
                    lli.Tag = iCh;
                    lli.ImageIndex = icon;
                    if (channelNames.ContainsKey(iCh))
                    {
                        lli.Text = channelNames[iCh];
                    }
                    else
                    {
                        // Unnamed channels are numbered from 1, so channel 0 appears as 线路1.
                        lli.Text = "线路" + ((iCh+ 1).ToString());
                    }
                    lvwLines.Items.Add(lli);
                }

                if (restart)
                {
                    AppendStatus("重新打开设备成功");
                }
                else
                {
                    AppendStatus("打开设备成功");
                }
                return 1;
            }
        }

        private void Hardware_Close()
        {
            // Closes every channel by passing the all-channels ID.
            BriSDKLib.QNV_CloseDevice((uint)BriSDKLib.BRI_ERROR_CODE.BRI_ERR_ALL_CHANNEL_ID, 0);
            AppendStatus("设备已关闭");
        }

        /// <summary>
        /// Records channel ChannelID into RecSounds\yyyy-MM-dd in the program folder. Channel 0
        /// with number 13812345678 at 09:05:03 gives 1_13812345678[09_05_03].wav.
        /// </summary>
        private void RecStart(string telnumber, int ChannelID)
        {
            //设置文件
            string PackPath = Application.StartupPath + "\\RecSounds\\" + DateTime.Now.ToString("yyyy-MM-dd");
            Directory.CreateDirectory(PackPath);
            String csTempRecFileName = PackPath + "\\" + (ChannelID + 1) +
                "_" + telnumber + System.DateTime.Now.ToString("[HH_mm_ss]") + ".wav";
            // The combo index is passed as the format tag.
            int uFormatTag = cbxRecformat.SelectedIndex;
            int CombinedBitMask = 0;
            //回音
            int Echoenable = cbxEchoenable.Checked ? 1 : 0;
            //自动增益
            int Agcenable = cbxAgcenable.Checked ? 1 : 0;
            // Echo cancellation is bit 0x01 and AGC is bit 0x02; with both on the mask is 0x03.
            if (Echoenable == 1 && Agcenable == 1)
            {
                // 开启回音消除和自动增益
                CombinedBitMask = 0x01 | 0x02;
            }
            else if (Echoenable == 1 && Agcenable == 0)
            {
                // 开启回音消除，不开自动增益
                CombinedBitMask = 0x01;
            }
            else if (Echoenable == 0 && Agcenable == 1)
            {
                // 开启自动增益，回音消除不开
                CombinedBitMask = 0x02;
            }
            else if (Echoenable == 0 && Agcenable == 0)
            {
                // 回音消除和AGC控制 都不开
                CombinedBitMask = 0x00;
            }
            // A handle of 0 or less means the recording did not start. It is still stored, and
            // RecClose skips such values.
            m_tagpstnData[ChannelID].lRecFileHandle =
                BriSDKLib.QNV_RecordFile((Int16)ChannelID, (uint)BriSDKLib.BRI_RECORD_COMMAND.BRI_RECORD_COMMAND_START,
                uFormatTag, CombinedBitMask, csTempRecFileName);
            if (m_tagpstnData[ChannelID].lRecFileHandle <= 0)
            {
                AppendStatus("文件录音失败:" + csTempRecFileName);
                return;
            }
            else
            {
                AppendStatus("开始文件录音:" + csTempRecFileName);
                AppendStatus("录音ID:" + m_tagpstnData[ChannelID].lRecFileHandle);
            }
        }

        /// <summary>
        /// Stops only when a handle greater than 0 is stored, then sets it to 0, so a second
        /// hang-up event for the same call does nothing.
        /// </summary>
        private void RecClose(int ChannelID)
        {
            if (m_tagpstnData[ChannelID].lRecFileHandle > 0)
            {
                AppendStatus("停止文件录音 ID:" + m_tagpstnData[ChannelID].lRecFileHandle);
                long ret = BriSDKLib.QNV_RecordFile((Int16)ChannelID, (uint)(BriSDKLib.BRI_RECORD_COMMAND.BRI_RECORD_COMMAND_STOP),
                    m_tagpstnData[ChannelID].lRecFileHandle, 0, "");
                m_tagpstnData[ChannelID].lRecFileHandle = 0;
                AppendStatus("停止文件录音 Ret:" + ret);
            }
        }

        private void btnOpenDir_Click(object sender, EventArgs e)
        {
            // 用Path.Combine：没有Windows外壳时参数中的反斜杠会被当作转义符
            string ffn = Path.Combine(Application.StartupPath, "RecSounds");
            System.Diagnostics.Process.Start("explorer.exe", ffn);
        }

        /// <summary>
        /// Runs every 200 ms on the UI thread. The timer is stopped during the tick because a
        /// MessageBox here pumps messages and would otherwise let another tick start inside this
        /// one.
        /// </summary>
        private void timerRestart_Tick(object sender, EventArgs e)
        {
            timerRestart.Stop();
            if (Restart)
            {
                // Retries happen only while the clock's second is 6, about once a minute. With 200
                // ms ticks, that one second can see several tries until one succeeds.
                if (DateTime.Now.Second == 6)
                {
                    try
                    {
                        //关闭设备
                        BriSDKLib.QNV_CloseDevice(0, 0);
                    }
                    catch
                    {
                    }
                    int Result = Hardware_Start(true);
                    if (Result > 0)
                        Restart = false;
                }

            }
            try
            {
                // Every channel is polled on every tick. An exception from any event stops this
                // tick's loop and is shown in a message box.
                for (short i = 0; i < TelLines; i++)
                {
                    RecEvt(i);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            timerRestart.Start();
        }

        /// <summary>
        /// Saves a renamed line into ChannelNames. The characters | and $ are removed because they
        /// separate entries and fields; a label that is empty after that leaves the config
        /// unchanged.
        /// </summary>
        private void lvwLines_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            string str = e.Label;
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                str = str.Replace("|", "");
                str = str.Replace("$", "");
                if (str.Length > 0)
                {
                    //写入配置文件
                    StringBuilder str2 = new StringBuilder();
                    foreach (ListViewItem lli in lvwLines.Items)
                    {
                        if (lli.Index == e.Item)
                            str2.Append(lli.Tag + "$" + str + "|");
                        else
                            str2.Append(lli.Tag + "$" + lli.Text + "|");
                    }
                    string s = str2.ToString();
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Drops the trailing | before saving and parsing again.
                        string value = s.Substring(0, s.Length - 1);
                        SaveChannelNames(value);
                        BindChannelNames(value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads at most one pending event from channel iCh. If there is one, it collects the
        /// handle, parameter, result code and data bytes for ProcessEvent.
        /// </summary>
        private void RecEvt(Int16 iCh)
        {

            int iEvent;
            int iEventHandle;
            int iResult;
            int iParam;
            byte[] csBuf = new byte[1024];

            // An event type of 0 or less means nothing is pending on this channel.
            iEvent = BriSDKLib.QNV_Event(iCh, (uint)BriSDKLib.BRI_EVENT_GET_INFO.BRI_EVENT_GET_TYPE, 0, null, null, 0);
            iEventHandle = -1;
            iParam = 0;
            iResult = -1;

            if (iEvent > 0)
            {
                iEventHandle = BriSDKLib.QNV_Event(iCh, (uint)(BriSDKLib.BRI_EVENT_GET_INFO.BRI_EVENT_GET_HANDLE), 0, null, null, 0);
                iParam = BriSDKLib.QNV_Event(iCh, (uint)(BriSDKLib.BRI_EVENT_GET_INFO.BRI_EVENT_GET_PARAM), 0, null, null, 0);
                iResult = BriSDKLib.QNV_Event(iCh, (uint)(BriSDKLib.BRI_EVENT_GET_INFO.BRI_EVENT_GET_RET_CODE), 0, null, null, 0);
                // Data such as a caller number or keyed digits is copied into the 1024-byte
                // buffer.
                BriSDKLib.QNV_Event(iCh, (uint)(BriSDKLib.BRI_EVENT_GET_INFO.BRI_EVENT_GET_DATA), 0, null, csBuf, 1024);
                BriSDKLib.QNV_Event(iCh, (uint)BriSDKLib.BRI_EVENT_GET_INFO.BRI_EVENT_GET_CHID, 0, null, null, 0);
                ProcessEvent(iCh, iEvent, iEventHandle, iResult, iParam, csBuf);
            }
        }

        /// <summary>
        /// Turns one device event into a status line and, for some types, an action: recording
        /// starts on hook off, stops on hook on or remote hang-up, the lookup runs on caller ID,
        /// and the device restarts on reconnect.
        /// </summary>
        private void ProcessEvent(short uChannelID, int lEventType, int lEventHandle, int lResult, int lParam, Byte[] szDataBuffer)
        {
            string strLog = ""; //显示的字符

            switch (lEventType)
            {
                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_HOOK_OFF:
                    strLog = "通道" + (uChannelID + 1).ToString() + "：电话机摘机";
                    // The recording file name uses the number in TelNumber, which is the last
                    // number seen on any channel.
                    if (Config.RecSound)
                        RecStart(TelNumber, uChannelID);
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_HOOK_ON:
                    strLog = "通道" + (uChannelID + 1).ToString() + "：电话机挂机";
                    if (Config.RecSound)
                        RecClose(uChannelID);
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_RING://摘机电话响时，不触发电话机函数，而是触发来电函数
                    strLog = "通道" + (uChannelID + 1).ToString() + "：来电响铃";
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_CALLERID:/* 产生一个呼叫 */
                    // The ASCII decode keeps the buffer padding, so NULs are removed before
                    // logging and filtering.
                    string strNumber = FromASCIIByteArray(szDataBuffer);
                    if (!string.IsNullOrEmpty(strNumber))
                        strNumber = strNumber.Replace("\0", "");
                    strLog = "通道" + (uChannelID + 1).ToString() + "：接收到来电号码 " + strNumber;
                    // The channel name is set before FilterNumber and CallNMBR, which put it into
                    // the source text.
                    if (!channelNames.ContainsKey(uChannelID))
                    {
                        c_channelName = "通道" + (uChannelID + 1).ToString();
                    }
                    else
                    {
                        c_channelName = channelNames[uChannelID];
                    }
                    Number num = FilterNumber(strNumber);
                    //电话号码,去掉为空的情况
                    if (!string.IsNullOrEmpty(num.Code))
                    {
                        // Empty numbers are skipped; otherwise the number and time are shown and
                        // the full lookup runs.
                        tbxTelNumber.Text = num.Code;
                        labDateAndTime.Text = System.DateTime.Now.ToString();
                        CallNMBR(num);
                        //数据填充
                        lastNumber = num.Code;
                    }
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_RING_STOP: /* 停止呼叫 */
                    strLog = "通道" + (uChannelID + 1).ToString() + "：停止呼入，产生一个未接电话 ";
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_KEYPADDIGIT://按键码
                    strLog = "通道" + (uChannelID + 1).ToString() + "：接收到按键 " + FromASCIIByteArray(szDataBuffer);
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_EXTENSION_ONHOOK:
                    strLog = "通道" + (uChannelID + 1).ToString() + "：远程挂机 ";
                    if (Config.RecSound)
                        RecClose(uChannelID);
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_BUSYTONE://忙音检测
                    strLog = "通道" + (uChannelID + 1).ToString() + "：接收到忙音,线路已经断开 ";
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_MESSAGE:/*状态检测 */
                    strLog = "通道" + (uChannelID + 1).ToString() + "：检测状态";
                    // Shows lResult in a modal box; while it is open the timer stays stopped.
                    MessageBox.Show(lResult.ToString());
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_DIALTONE://检测到拨号音
                    strLog = "通道" + (uChannelID + 1).ToString() + "：检测到拨号音 ";
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_NEW_DIALSTRING://电话机拨号
                    strLog = "通道" + (uChannelID + 1).ToString() + "：电话机拨号 " + FromASCIIByteArray(szDataBuffer);
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_CALLPROGRESS://拨号后检测到回铃音
                    strLog = "通道" + (uChannelID + 1).ToString() + "：拨号后接收到回铃音 ";
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_RECONNECT://在设备检查管理线程看到设备被移除且重新接入
                    // Any reconnect event sets Restart, but the log line is written only for the
                    // device-error code.
                    if (lResult == (int)BriSDKLib.BRI_ERROR_CODE.BRI_ERR_DEVICE)
                    {
                        strLog = "通道" + (uChannelID + 1).ToString() + "：设备可能被移除 ";
                    }
                    Restart = true;
                    break;
                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_DTMF://在线状态中的按键事件
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_RINGBACK://拨号后响铃
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_DIALFINISH://拨号完成
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_CALLPROGRESS_STOP://回铃音停止
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_RINGBACK_STOP://响铃停止
                    break;
                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_HOST_OFFLINE: //启动在线后才能检测到QPC3087是否在线 
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_HOST_ONLINE: //启动在线后才能检测到QPC3087是否在线 
                    break;

                case (int)BriSDKLib.BRI_Event.BRI_EVENT_TYPE_NEWRING://不再使用该事件
                    break;
            }

            // Types with no text, such as DTMF and the ringback events, leave nothing in the log.
            if (strLog.Length > 0)
            {
                AppendStatus(strLog);
            }
        }

        /// <summary>
        /// Result of GetTel: Code is the number to use and Type its kind. Local follows GetTel's
        /// length and prefix rules, and Foreign marks a 00 prefix.
        /// </summary>
        private struct Number
        {
            public NumberMode Type;
            public string Code;
            public bool Local;
            public bool Foreign;
        }

        /// <summary>
        /// Tel is 0, the value CallNMBR compares num.Type against directly.
        /// </summary>
        private enum NumberMode : int
        {
            Tel = 0,
            Mobile = 1,
            Unknown = 2,
        }

        /// <summary>
        /// One slot per channel in m_tagpstnData. RecStart and RecClose keep lRecFileHandle there,
        /// where 0 or less means no recording is running.
        /// </summary>
        public struct tag_pstn_Data
        {
            public short uChannelID;
            public int lPlayFileHandle;
            public int lRecFileHandle;
        }
    }
}
