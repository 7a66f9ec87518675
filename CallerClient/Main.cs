/*
 * Starts the client as a single instance and holds process-wide settings and the serial-modem
 * helpers. Main either brings an already running copy of the same executable to the front or runs
 * the Default form. Config holds static settings, including the hardware type that SMS uses to
 * choose its caller-ID command. SMS writes AT commands to its serialPort, and WaitClass polls the
 * static SMS.Msg buffer on a worker thread until it holds OK or ERROR, then empties it, so
 * commands must be sent one after another.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CallerClient.Properties;
using System.Collections;
using System.Security.Cryptography;
using System.Linq;
using CallerServer;

namespace CallerClient
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            #region 开机自动启动
            ArrayList arrayList = new ArrayList();
            foreach (string arg in args) arrayList.Add(arg);
            // The -r switch sets Config.AutoRun and delays start-up by one second.
            if (arrayList.Contains("-r")) { Config.AutoRun = true; Thread.Sleep(1000); }
            #endregion

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // When another copy is found it is raised and this process exits without opening a
            // window.
            Process instance = SingleInstance.GetRunningInstance();
            if (instance != null)
                SingleInstance.HandleRunningInstance(instance);
            else
                Application.Run(new Default());
        }
    }

    public static class SingleInstance
    {
        const int WS_SHOWNORMAL = 1;
        [DllImport("User32.dll", CharSet = CharSet.Unicode)]

        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll", CharSet = CharSet.Unicode)]

        static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Matches first by process name, then by full executable path, so a same-named program
        /// from another folder is ignored; the current process is skipped by ID. Returns the first
        /// other match, or null.
        /// </summary>
        public static Process GetRunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            string processName = current.MainModule.FileName;
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.MainModule.FileName == processName)
                {
                    if (process.Id != current.Id)
                        return process;
                }
            }
            return null;
        }

        public static bool HandleRunningInstance(Process instance)
        {
            // Show normal (1) restores the window if it is minimized before SetForegroundWindow
            // brings it to the front; only the second call's result is returned.
            ShowWindowAsync(instance.MainWindowHandle, WS_SHOWNORMAL);

            return SetForegroundWindow(instance.MainWindowHandle);
        }

        public static bool HandleRunningInstance()
        {
            // True when another copy was found and raised.
            Process instance = GetRunningInstance();
            if (instance != null)
            {
                HandleRunningInstance(instance);
                return true;
            }
            return false;
        }
    }

    public class Config
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public static string UserName = null;
        /// <summary>
        /// 密码
        /// </summary>
        public static string Password = null;
        /// <summary>
        /// Web服务器
        /// </summary>
        public static string serviceUrl = null;

        /// <summary>
        /// IFormatProvider用于数字转换
        /// </summary>
        public static IFormatProvider iFormatProvider = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
        /// <summary>
        /// 开机自动启动，启动时自动登录
        /// </summary>
        public static bool AutoRun = false, AutoLogin = false, ShowPhoto = false;
        /// <summary>
        /// 客户端更新方式
        /// </summary>
        public static int UpdateType = 1;
        /// <summary>
        /// 数据服务器地址
        /// </summary>
        public static string ServiceUrl
        {
            set { serviceUrl = value; }
            get
            {
                if (!(string.IsNullOrEmpty(serviceUrl) || serviceUrl.Trim().ToLower().EndsWith(".asmx")))
                {
                    if (serviceUrl.Trim().EndsWith("/"))
                        return serviceUrl.Trim() + "webapi/caller.asmx";
                    else
                        return serviceUrl.Trim() + "/webapi/caller.asmx";
                }
                return serviceUrl;
            }
        }
        /// <summary>
        /// 当前客户端版本
        /// </summary>
        public static decimal Version
        {
            get
            {
                string Version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                string[] Vs = Version.Split('.');
                return Convert.ToDecimal(Vs[0] + "." + Vs[1] + Vs[2] + Vs[3], iFormatProvider);
            }
        }

        /// <summary>
        /// 硬件类型
        /// </summary>
        public static Hardware CurrentHardware = Hardware.BL_UM03A;

        /// <summary>
        /// 是否录音，录音文件压缩格式，自动增益，回音抵消
        /// </summary>
        public static bool RecSound = true, Agcenable = false, Echoenable = false;
        public static int Recformat = 0;
        /// <summary>
        /// 线路名称，格式：线路序号$名称|线路序号$名称
        /// </summary>
        public static string ChannelNames = "";
        /// <summary>
        /// 登录失败时服务器返回的错误代码及其说明
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, string> ErrorList = new System.Collections.Generic.Dictionary<int, string>
        {
            { -1, "学校编号不存在。" },
            { -2, "密码错误。" }
        };

        /// <summary>
        /// 根据索引获取当前硬件类型
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Hardware GetCurrentHardware(int index)
        {
            // Indexes 0, 1 and 2 map to the three known devices; any other index gives
            // Hardware.Other.
            switch (index)
            {
                case 0: return Hardware.BL_UM03A;
                case 1: return Hardware.KN_JT560;
                case 2: return Hardware.Nokia2690;
                default: return Hardware.Other;
            }
        }
    }

    class SMS
    {

        /// <summary>
        /// Shared by all SMS instances: WaitClass reads replies only from this field and clears it
        /// after each one.
        /// </summary>
        public static string Msg = "";

        /// <summary>
        /// 短信中心
        /// </summary>
        public static string ServiceNumber = "";

        /// <summary>
        ///  号码的国家代码加.电信加号码
        /// </summary>
        public static string StateNo = "86";

        /// <summary>
        /// SMS COM口
        /// </summary>
        public static string PortName = "";

        /// <summary>
        /// 波特率
        /// </summary>
        public static int BaudRate = 9600;


        /// <summary>
        /// 各类短信猫SerialPort对象
        /// </summary>
        public System.IO.Ports.SerialPort serialPort = null;

        /// <summary>
        /// This value is in seconds: Wait multiplies it by 1000, so the default 20 allows 20000 ms
        /// per command.
        /// </summary>
        private int timeOut = 20;//同过AT命令最大响应时间


        /// <summary>
        /// 阻塞超时  1= 1000 ms
        /// </summary>
        public int TimeOut
        {
            get { return timeOut; }
            set { timeOut = value; }
        }

        /// <summary>
        /// 读写的SerialPort
        /// </summary>
        public System.IO.Ports.SerialPort SerialPortControl
        {
            set { this.serialPort = value; }
            get { return this.serialPort; }
        }

        /// <summary>
        /// 发送AT命令，测试是否有回应,5秒
        /// </summary>
        /// <returns>放回是否存在OK回应</returns>
        public bool TestAT()
        {
            bool result = false;
            // Uses a five-second wait; true only if OK arrived in time.
            this.serialPort.Write("AT\r");
            result = this.Wait(5).ReturnOK;
            return result;
        }
        /// <summary>
        /// 发送AT命令，设置开启来电信息提示
        /// </summary>
        /// <returns>放回是否设置成功</returns>
        public bool SetCallerIDMode()
        {
            // Other sends nothing and reports success; each known type gets its own enable
            // command.
            if (Config.CurrentHardware == Hardware.Other) return true;
            switch (Config.CurrentHardware)
            {
                case Hardware.BL_UM03A: serialPort.Write("AT+VCID=1\r"); break;
                case Hardware.KN_JT560: serialPort.Write("AT#CID=1\r"); break;
                case Hardware.Nokia2690: serialPort.Write("AT+CLIP=1\r"); break;
            }
            return Wait().ReturnOK;
        }
        /// <summary>
        /// 传入的AT,执行该AT的操作
        /// </summary>
        /// <param name="at">AT命令的格式是AT+指令码的格式</param>
        /// <returns>返回该命令的结果,WaitClass.ReturnOK不检查结果 只有返回规定时间内有返回值,才认为正确</returns>
        public WaitClass SendAT(string at)
        {
            this.serialPort.Write(at + "\r");
            WaitClass resultWc = this.Wait();
            // Strips the echoed command from the front, then a trailing OK or ERROR; the match is
            // exact, so whitespace after OK stops the strip. Example: at "AT+X" with reply
            // "AT+XabcOK" gives "abc". ReturnOK is left as Wait set it.
            //超时无回应：返回失败的结果
            if (resultWc.ReturnValue == null) return resultWc;
            if (resultWc.ReturnValue.StartsWith(at))
            {
                resultWc.ReturnValue = resultWc.ReturnValue.Substring(at.Length, resultWc.ReturnValue.Length - at.Length);
            }
            if (resultWc.ReturnValue.EndsWith("OK"))
            {
                resultWc.ReturnValue = resultWc.ReturnValue.Substring(0, resultWc.ReturnValue.Length - 2);
            }
            if (resultWc.ReturnValue.EndsWith("ERROR"))
            {
                resultWc.ReturnValue = resultWc.ReturnValue.Substring(0, resultWc.ReturnValue.Length - 5);
            }
            return resultWc;
        }
        /// <summary>
        /// 删除Sim卡上的所有短信
        /// </summary>
        public void Clear()
        {
            // Deletes all stored messages; the reply is awaited but not checked.
            this.serialPort.Write("AT+CMGD=1,4\r");
            this.Wait();
        }
        /// <summary>
        /// 使用默认设置的阻塞时间 
        /// </summary>
        /// <returns></returns>
        private WaitClass Wait()
        {
            return this.Wait(this.timeOut);
        }
        /// <summary>
        /// 使用AT命令之后 循环等待 直到返回数据 或者是 时间溢出了;
        /// </summary>
        /// <param name="timeOut">超时的时间</param>
        /// <returns></returns>
        private WaitClass Wait(int timeOut)
        {
            WaitClass waitClass = new WaitClass();
            // The poll runs on a worker thread that is joined for at most timeOut seconds and then
            // aborted. On timeout the result keeps ReturnOK false and ReturnValue null.
            Thread waitThread = new Thread(new ThreadStart(waitClass.Wait));
            waitThread.Start();

            waitThread.Join(timeOut * 1000);
            try
            {
                if (waitThread != null)
                    waitThread.Abort();
            }
            catch { }
            //被中止的线程来不及清空缓冲区：清空，以免下一条命令读到本次回应
            SMS.Msg = "";
            return waitClass;
        }
    }

    public class WaitClass
    {
        public bool ReturnOK = false;
        public string ReturnValue = null;
        public void Wait()
        {
            bool flag = false;
            // Checks every 50 ms; if both OK and ERROR appear, OK wins.
            while (!SMS.Msg.Contains("OK") && !SMS.Msg.Contains("ERROR"))
            {
                Thread.Sleep(50);
            }
            if (SMS.Msg.Contains("OK")) { flag = true; }
            ReturnValue = SMS.Msg;
            // The text is copied before the 500 ms pause, so anything arriving during the pause is
            // cleared without being returned, and ReturnOK is set only after the clear.
            Thread.Sleep(500);
            SMS.Msg = "";
            ReturnOK = flag;
        }
    }

    /// <summary>
    /// 硬件类型
    /// </summary>
    public enum Hardware
    {
        BL_UM03A,
        KN_JT560,
        Nokia2690,
        Other
    }
}
