/*
 * One test a job of the program, each through the program's own forms as a user drives
 * them, then the rules the jobs rest on. The stand-ins are started by StandIns (Harness.cs).
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CallerClient;
using CallerServer;
using Microsoft.Win32;
using NUnit.Framework;

/// <summary>
/// Each test begins with Ui.Watch, which resets the login answers, the kept messages, the OnForm
/// hook and the line count, and starts the timer that answers the dialogs. SetUp puts back the
/// shipped config and fails on exceptions left from earlier. TearDown stops a running listener,
/// ends any open forms and checks for exceptions again, so a fault is failed in the test where it
/// happened.
/// </summary>
[TestFixture]
public class JobTests
{
    /// <summary>
    /// Reads the saved file from disk with LINQ to XML rather than through ConfigurationManager, so
    /// it sees what the program wrote and not a cached copy. It returns the value of the first add
    /// element with that key, or null if there is none.
    /// </summary>
    static string Config_(string key)
    {
        return System.Xml.Linq.XDocument.Load(StandIns.App + "CallerServer.exe.config").Descendants("add")
            .Where(a => (string)a.Attribute("key") == key).Select(a => (string)a.Attribute("value")).FirstOrDefault();
    }

    /// <summary>
    /// The count is taken before the click, so the wait ends only when this lookup adds a row. A
    /// lookup that logs nothing fails the assert after 20 seconds, and the message names the
    /// number.
    /// </summary>
    static Default Lookup(Default d, string number)
    {
        int before = Ui.Find<ListView>(d, "listView1").Items.Count;
        Ui.Find<TextBox>(d, "tbxTelNumber").Text = number;
        Ui.Click(d, "btnShow");
        Assert.IsTrue(StandIns.Pump(() => Ui.Find<ListView>(d, "listView1").Items.Count > before, 20), "call logged and listed: " + number);
        return d;
    }

    /// <summary>Starts the program as its executable does, through Program.Main.</summary>
    static void Main(params string[] args)
    {
        // Program.Main is not public, so it is found by reflection. The params array goes in as
        // its single argument: Main("-r") passes { "-r" } and Main() passes an empty array. Main
        // runs its own message loop, so the call returns only after an OnForm hook calls
        // Application.Exit.
        typeof(Default).Assembly.GetType("CallerClient.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { args });
    }

    /// <summary>
    /// Ui.Find searches the whole control tree and takes the first match, so a wrong name throws
    /// instead of returning null.
    /// </summary>
    static string Text(Default d, string name)
    {
        return Ui.Find<Control>(d, name).Text;
    }

    /// <summary>
    /// Runs before every test so that settings changed by the previous test don't leak into this
    /// one.
    /// </summary>
    [SetUp]
    public void Fresh()
    {
        Ui.Fresh();
    }

    /// <summary>
    /// An enabled stop button means the listener is running. It is stopped first, then any
    /// remaining forms are ended, and only then are the errors checked, so faults raised while
    /// closing count too.
    /// </summary>
    [TearDown]
    public void CloseForms()
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            if (f is Default && Ui.Find<Button>(f, "btnStop").Enabled)
                StopListener((Default)f);
        if (Application.OpenForms.Count > 0)
            Ui.Exit(null);
        Ui.CheckErrors();
    }

    /// <summary>Stops the listener as 停止 does; its thread would keep the test run from ending.</summary>
    static void StopListener(Default d)
    {
        // The private handler is invoked directly with a null sender. This runs the button's code
        // even when the form is hidden or the button's tab isn't shown.
        typeof(Default).GetMethod("btnStop_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { null, EventArgs.Empty });
    }

    [Test]
    public void MainShowsLoginThenMainWindowWithTabsIconAndLines()
    {
        Ui.Watch(2, "");
        // The empty school number is refused first. Tick then resets LoginAs to valid values, so
        // the second attempt logs in and the main window opens.
        Ui.LoginAs = new string[] { "", "123456", null };
        string[] tabs = null;
        int lines = 0, images = 0;
        bool icon = false;
        // The Tag marks the window as read, so the readings happen once. Application.Exit ends
        // Main's loop, which lets Main return.
        Ui.OnForm = f =>
        {
            if (!(f is Default) || f.Tag != null) return;
            f.Tag = "seen";
            tabs = Ui.Find<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
            lines = Ui.Find<ListView>(f, "lvwLines").Items.Count;
            images = Ui.Find<ListView>(f, "lvwLines").SmallImageList.Images.Count;
            icon = f.Icon != null;
            Application.Exit();
        };
        Main();
        Assert.Contains("请输入学校编号、密码和服务器地址。", Ui.Messages, "an empty field is refused");
        Assert.AreEqual(new string[] { "来电显示", "录音设置", "网络设置", "历史记录", "状态" }, tabs);
        // Watch(2, "") set BRI_LINES to 2, so two lines and two images are expected.
        Assert.AreEqual(2, lines);
        Assert.AreEqual(2, images);
        Assert.IsTrue(icon);
    }

    [Test]
    public void AutorunSwitchStartsMinimizedToTheTray()
    {
        Ui.Watch(2, "");
        bool shown = true, inTaskbar = true;
        Ui.OnForm = f =>
        {
            if (!(f is Default) || f.Tag != null) return;
            f.Tag = "seen";
            shown = f.Visible;
            inTaskbar = f.ShowInTaskbar;
            Application.Exit();
        };
        try
        {
            // The autorun switch is passed. The finally block resets AutoRun even if Main throws,
            // so later starts don't see it set.
            Main("-r");
        }
        finally
        {
            CallerClient.Config.AutoRun = false;
        }
        // The window is read on the first tick after it opens, so this checks its state at start.
        Assert.IsFalse(shown);
        Assert.IsFalse(inTaskbar);
    }

    [Test]
    public void LoginRightWrongAndNoService()
    {
        Ui.Watch(2, "");
        // Each block calls Watch again, which clears Messages, so each assert sees only its own
        // login's messages. A good login shows none.
        Ui.Exit(Ui.Start());
        Assert.IsEmpty(Ui.Messages);

        Ui.Watch(2, "");
        Ui.LoginAs = new string[] { "1001", "wrong", null };
        // The refusal is kept, and Tick then puts the right password back, so the retry logs in
        // and Ui.Start returns.
        Ui.Exit(Ui.Start());
        Assert.AreEqual(new string[] { "密码错误。" }, Ui.Messages.ToArray());

        Ui.Watch(2, "");
        Ui.LoginAs = new string[] { "9999", "123456", null };
        Ui.Exit(Ui.Start());
        Assert.AreEqual(new string[] { "学校编号不存在。" }, Ui.Messages.ToArray());

        Ui.Watch(2, "");
        // Nothing listens on port 1, so the service call fails and one message is expected, with
        // the reason text after the line break.
        Ui.LoginAs = new string[] { "1001", "123456", "http://127.0.0.1:1" };
        Ui.Exit(Ui.Start());
        Assert.AreEqual(1, Ui.Messages.Count);
        StringAssert.Contains("失败。\r\n原因：", Ui.Messages[0]);
    }

    [Test]
    public void LinesAreListedAndAMissingDeviceIsReported()
    {
        Ui.Watch(3, "0$前台|2$后门");
        Default d = Ui.Start();
        ListView lines = Ui.Find<ListView>(d, "lvwLines");
        Assert.AreEqual(new string[] { "前台", "线路2", "后门" }, lines.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        Assert.AreEqual(1, lines.Items[1].ImageIndex);
        Ui.Exit(d);

        // With zero lines the device open fails. The test expects the failure in a message box, in
        // the status list and in today's log, which is named by date in yyyy-MM-dd form.
        Ui.Watch(0, "");
        d = Ui.Start();
        Assert.AreEqual(new string[] { "打开设备失败" }, Ui.Messages.ToArray());
        StringAssert.Contains("打开设备失败", Ui.Status(d));
        StringAssert.Contains("打开设备失败", File.ReadAllText(StandIns.App + "Log/" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt"));
    }

    [Test]
    public void IncomingCallsShowLocationClientAndAreLogged()
    {
        // Feed channel numbers are one above the config keys. Here "2 CALLERID" shows 【后门】, the
        // name under key 1, while feed channel 1 has no name and shows 【通道1】.
        Ui.Watch(2, "1$后门");
        Default d = Ui.Start();
        ListView history = Ui.Find<ListView>(d, "listView1");
        int before = history.Items.Count;

        // Ring appends lines to the file named in BRI_FEED. The history count is the sign that the
        // call has been handled.
        Ui.Ring("1 RING", "1 CALLERID 13800138000");
        Assert.IsTrue(StandIns.Pump(() => history.Items.Count == before + 1, 20));
        Assert.AreEqual("13800138000", Text(d, "tbxTelNumber"));
        Assert.AreEqual("北京 移动【通道1】", Text(d, "labSource"));
        Assert.AreEqual("正式客户", Text(d, "labUserType"));
        Assert.AreEqual("101", Text(d, "tbxClientID"));
        Assert.AreEqual("王小明-王建国（父亲）", Text(d, "tbxClientName"));
        Assert.AreEqual("李娜", Text(d, "labConsultantName"));
        Assert.AreEqual("到校试听，家长决定报名", Text(d, "tbxLastPostBody"));
        Assert.AreEqual("李娜", Text(d, "labLastPostName"));
        DataRow logged = DataAccess.GetCallLog("13800138000").Rows[0];
        Assert.AreEqual("北京 移动【通道1】", logged["Source"]);
        Assert.AreEqual("王小明-王建国（父亲）", logged["ClientName"]);
        // The logged time must equal the time shown on the form, parsed back from its label.
        Assert.AreEqual(DateTime.Parse(Text(d, "labDateAndTime")), logged["DateAndTime"]);

        Ui.Ring("2 CALLERID 02166668888");
        Assert.IsTrue(StandIns.Pump(() => history.Items.Count == before + 2, 20));
        Assert.AreEqual("上海 - 上海 区号：021【后门】", Text(d, "labSource"));
        Assert.AreEqual("潜在客户", Text(d, "labUserType"));
        Assert.AreEqual("陈静-陈女士", Text(d, "tbxClientName"));
        Assert.AreEqual("张伟", Text(d, "labConsultantName"));

        Ui.Ring("1 CALLERID 075512345678");
        Assert.IsTrue(StandIns.Pump(() => history.Items.Count == before + 3, 20));
        Assert.AreEqual("广东 - 深圳 区号：0755【通道1】", Text(d, "labSource"));
        Assert.AreEqual("新客户", Text(d, "labUserType"));
        // A number with no known client leaves the name box empty.
        Assert.AreEqual("", Text(d, "tbxClientName"));

        // two lines ring in the same moment: each call is logged with its own number, place and client
        Ui.Ring("1 CALLERID 13800138000", "2 CALLERID 02166668888");
        // Both events are written in one append, so the wait is for two new rows. Each number then
        // has two rows: its earlier call in this test and this one, each with its own place and
        // client.
        Assert.IsTrue(StandIns.Pump(() => history.Items.Count == before + 5, 20));
        DataRow[] mobile = DataAccess.GetCallLog("13800138000").Rows.Cast<DataRow>().ToArray();
        DataRow[] tel = DataAccess.GetCallLog("02166668888").Rows.Cast<DataRow>().ToArray();
        Assert.AreEqual(2, mobile.Length);
        Assert.AreEqual(2, tel.Length);
        Assert.IsTrue(mobile.All(r => (string)r["Source"] == "北京 移动【通道1】" && (string)r["ClientName"] == "王小明-王建国（父亲）"));
        Assert.IsTrue(tel.All(r => (string)r["Source"] == "上海 - 上海 区号：021【后门】" && (string)r["ClientName"] == "陈静-陈女士"));
    }

    [Test]
    public void NumbersTakeTheirBranchOfGetTel()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        // Each case holds the typed input, the expected box text and the expected source label.
        // For example, " 13800138000\r\n" is trimmed and "013800138000" loses its leading zero.
        // The brackets are empty because typed lookups come from no line.
        string[][] cases =
        {
            new string[] { " 13800138000\r\n", "13800138000", "北京 移动【】" },
            new string[] { "013800138000", "13800138000", "北京 移动【】" },
            new string[] { "13912345678", "13912345678", "未知【】" },
            new string[] { "0085212345678", "0085212345678", "海外号码【】" },
            new string[] { "12345", "12345", "本地电话号码【】" },
            new string[] { "01012345678", "01012345678", "北京 - 北京 区号：010【】" },
            new string[] { "05712345678", "05712345678", "浙江 - 杭州 区号：0571【】" },
        };
        // Every input must add a history row; otherwise Lookup fails and names that input.
        foreach (string[] c in cases)
        {
            Lookup(d, c[0]);
            Assert.AreEqual(c[1], Text(d, "tbxTelNumber"), c[0]);
            Assert.AreEqual(c[2], Text(d, "labSource"), c[0]);
        }
    }

    [Test]
    public void LookupOfAnEmptyBoxDoesNothing()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        int calls = Ui.Find<ListView>(d, "listView1").Items.Count;
        // A box holding only spaces counts as empty.
        Ui.Find<TextBox>(d, "tbxTelNumber").Text = "  ";
        Ui.Click(d, "btnShow");
        // The condition is never true, so this just runs the message loop for one second to let
        // any queued work happen before the checks.
        StandIns.Pump(() => false, 1);
        Assert.AreEqual("-", Text(d, "labSource"));
        Assert.AreEqual(calls, Ui.Find<ListView>(d, "listView1").Items.Count);

        Lookup(d, "02166668888");
        Assert.AreEqual("上海 - 上海 区号：021【】", Text(d, "labSource"));
        // The user type appears later than the source label, so the test waits for it.
        Assert.IsTrue(StandIns.Pump(() => Text(d, "labUserType") == "潜在客户", 10));
    }

    [Test]
    public void NetworkClientsGetEachCallAndTheListenerStopsAndStarts()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        // Three bad settings in turn: an empty port, a port that isn't a number, and a blank host.
        // Each gives one message and the state stays stopped.
        Ui.Find<TextBox>(d, "tbxPort").Text = "";
        Ui.Click(d, "btnStart");
        Ui.Find<TextBox>(d, "tbxPort").Text = "20x5";
        Ui.Click(d, "btnStart");
        Ui.Find<TextBox>(d, "tbxPort").Text = "2015";
        Ui.Find<TextBox>(d, "tbxHost").Text = " ";
        Ui.Click(d, "btnStart");
        Assert.AreEqual(new string[] { "请设置服务端口。", "端口设置错误。", "请设置主机名称或IP。" }, Ui.Messages.ToArray());
        Assert.AreEqual("已停止", Text(d, "tbxNetState"));

        Ui.Find<TextBox>(d, "tbxHost").Text = "127.0.0.1";
        Ui.Click(d, "btnStart");
        Assert.AreEqual("运行中", Text(d, "tbxNetState"));
        TcpClient client = null;
        // The connect is retried until the listener accepts it.
        Assert.IsTrue(StandIns.Pump(() => { try { client = new TcpClient("127.0.0.1", 2015); return true; } catch (SocketException) { return false; } }, 10));
        // Waits until the form's private users list holds the connection, so that the lookup's
        // broadcast reaches it. The result isn't asserted.
        StandIns.Pump(() => ((System.Collections.IList)Ui.Field(d, "users")).Count == 1, 5);
        Lookup(d, "13800138000");
        string received = "";
        NetworkStream stream = client.GetStream();
        // Everything available is read until the last expected field, "name:", has arrived.
        StandIns.Pump(() =>
        {
            while (client.Available > 0)
            {
                byte[] buf = new byte[client.Available];
                received += Encoding.UTF8.GetString(buf, 0, stream.Read(buf, 0, buf.Length));
            }
            return received.Contains("name:");
        }, 10);
        // Messages are separated by '$'. Each starts with a key and a colon, followed by
        // Base64-encoded UTF-8. usertype and name carry further parts after ';'. For example,
        // messages[0] is "tel:" plus the Base64 of 13800138000.
        string[] messages = received.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
        Func<string, string> decode = s => Encoding.UTF8.GetString(Convert.FromBase64String(s));
        Assert.AreEqual("13800138000", decode(messages[0].Substring("tel:".Length)));
        Assert.AreEqual("北京 移动【】", decode(messages[1].Substring("from:".Length)));
        Assert.AreEqual("正式客户", decode(messages[2].Split(';')[0].Substring("usertype:".Length)));
        Assert.AreEqual("王小明", decode(messages[3].Split(';')[0].Substring("name:".Length)));
        StringAssert.StartsWith("正式客户（王小明-王建国（父亲），顾问:李娜【】）", decode(messages[3].Split(';')[1].Substring("msg:".Length)));
        client.Close();

        // 停止 and 运行 again and again: the program stays up and listens only while running
        for (int i = 0; i < 20; i++)
        {
            // Each round waits until the port is actually closed and then open again, not just for
            // the state text.
            Ui.Click(d, "btnStop");
            Assert.AreEqual("已停止", Text(d, "tbxNetState"));
            Assert.IsTrue(StandIns.Pump(() => !StandIns.Listening(2015), 5));
            Ui.Click(d, "btnStart");
            Assert.IsTrue(StandIns.Pump(() => StandIns.Listening(2015), 5));
        }
        Ui.Click(d, "btnStop");

        // a port that another program holds: the failure is shown and the listener is stopped
        TcpListener busy = new TcpListener(IPAddress.Any, 2019);
        // Port 2019 is held on every address before the program tries it, so its bind fails. The
        // finally block frees the port even if an assert fails.
        busy.Start();
        try
        {
            Ui.Find<TextBox>(d, "tbxPort").Text = "2019";
            Ui.Click(d, "btnStart");
            Assert.IsTrue(StandIns.Pump(() => Text(d, "tbxNetState") == "已停止", 10));
            StringAssert.StartsWith("启动监听失败：", Ui.Messages.Last());
        }
        finally
        {
            busy.Stop();
        }
    }

    [Test]
    public void HistoryByDayAndMonthClearAndCallsFromOneNumber()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        ListView history = Ui.Find<ListView>(d, "listView1");
        // Two lookups of the same number make sure today's list holds at least two calls to it.
        Lookup(d, "02166668888");
        Lookup(d, "02166668888");
        int today = history.Items.Count;
        // The day before is asserted to be empty. Next then brings today back.
        Ui.Click(d, "btnPrev");
        Assert.AreEqual(0, history.Items.Count);
        Ui.Click(d, "btnNext");
        Assert.AreEqual(today, history.Items.Count);
        Ui.Click(d, "btnPrev");
        Ui.Click(d, "btnNow");
        Assert.AreEqual(today, history.Items.Count);
        Ui.Click(d, "btnNowMonth");
        Assert.AreEqual(today, history.Items.Count);

        ContextMenuStrip menu = history.ContextMenuStrip;
        // With nothing selected, the menu must not open.
        history.SelectedItems.Clear();
        menu.Show(history, 5, 5);
        Assert.IsFalse(menu.Visible, "no menu without a selection");
        // Sub-item 2 holds the number.
        history.Items.Cast<ListViewItem>().First(i => i.SubItems[2].Text == "02166668888").Selected = true;
        menu.Show(history, 5, 5);
        Assert.IsTrue(menu.Visible);
        string title = null;
        int calls = 0;
        // The hook reads the title and row count of the window for one number and then closes it.
        Ui.OnForm = f =>
        {
            if (!(f is Show) || f.Tag is string) return;
            title = f.Text;
            calls = Ui.Find<ListView>(f, "listView1").Items.Count;
            f.Close();
        };
        menu.Items[0].PerformClick();
        Assert.AreEqual("陈静-陈女士 (02166668888 上海 - 上海 区号：021【】)", title);
        Assert.AreEqual(DataAccess.GetCallLog("02166668888").Rows.Count, calls);
        Assert.GreaterOrEqual(calls, 2);

        // Cancel on the confirmation keeps the list. OK clears both the list and today's rows in
        // the database.
        Ui.Answer = DialogResult.Cancel;
        Ui.Click(d, "btnClear");
        Assert.AreEqual(today, history.Items.Count);
        Ui.Answer = DialogResult.OK;
        Ui.Click(d, "btnClear");
        Assert.AreEqual(0, history.Items.Count);
        Assert.AreEqual(0, DataAccess.GetCallLog(0, DateTime.Now.ToString("d")).Rows.Count);
    }

    [Test]
    public void RecordingFromHookOffToHookOnOrRemoteHangUp()
    {
        Ui.Watch(2, "");
        // The setting is written before Ui.Start, so the start reads it.
        Ui.SetSetting("RecSound", "1");
        Default d = Ui.Start();
        // The WAV header's format tag at byte offset 20 must then be 6, the A-law code.
        Ui.Find<ComboBox>(d, "cbxRecformat").SelectedIndex = 1;
        Ui.Ring("1 CALLERID 13800138000", "1 HOOK_OFF");
        Assert.IsTrue(StandIns.Pump(() => Ui.Status(d).Contains("开始文件录音"), 20));
        Ui.Ring("1 HOOK_ON");
        Assert.IsTrue(StandIns.Pump(() => Ui.Status(d).Contains("停止文件录音 Ret:1"), 10));
        string dir = StandIns.App + "RecSounds/" + DateTime.Now.ToString("yyyy-MM-dd");
        // File names begin with the channel and the number, followed by '['; exactly one is
        // expected for channel 1.
        string wav = Directory.GetFiles(dir, "1_13800138000[*.wav").Single();
        byte[] head = File.ReadAllBytes(wav);
        Assert.AreEqual("RIFF", Encoding.ASCII.GetString(head, 0, 4));
        Assert.AreEqual(6, BitConverter.ToInt16(head, 20), "A-law, as chosen");

        Ui.Ring("2 HOOK_OFF", "2 EXTENSION_ONHOOK");
        Assert.IsTrue(StandIns.Pump(() => Ui.Status(d).Split('\n')[0].StartsWith("通道2：远程挂机"), 10));
        StringAssert.Contains("停止文件录音 Ret:1", Ui.Status(d).Split('\n')[1]);
        // The pattern matches any channel, so recordings from both lines are counted.
        Assert.AreEqual(2, Directory.GetFiles(dir, "*_13800138000[*.wav").Length);

        string log = StandIns.App + "explorer.log";
        File.Delete(log);
        // The test expects that opening the folder writes text with today's date to the file named
        // in EXPLORER_LOG.
        Environment.SetEnvironmentVariable("EXPLORER_LOG", log);
        Ui.Click(d, "btnOpenDir");
        Assert.IsTrue(StandIns.Pump(() => File.Exists(log) && File.ReadAllText(log).Contains(DateTime.Now.ToString("yyyy-MM-dd")), 10));
    }

    [Test]
    public void RenamedLineIsSavedAndUsed()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        ListView lines = Ui.Find<ListView>(d, "lvwLines");
        typeof(ListView).GetMethod("OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(lines, new object[] { new LabelEditEventArgs(0, " 前台|$ ") });
        Assert.AreEqual("0$前台|1$线路2", Config_("ChannelNames"));
        // Feed channel 1 is item 0, so its calls now end with the new name.
        Ui.Ring("1 CALLERID 02166668888");
        Assert.IsTrue(StandIns.Pump(() => Text(d, "labSource").EndsWith("【前台】"), 10));
    }

    [Test]
    public void DeviceEventsGoToStatusAndLogFile()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        Ui.Ring("2 RING", "2 KEYPADDIGIT 5");
        // Newest first: the keypad event is on top, and the ring is below it.
        Assert.IsTrue(StandIns.Pump(() => Ui.Status(d).StartsWith("通道2：接收到按键 5"), 10));
        Assert.AreEqual("通道2：来电响铃", Ui.Status(d).Split('\n')[1]);
        string log = File.ReadAllText(StandIns.App + "Log/" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
        // In the log, each event's text follows a space.
        StringAssert.Contains(" 通道2：来电响铃", log);
        StringAssert.Contains(" 通道2：接收到按键 5", log);
    }

    [Test]
    public void SystemCloseSavesSettingsAndTheNextStartRestoresThem()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        Ui.Find<ComboBox>(d, "cbxRecformat").SelectedIndex = 3;
        Ui.Find<CheckBox>(d, "cbxEchoenable").Checked = true;
        Ui.Find<CheckBox>(d, "cbxAgcenable").Checked = true;
        Ui.Find<TextBox>(d, "tbxPort").Text = "2016";
        // The host is cleared after the start, yet the saved host asserted below is 127.0.0.1.
        Ui.Click(d, "btnStart");
        Ui.Find<TextBox>(d, "tbxHost").Text = "";
        Ui.Exit(d);
        // The thread is read after the exit and before StopListener ends it.
        bool background = ((System.Threading.Thread)Ui.Field(d, "host")).IsBackground;
        StopListener(d);
        // The remaining forms are closed and faults checked before the saved file is read.
        CloseForms();
        Assert.IsTrue(background, "the listener does not keep the ended program alive");
        Assert.AreEqual("1", Config_("Net"));
        Assert.AreEqual("3", Config_("Recformat"));
        Assert.AreEqual("1", Config_("Echoenable"));
        Assert.AreEqual("1", Config_("Agcenable"));
        Assert.AreEqual("127.0.0.1", Config_("Host"));
        Assert.AreEqual("2016", Config_("Port"));

        // This start must read the saved values, and the saved Net value of 1 must bring the
        // listener back up.
        d = Ui.Start();
        Assert.AreEqual(3, Ui.Find<ComboBox>(d, "cbxRecformat").SelectedIndex);
        Assert.IsTrue(Ui.Find<CheckBox>(d, "cbxEchoenable").Checked);
        Assert.IsTrue(Ui.Find<CheckBox>(d, "cbxAgcenable").Checked);
        Assert.AreEqual("2016", Text(d, "tbxPort"));
        Assert.AreEqual("运行中", Text(d, "tbxNetState"));
        Assert.IsTrue(StandIns.Pump(() => StandIns.Listening(2016), 5));
        Ui.Click(d, "btnStop");
    }

    [Test]
    public void AutorunAddsAndRemovesTheRunValue()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        // Reads the CallerServer value of the machine-wide Run key; it is null when the value is
        // absent.
        Func<object> run = () => Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run").GetValue("CallerServer");
        Ui.Find<CheckBox>(d, "cbxAutoRun").Checked = true;
        // The value is the quoted path of the executable followed by the switch.
        Assert.AreEqual("\"" + Application.StartupPath + "\\CallerServer.exe\" -r", run());
        Ui.Find<CheckBox>(d, "cbxAutoRun").Checked = false;
        Assert.IsNull(run());
    }

    [Test]
    public void ClosingOrMinimizingHidesToTheTrayAndDoubleClickRestores()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        // Close must hide the window, not dispose of it.
        d.Close();
        StandIns.Pump(() => !d.Visible, 5);
        Assert.IsFalse(d.Visible);
        Assert.IsFalse(d.IsDisposed);
        Assert.IsFalse(d.ShowInTaskbar);
        // The tray icon belongs to the login form, reached through the window's private login
        // field.
        NotifyIcon tray = ((Login)Ui.Field(d, "login")).notifyIcon1;
        Assert.IsTrue(tray.Visible);
        // The protected handler is invoked to raise a left-button double click on the icon.
        typeof(NotifyIcon).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(tray, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
        StandIns.Pump(() => d.Visible, 5);
        Assert.IsTrue(d.Visible);
        Assert.AreEqual(FormWindowState.Normal, d.WindowState);
        Assert.IsTrue(d.ShowInTaskbar);
    }

    [Test]
    public void FirewallPortIsOpenedOrTheFailureShown()
    {
        string ports = StandIns.App + "firewall-ports.txt";
        File.Delete(ports);
        // Ports that are opened are written to the file named in NETFW_PORTS.
        Environment.SetEnvironmentVariable("NETFW_PORTS", ports);
        Ui.Watch(2, "");
        Default d = Ui.Start();
        Ui.Find<TextBox>(d, "tbxPort").Text = "2017";
        Ui.Click(d, "btnOpenPort");
        Ui.Find<TextBox>(d, "tbxPort").Text = "x";
        Ui.Click(d, "btnOpenPort");
        Assert.AreEqual("端口成功打开。", Ui.Messages[0]);
        StringAssert.StartsWith("端口打开失败：", Ui.Messages[1]);
        // Single proves that the bad port "x" added no line.
        string line = File.ReadAllLines(ports).Single();
        StringAssert.StartsWith("2017 NET_FW_IP_PROTOCOL_TCP ", line);
        StringAssert.EndsWith("2017端口", line);
    }

    [Test]
    public void UpdateSaysTheVersionIsCurrentWhenNoneIsNewer()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        string state = null;
        // The hook keeps the last state text it saw and closes the window once it reports the
        // latest version.
        Ui.OnForm = f =>
        {
            if (!(f is CallerServer.Update)) return;
            state = Ui.Find<Label>(f, "labState").Text;
            if (state.Contains("最新版本")) f.Close();
        };
        Ui.Click(d, "btnUpdate");
        Assert.AreEqual("当前版本 1.000 已是最新版本。", state);
        // The executable must still be in place after the check.
        Assert.IsTrue(File.Exists(StandIns.App + "CallerServer.exe"));
    }

    [Test]
    public void ReconnectReopensTheDevice()
    {
        Ui.Watch(2, "");
        Default d = Ui.Start();
        Ui.Ring("2 RECONNECT");
        // The long timeout leaves time for the device to be reopened. Afterwards the same two
        // lines must still be listed.
        Assert.IsTrue(StandIns.Pump(() => Ui.Status(d).Contains("重新打开设备成功"), 65));
        Assert.AreEqual(2, Ui.Find<ListView>(d, "lvwLines").Items.Count);
    }
}
