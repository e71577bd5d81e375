// Stand-in for the game server: an HttpListener on a free loopback port. Answers are JSON objects
// with "result" ("SUCCESS", "FAILED" or "MAINTENANCE") and "error_message" on failure. Each user's
// state is one JSON file under <dataFolder>/users/, so a later run finds the user. Each area adds its
// endpoints in its own file as `partial class Server { void RegisterX() { Route(...); } }`; the
// constructor calls every Register* method.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    public partial class Server : IDisposable
    {
        public delegate Dictionary<string, object> Handler(Request r);

        public class Request
        {
            public Dictionary<string, string> Form;
            public string Uid;
        }

        readonly string dataFolder;
        readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>();
        readonly Dictionary<string, string> fileRoutes = new Dictionary<string, string>();
        readonly object gate = new object();
        HttpListener listener;
        Thread thread;

        /// <summary>Every answer is "MAINTENANCE" while set.</summary>
        public bool Maintenance;
        public string Url { get; private set; }

        public Server(string dataFolder)
        {
            this.dataFolder = dataFolder;
            Directory.CreateDirectory(System.IO.Path.Combine(dataFolder, "users"));
            foreach (var m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
                if (m.Name.StartsWith("Register") && m.GetParameters().Length == 0) m.Invoke(this, null);
        }

        public void Route(string path, Handler h) { routes[path] = h; }

        /// <summary>GET path prefix + relative name serves the file of that name under folder.</summary>
        public void RouteFiles(string prefix, string folder) { fileRoutes[prefix] = folder; }

        public string DataPath(string name) { return System.IO.Path.Combine(dataFolder, name); }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true };
            thread.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                try
                {
                    try { lock (gate) Answer(ctx); }
                    catch (Exception e) when (!(e is ObjectDisposedException || e is HttpListenerException)) { Write(ctx.Response, 500, Encoding.UTF8.GetBytes(e.Message), "text/plain"); }
                }
                catch (Exception) { return; } // stopped while answering

            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            foreach (var f in fileRoutes)
            {
                if (!path.StartsWith(f.Key)) continue;
                string file = System.IO.Path.GetFullPath(System.IO.Path.Combine(f.Value, path.Substring(f.Key.Length)));
                if (file.StartsWith(System.IO.Path.GetFullPath(f.Value)) && File.Exists(file))
                    Write(ctx.Response, 200, File.ReadAllBytes(file), "application/octet-stream");
                else Write(ctx.Response, 404, new byte[0], "text/plain");
                return;
            }
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var parsed = HttpUtility.ParseQueryString(body);
            var form = parsed.AllKeys.Where(k => k != null).ToDictionary(k => k, k => parsed[k]);
            Handler h;
            Dictionary<string, object> answer;
            if (Maintenance) answer = new Dictionary<string, object> { ["result"] = "MAINTENANCE", ["error_message"] = "maintenance" };
            else if (!routes.TryGetValue(path, out h)) { Write(ctx.Response, 404, new byte[0], "text/plain"); return; }
            else answer = h(new Request { Form = form, Uid = form.TryGetValue("uid", out var uid) ? uid : null });
            Write(ctx.Response, 200, JsonSerializer.SerializeToUtf8Bytes(answer), "application/json");
        }

        static void Write(HttpListenerResponse res, int status, byte[] bytes, string type)
        {
            res.StatusCode = status;
            res.ContentType = type;
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.Close();
        }

        public static Dictionary<string, object> Success(Dictionary<string, object> fields = null)
        {
            var d = fields ?? new Dictionary<string, object>();
            d["result"] = "SUCCESS";
            return d;
        }

        public static Dictionary<string, object> Fail(string message, Dictionary<string, object> fields = null)
        {
            var d = fields ?? new Dictionary<string, object>();
            d["result"] = "FAILED";
            d["error_message"] = message;
            return d;
        }

        string UserFile(string uid) { return System.IO.Path.Combine(dataFolder, "users", uid + ".json"); }

        /// <summary>The user's state, or null for an unknown or malformed uid.</summary>
        public JsonObject LoadUser(string uid)
        {
            if (string.IsNullOrEmpty(uid) || !uid.All(char.IsLetterOrDigit) || !File.Exists(UserFile(uid))) return null;
            lock (gate) return JsonNode.Parse(File.ReadAllText(UserFile(uid))).AsObject();
        }

        /// <summary>Writes the user's state whole (a temporary file moved over the old one), so a reader never sees half of it.</summary>
        public void SaveUser(string uid, JsonObject node)
        {
            string tmp = UserFile(uid) + "." + Environment.CurrentManagedThreadId + ".tmp";
            File.WriteAllText(tmp, node.ToJsonString());
            File.Move(tmp, UserFile(uid), true);
        }

        /// <summary>Changes a user's record between requests (as the operators' tools would).</summary>
        public void EditUser(string uid, Action<JsonObject> edit) { lock (gate) { var user = LoadUser(uid); edit(user); SaveUser(uid, user); } }

        public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        public void Dispose()
        {
            if (listener == null) return;
            listener.Stop();
            listener.Close();
            thread.Join();
            listener = null;
        }
    }
}
