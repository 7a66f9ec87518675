/*
 * What the tests share: the stand-ins they start (SQL Server on 14331, the web service on 8203),
 * and a way to run the program's own forms in this process: the login is filled in and message
 * boxes are answered and kept, as a user would, by a timer that runs inside the forms' loops.
 * The tests run from the program's folder (Application.StartupPath), see tests/run.sh.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CallerServer;
using NUnit.Framework;

[SetUpFixture]
public class StandIns
{
    public static string App = AppDomain.CurrentDomain.BaseDirectory;
    public static string Root = Path.GetFullPath(Path.Combine(App, "../../.."));
    public static string Web = Path.Combine(App, "web");
    public static string Feed = Path.Combine(App, "line-events.txt");
    public static string Shipped;
    static List<Process> started = new List<Process>();

    [SetUp]
    public void Start()
    {
        Ui.Reload();
        Shipped = File.ReadAllText(App + "CallerServer.exe.config");
        Application.ThreadException += (s, e) => Ui.Fault(e.Exception);
        // an exception that no one catches on another thread ends the process when this handler
        // returns: it is kept for the test in which it happened, and its thread waits for the end
        ManualResetEvent exiting = new ManualResetEvent(false);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => exiting.Set();
        AppDomain.CurrentDomain.UnhandledException += (s, e) =>
        {
            Ui.Fault(e.ExceptionObject);
            Thread.CurrentThread.IsBackground = true;
            exiting.WaitOne();
        };
        File.Delete(App + "CallerDB.sqlite");
        Run("python3", "stubs/sqlserver/tds_server.py --port 14331 --db " + App + "CallerDB.sqlite --schema CallerClient/CallerDB.sql", null);
        Run("cp", "-r stubs/webservice " + Web, null).WaitForExit();
        Run("mono", Root + "/bin/webhost.exe 8203 " + Web, Root + "/bin");
        Pump(() => Listening(14331) && Listening(8203), 30);
        Pump(() => { try { new WebClient().DownloadString("http://127.0.0.1:8203/webapi/Caller.asmx?wsdl"); return true; } catch (WebException) { return false; } }, 30);
        File.WriteAllText(Feed, "");
        Environment.SetEnvironmentVariable("BRI_FEED", Feed);
    }

    [TearDown]
    public void Stop()
    {
        foreach (Process p in started)
            if (!p.HasExited) p.Kill();
        Directory.Delete(Web, true);
    }

    public static Process Run(string file, string args, string monoPath)
    {
        ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = Root };
        info.RedirectStandardOutput = info.RedirectStandardError = true;
        if (monoPath != null) info.EnvironmentVariables["MONO_PATH"] = monoPath;
        Process p = Process.Start(info);
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        started.Add(p);
        return p;
    }

    public static bool Listening(int port)
    {
        try { new TcpClient("127.0.0.1", port).Close(); return true; }
        catch (SocketException) { return false; }
    }

    /// <summary>Runs the forms' messages until the condition holds; false after the timeout.</summary>
    public static bool Pump(Func<bool> until, double seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!until())
        {
            if (DateTime.Now > end) return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }
}

public static class Ui
{
    public static string[] LoginAs = { "1001", "123456", null };
    public static DialogResult Answer = DialogResult.OK;
    public static List<string> Messages = new List<string>();
    public static Action<Form> OnForm;
    public static List<string> Errors = new List<string>();
    public static string Test;
    static System.Windows.Forms.Timer timer;

    /// <summary>Starts answering the login and message boxes, and resets what tests set.</summary>
    public static void Watch(int lines, string channelNames)
    {
        LoginAs = new string[] { "1001", "123456", null };
        Answer = DialogResult.OK;
        Messages.Clear();
        OnForm = null;
        Environment.SetEnvironmentVariable("BRI_LINES", lines.ToString());
        SetSetting("ChannelNames", channelNames);
        if (timer != null)
            timer.Dispose();
        timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += Tick;
        timer.Start();
    }

    static void Tick(object sender, EventArgs e)
    {
        Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
        foreach (Form f in forms)
        {
            if (f.GetType().Name == "MessageBoxForm")
            {
                if (!f.Visible || f.Tag is string) continue;
                f.Tag = "seen";
                Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                f.DialogResult = Answer;
            }
            else if (f is Login)
            {
                if (!f.Visible || f.Tag != null || forms.Any(o => o.GetType().Name == "MessageBoxForm")) continue;
                Find<TextBox>(f, "tbxUserName").Text = LoginAs[0];
                Find<TextBox>(f, "tbxPassword").Text = LoginAs[1];
                if (LoginAs[2] != null) Find<TextBox>(f, "tbxServiceUrl").Text = LoginAs[2];
                // a refused login is answered rightly the next time
                LoginAs = new string[] { "1001", "123456", LoginAs[2] };
                // clicked after this tick: a message box opened inside a tick would stop the timer
                f.Tag = "clicked";
                f.BeginInvoke((MethodInvoker)delegate { f.Tag = null; Click(f, "btnOK"); });
            }
            else if (OnForm != null)
                OnForm(f);
        }
    }

    public static T Find<T>(Control form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true)[0];
    }

    /// <summary>Clicks a button, first showing the tab it is on, as a user does.</summary>
    public static void Click(Control form, string button)
    {
        Button b = Find<Button>(form, button);
        for (Control c = b.Parent; c != null; c = c.Parent)
            if (c is TabPage)
                ((TabControl)c.Parent).SelectedTab = (TabPage)c;
        b.PerformClick();
    }

    /// <summary>Makes the main window as Program.Main does and shows it; the login is answered.</summary>
    public static Default Start()
    {
        Reload();
        Default d = new Default();
        d.Show();
        StandIns.Pump(() => d.Visible || !d.IsHandleCreated, 20);
        return d;
    }

    /// <summary>Ends the program the way the system does (Application.Exit).</summary>
    public static void Exit(Default d)
    {
        Application.Exit();
        // the quit message that Exit leaves would end the next dialog: a loop of its own takes it
        Application.Run(new ApplicationContext());
    }

    /// <summary>Puts back the settings the program ships with; fails on exceptions that came after the last check.</summary>
    public static void Fresh()
    {
        File.WriteAllText(StandIns.App + "CallerServer.exe.config", StandIns.Shipped);
        Reload();
        Test = TestContext.CurrentContext.Test.Name;
        CheckErrors();
    }

    public static void Fault(object exception)
    {
        lock (Errors) Errors.Add(Test + ": " + exception);
    }

    /// <summary>Fails on the exceptions that no one caught on the program's threads, each named with its test.</summary>
    public static void CheckErrors()
    {
        string[] errors;
        lock (Errors)
        {
            errors = Errors.ToArray();
            Errors.Clear();
        }
        Assert.IsEmpty(errors, "exceptions that no one caught");
    }

    public static void SetSetting(string key, string value)
    {
        AppConfig ac = new AppConfig(StandIns.App + "CallerServer.exe.config");
        ac.SetAppSettingsNode(key, value, "");
        ac.Save();
        Reload();
    }

    static object clientConfig;

    /// <summary>
    /// Makes the next start read the config file again, as a new process would: Mono's
    /// RefreshSection does nothing, and System.Web puts its own config system in place after the
    /// first SOAP call, so the first client config system is put back with its cache emptied.
    /// </summary>
    public static void Reload()
    {
        FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        if (clientConfig == null)
        {
            object unused = ConfigurationManager.AppSettings;
            clientConfig = system.GetValue(null);
        }
        system.SetValue(null, clientConfig);
        clientConfig.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(clientConfig, null);
    }

    /// <summary>Appends line events to the device's feed.</summary>
    public static void Ring(params string[] events)
    {
        File.AppendAllText(StandIns.Feed, string.Join("\n", events) + "\n");
    }

    public static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    public static string Status(Default d)
    {
        return string.Join("\n", Find<ListBox>(d, "lbxAT").Items.Cast<object>().Select(i => i.ToString()).ToArray());
    }
}
