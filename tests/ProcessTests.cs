/*
 * The jobs that end or replace the program's process, run as a user runs it: the program is
 * started as its own process on the tests' display and typed into with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NUnit.Framework;

[TestFixture]
public class ProcessTests
{
    [SetUp]
    public void Fresh()
    {
        Ui.Fresh();
    }

    static Process Program(string dir)
    {
        ProcessStartInfo info = new ProcessStartInfo(dir + "CallerServer", "CallerServer.exe") { UseShellExecute = false, WorkingDirectory = dir };
        info.RedirectStandardOutput = info.RedirectStandardError = true;
        info.EnvironmentVariables["BRI_LINES"] = "2";
        Process p = Process.Start(info);
        // Standard output is read asynchronously so a chatty child cannot stall on a full pipe;
        // standard error stays unread until a test reads it after exit.
        p.BeginOutputReadLine();
        return p;
    }

    static string Xdotool(string args)
    {
        ProcessStartInfo info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true };
        Process p = Process.Start(info);
        // Reading to the end before WaitForExit keeps xdotool from blocking on a full output pipe.
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output.Trim();
    }

    static void WaitForWindow(string name)
    {
        // xdotool's own --name pattern does not match Chinese titles: compare the names here
        Assert.IsTrue(StandIns.Pump(() => Xdotool("search --name . getwindowname %@").Split('\n').Any(n => n.Contains(name)), 30), "window " + name);
        // The condition never turns true, so this call only pauses for its full span, giving the
        // window time to take keys.
        StandIns.Pump(() => false, 1);
    }

    static void LogIn()
    {
        WaitForWindow("登录");
        Xdotool("type 1001");
        Xdotool("key Tab");
        Xdotool("type 123456");
        Xdotool("key Return");
    }

    [Test]
    public void CancelAtTheLoginEndsTheProgram()
    {
        Process p = Program(StandIns.App);
        WaitForWindow("登录");
        Xdotool("key Escape");
        // Escape at the first window must end the whole process, and with exit code 0.
        Assert.IsTrue(p.WaitForExit(15000));
        Assert.AreEqual(0, p.ExitCode);
    }

    [Test]
    public void ASecondStartLeavesTheFirstRunning()
    {
        Process first = Program(StandIns.App);
        try
        {
            WaitForWindow("登录");
            Process second = Program(StandIns.App);
            // The second copy must end by itself while the first keeps running; its standard error
            // is then checked for any exception.
            Assert.IsTrue(second.WaitForExit(20000));
            string errors = second.StandardError.ReadToEnd();
            Assert.AreEqual(0, second.ExitCode, errors);
            StringAssert.DoesNotContain("Exception", errors);
            Assert.IsFalse(first.HasExited);
        }
        finally
        {
            first.Kill();
        }
    }

    [Test]
    public void UpdateInstallsANewerVersionAndRestarts()
    {
        string dir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        foreach (string file in new string[] { "CallerServer", "CallerServer.exe", "CallerServer.exe.config", "libUser32.so", "libuser32.so" })
            File.Copy(StandIns.App + file, dir + file);
        // The copied config gets 2018 in place of 2014, so the later Listening(2018) checks can
        // only pass if this copy's config was read.
        File.WriteAllText(dir + "CallerServer.exe.config", File.ReadAllText(dir + "CallerServer.exe.config").Replace("\"2014\"", "\"2018\""));
        string update = StandIns.Web + "/webapi/update/";
        byte[] published = File.ReadAllBytes(StandIns.App + "CallerServer.exe");
        // The 16 added zero bytes make the published file differ from the installed one, so the
        // byte comparison below proves a replacement.
        Array.Resize(ref published, published.Length + 16);
        File.WriteAllBytes(update + "CallerServer.exe", published);
        File.WriteAllText(update + "version.txt", "9.000");
        Process p = Program(dir);
        try
        {
            LogIn();
            WaitForWindow("for YF4");
            Xdotool("key ctrl+Tab");
            Xdotool("key ctrl+Tab");
            Xdotool("key alt+r");
            Assert.IsTrue(StandIns.Pump(() => StandIns.Listening(2018), 10), "运行 on the port set before the update");
            Xdotool("key alt+u");
            Assert.IsTrue(p.WaitForExit(30000), "the old copy ends");
            Assert.AreEqual(published, File.ReadAllBytes(dir + "CallerServer.exe"));
            // The old executable is kept under a ~ name while the update runs; the restarted copy
            // must remove it.
            Assert.IsTrue(File.Exists(dir + "~CallerServer.exe"));
            LogIn();
            WaitForWindow("for YF4");
            Assert.IsTrue(StandIns.Pump(() => !File.Exists(dir + "~CallerServer.exe"), 20), "the new copy runs and removes the old file");
            Xdotool("key ctrl+Tab");
            Xdotool("key ctrl+Tab");
            Xdotool("key alt+r");
            Assert.IsTrue(StandIns.Pump(() => StandIns.Listening(2018), 10), "the new copy got through its start and shows the port saved before the update");
            StandIns.Pump(() => false, 5);
            Assert.IsTrue(StandIns.Listening(2018), "the new copy keeps running");
        }
        finally
        {
            File.WriteAllText(update + "version.txt", "1.000");
            File.Delete(update + "CallerServer.exe");
            // The restarted copy is a new process that p does not refer to, so every process by
            // this name is killed.
            foreach (Process running in Process.GetProcessesByName("CallerServer"))
                running.Kill();
        }
    }
}
