// Serves the stand-in web service (stubs/webservice) through ASP.NET, in place of xsp4: Debian's
// xsp4 4.2 fails to start on Mono 6.8 (it refers to TLS types that Mono.Security no longer has).
// Usage: MONO_PATH=<folder of webhost.exe> mono webhost.exe PORT ROOT; listens on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

[Serializable]
public class Req {
    public string Verb, Path, Query, Proto; public int Port;
    public string[] HeaderNames, HeaderValues;
    public byte[] Body;
}

public class Resp : MarshalByRefObject {
    public int Status = 200; public string StatusText = "OK";
    public List<string> HeaderNames = new List<string>(), HeaderValues = new List<string>();
    public MemoryStream Body = new MemoryStream();
    public ManualResetEvent Done = new ManualResetEvent(false);
    public byte[] GetBody() { return Body.ToArray(); }
    public void SetStatus(int s, string t) { Status = s; StatusText = t; }
    public void AddHeader(string n, string v) { HeaderNames.Add(n); HeaderValues.Add(v); }
    public void Write(byte[] b, int n) { Body.Write(b, 0, n); }
    public void Finish() { Done.Set(); }
    public override object InitializeLifetimeService() { return null; }
}

public class Wr : SimpleWorkerRequest {
    Req req; Resp resp;
    public Wr(Req req, Resp resp, TextWriter tw) : base(req.Path.TrimStart('/'), req.Query, tw) { this.req = req; this.resp = resp; }
    public override string GetHttpVerbName() { return req.Verb; }
    public override string GetHttpVersion() { return req.Proto; }
    public override string GetUriPath() { return req.Path; }
    public override string GetFilePath() { return req.Path; }
    public override string GetPathInfo() { return ""; }
    public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, req.Path.TrimStart('/')); }
    public override string GetRawUrl() { return req.Query.Length > 0 ? req.Path + "?" + req.Query : req.Path; }
    public override string GetRemoteAddress() { return "127.0.0.1"; }
    public override int GetLocalPort() { return req.Port; }
    public override string GetServerName() { return "127.0.0.1"; }
    string H(string name) {
        for (int i = 0; i < req.HeaderNames.Length; i++)
            if (string.Compare(req.HeaderNames[i], name, true) == 0) return req.HeaderValues[i];
        return null;
    }
    public override string GetKnownRequestHeader(int index) { return H(GetKnownRequestHeaderName(index)); }
    public override string GetUnknownRequestHeader(string name) { return H(name); }
    public override string[][] GetUnknownRequestHeaders() {
        List<string[]> l = new List<string[]>();
        for (int i = 0; i < req.HeaderNames.Length; i++)
            if (GetKnownRequestHeaderIndex(req.HeaderNames[i]) < 0) l.Add(new string[] { req.HeaderNames[i], req.HeaderValues[i] });
        return l.ToArray();
    }
    public override byte[] GetPreloadedEntityBody() { return req.Body; }
    public override int GetPreloadedEntityBodyLength() { return req.Body.Length; }
    public override bool IsEntireEntityBodyIsPreloaded() { return true; }
    public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
    public override void SendStatus(int statusCode, string statusDescription) { resp.SetStatus(statusCode, statusDescription); }
    public override void SendKnownResponseHeader(int index, string value) { resp.AddHeader(GetKnownResponseHeaderName(index), value); }
    public override void SendUnknownResponseHeader(string name, string value) { resp.AddHeader(name, value); }
    public override void SendResponseFromMemory(byte[] data, int length) { byte[] b = new byte[length]; Array.Copy(data, b, length); resp.Write(b, length); }
    public override void SendResponseFromFile(string filename, long offset, long length) {
        using (FileStream fs = File.OpenRead(filename)) {
            fs.Seek(offset, SeekOrigin.Begin);
            byte[] b = new byte[length < 0 ? fs.Length - offset : length];
            int n = fs.Read(b, 0, b.Length); resp.Write(b, n);
        }
    }
    public override void FlushResponse(bool finalFlush) { }
    public override void EndOfRequest() { resp.Finish(); }
}

public class AspHost : MarshalByRefObject {
    public void Process(Req req, Resp resp) {
        HttpRuntime.ProcessRequest(new Wr(req, resp, TextWriter.Null));
    }
    public override object InitializeLifetimeService() { return null; }
}

public class Program {
    public static int Port;
    static int Main(string[] args) {
        Port = int.Parse(args[0]);
        string root = Path.GetFullPath(args[1]);
        AspHost host = (AspHost)ApplicationHost.CreateApplicationHost(typeof(AspHost), "/", root);
        HttpListener l = new HttpListener();
        l.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        l.Start();
        Console.WriteLine("Listening on 127.0.0.1:{0}, root {1}", Port, root);
        while (true) {
            HttpListenerContext c = l.GetContext();
            ThreadPool.QueueUserWorkItem(delegate(object o) { Handle((HttpListenerContext)o, host); }, c);
        }
    }
    static void Handle(HttpListenerContext c, AspHost host) {
        try {
            Req r = new Req(); r.Port = Port;
            r.Verb = c.Request.HttpMethod; r.Path = c.Request.Url.AbsolutePath;
            r.Query = c.Request.Url.Query.TrimStart('?'); r.Proto = "HTTP/" + c.Request.ProtocolVersion;
            r.HeaderNames = c.Request.Headers.AllKeys;
            r.HeaderValues = new string[r.HeaderNames.Length];
            for (int i = 0; i < r.HeaderNames.Length; i++) r.HeaderValues[i] = c.Request.Headers[r.HeaderNames[i]];
            MemoryStream ms = new MemoryStream(); c.Request.InputStream.CopyTo(ms); r.Body = ms.ToArray();
            Resp resp = new Resp();
            host.Process(r, resp);
            resp.Done.WaitOne(60000);
            c.Response.StatusCode = resp.Status; c.Response.StatusDescription = resp.StatusText;
            for (int i = 0; i < resp.HeaderNames.Count; i++) {
                string n = resp.HeaderNames[i];
                if (n == "Content-Length" || n == "Transfer-Encoding" || n == "Connection") continue;
                if (n == "Content-Type") c.Response.ContentType = resp.HeaderValues[i];
                else c.Response.AddHeader(n, resp.HeaderValues[i]);
            }
            byte[] b = resp.GetBody();
            Console.WriteLine("{0} {1} {2} {3}", DateTime.Now.ToString("HH:mm:ss.fff"), r.Verb, r.Path + (r.Query.Length > 0 ? "?" + r.Query : ""), resp.Status);
            c.Response.ContentLength64 = b.Length;
            c.Response.OutputStream.Write(b, 0, b.Length);
            c.Response.Close();
        } catch (Exception e) { Console.WriteLine(e); try { c.Response.Abort(); } catch { } }
    }
}
