// Stands in for the VoiSmart PBX: the monitor (TCP, XML lines), the web services and the update feed (HTTP), on 127.0.0.1, from a data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace PbxStandIn
{
    public partial class PbxServer
    {
        // live state (users, internals, phonebooks, agenda, callrecs, updates): lock the server while reading it
        public XDocument Data { get; private set; }
        // monitor actions received, each with user="" and, for originate/check_license, result=""
        public readonly List<XElement> Actions = new List<XElement>();
        // web-service tokens handed out: token -> <user>
        public readonly Dictionary<string, XElement> Tokens = new Dictionary<string, XElement>();
        public int MonitorPort => ((IPEndPoint)monitor.LocalEndpoint).Port;

        private HttpListener http;
        private TcpListener monitor;
        private readonly List<Session> sessions = new List<Session>();

        private class Session
        {
            public TcpClient Client;
            public XElement User;
        }

        public static void Main(string[] args)
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pbxdata.xml");
            int httpPort = 80, monitorPort = 5042;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--http-port") httpPort = int.Parse(args[i + 1]);
                else if (args[i] == "--monitor-port") monitorPort = int.Parse(args[i + 1]);
            }
            new PbxServer().Start(data, httpPort, monitorPort);
            Console.WriteLine("PBX stand-in on 127.0.0.1: http " + httpPort + ", monitor " + monitorPort);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(string dataFile, int httpPort, int monitorPort)
        {
            Data = XDocument.Load(dataFile);
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            monitor = new TcpListener(IPAddress.Loopback, monitorPort);
            monitor.Start();
            Background(HttpLoop);
            Background(MonitorLoop);
        }

        public void Stop()
        {
            http.Close();
            monitor.Stop();
            lock (this) sessions.ForEach(s => s.Client.Close());
        }

        // sends the ring event to every monitor session of the user with that extension; returns how many got it
        public int Ring(string exten, string callerNumber)
        {
            string line = Line(new XElement("event", new XAttribute("command", "ring"), new XAttribute("exten", exten), new XAttribute("callerid", callerNumber)));
            List<Session> to;
            lock (this) to = sessions.Where(s => (string)s.User.Attribute("extension") == exten).ToList();
            foreach (Session s in to)
                try { Send(s, line); } catch (Exception) { }
            return to.Count;
        }

        private static void Background(ThreadStart run) => new Thread(run) { IsBackground = true }.Start();

        private IEnumerable<XElement> Users => Data.Root.Element("users").Elements("user");

        private static string Line(XElement e) => e.ToString(SaveOptions.DisableFormatting);

        private void HttpLoop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); } catch (Exception) { return; }
                Serve(ctx);
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath, answer;
            ctx.Response.StatusCode = 200;
            try
            {
                lock (this)
                {
                    if (path.StartsWith("/ws/"))
                        answer = Line(Call(path.Substring(path.LastIndexOf('/') + 1), XElement.Load(ctx.Request.InputStream).Elements().ToArray()));
                    else if (path == "/update/feed.xml")
                        answer = Line(new XElement("updates", Data.Root.Element("updates").Elements("app").Select(a => new XElement("app",
                            a.Attributes().Where(x => x.Name != "file"), new XAttribute("url", "http://" + ctx.Request.Url.Authority + "/update/files/" + (string)a.Attribute("file"))))));
                    else if (path.StartsWith("/update/files/") && Data.Root.Element("updates").Elements("app").Any(a => "/update/files/" + (string)a.Attribute("file") == path))
                        answer = "Update package " + path.Substring(14) + "\n";
                    else if (path == "/monitor/ring")
                        answer = Ring(ctx.Request.QueryString["ext"], ctx.Request.QueryString["number"]).ToString();
                    else
                    {
                        ctx.Response.StatusCode = 404;
                        answer = "not found: " + path;
                    }
                }
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 500;
                answer = e.Message;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        private void MonitorLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = monitor.AcceptTcpClient(); } catch (Exception) { return; }
                Background(() => Serve(client));
            }
        }

        // login "user\nmd5|txt\nsecret\n", then <action>...</action> messages ended by "/n" (check_license by "\n")
        private void Serve(TcpClient client)
        {
            Session s = new Session { Client = client };
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                string name = reader.ReadLine(), mode = reader.ReadLine(), secret = reader.ReadLine();
                lock (this) s.User = Users.FirstOrDefault(u => (string)u.Attribute("username") == name
                    && (mode == "md5" ? Md5((string)u.Attribute("password")) : mode == "txt" ? (string)u.Attribute("password") : null) == secret);
                if (s.User == null)
                {
                    Send(s, "<nologin>");
                    return;
                }
                Send(s, "<login result=\"ok\"/>");
                Thread.Sleep(300); // the client reads the login answer alone, then reads lines for its identity
                string ext = (string)s.User.Attribute("extension");
                Send(s, Line(new XElement("identity", new XAttribute("mycall", "1"), new XAttribute("number", ext), new XAttribute("identity", name), new XAttribute("channel", "SIP/" + ext))));
                lock (this) sessions.Add(s);
                string pending = "";
                char[] buffer = new char[4096];
                for (int n; (n = reader.Read(buffer, 0, buffer.Length)) > 0; )
                {
                    pending += new string(buffer, 0, n);
                    for (int end; (end = pending.IndexOf("</action>")) >= 0; pending = pending.Substring(end + 9))
                    {
                        string xml = pending.Substring(0, end + 9);
                        Act(s, xml.Substring(Math.Max(0, xml.IndexOf("<action>"))));
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                lock (this) sessions.Remove(s);
                client.Close();
            }
        }

        private void Act(Session s, string xml)
        {
            XElement action;
            try { action = XElement.Parse(xml); }
            catch (XmlException) { action = new XElement("action", xml); }
            action.SetAttributeValue("user", (string)s.User.Attribute("username"));
            string command = (string)action.Element("command"), reply = null;
            if (command == "originate")
            {
                string channel = (string)action.Element("channel");
                bool placed = !string.IsNullOrEmpty((string)action.Element("exten"));
                lock (this) placed &= Users.Any(u => "SIP/" + (string)u.Attribute("extension") == channel);
                action.SetAttributeValue("result", placed ? "success" : "failure");
                reply = Line(new XElement("response", new XAttribute("command", "originate"), new XAttribute("callchan", channel ?? ""), placed ? "success" : "failure"));
            }
            else if (command == "check_license")
            {
                action.SetAttributeValue("result", "ko"); // the licence check is always refused
                reply = Line(new XElement("response", new XAttribute("command", "check_license"), new XAttribute("license", (string)action.Element("license") ?? ""), "ko"));
            }
            lock (this) Actions.Add(action);
            if (reply == null) return;
            Send(s, reply);
            if (command != "check_license") return;
            Thread.Sleep(300); // the client throws away its first read after check_license: answer again
            Send(s, reply);
        }

        private static void Send(Session s, string line)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
            lock (s) s.Client.GetStream().Write(bytes, 0, bytes.Length);
        }

        private static string Md5(string text) =>
            string.Concat(MD5.Create().ComputeHash(Encoding.Default.GetBytes(text)).Select(b => b.ToString("x2")));
    }
}
