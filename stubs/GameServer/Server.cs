// Stand-in for the game server and the asset server: one player's state in a JSON file, no game rules.
// It computes no game rules: every API path answers status "0" with the stored state as update_info,
// whatever the request asked; only signup and signin touch the state (the player's identity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ReceivedRequest
    {
        public string Path;
        public string Body;
        public Dictionary<string, string> Headers;
    }

    public class Server
    {
        private readonly string dataDir;
        private readonly string statePath;
        private readonly JObject defaultApiInfo;
        private readonly Dictionary<string, JObject> apiInfos = new Dictionary<string, JObject>();
        private readonly Dictionary<string, string> failures = new Dictionary<string, string>();
        private readonly object gate = new object();
        private HttpListener listener;
        private Thread thread;

        public int Port { get; private set; }

        private readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();

        // Every request received, in order (assets included): a copy, since the server adds to the list while it runs.
        public List<ReceivedRequest> Requests { get { lock (requests) return new List<ReceivedRequest>(requests); } }

        // The player's state, sent as update_info and saved to statePath.
        public JObject State { get; private set; }

        // The badge counts sent as system_info.mark (mission, mypage_change).
        public JObject Mark { get; } = new JObject { ["mission"] = 0, ["mypage_change"] = 0 };

        // port 0 takes a free loopback port.
        public Server(int port, string dataDir, string statePath)
        {
            Port = port;
            this.dataDir = dataDir;
            this.statePath = statePath;
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "server", "player.json")));
            defaultApiInfo = (JObject)seed["api_info"];
            State = File.Exists(statePath) ? JObject.Parse(File.ReadAllText(statePath)) : (JObject)seed["update_info"];
        }

        public void Start()
        {
            if (Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        // The next request on path answers this status and no data.
        public void FailNext(string path, string status)
        {
            lock (gate) failures[path] = status;
        }

        // api_info sent for path until changed.
        public void SetApiInfo(string path, JObject apiInfo)
        {
            lock (gate) apiInfos[path] = apiInfo;
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    lock (gate) Handle(context);
                }
                catch (Exception)
                {
                    // stopped, or the client went away, while answering: the next request is still served
                    if (!listener.IsListening) return;
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var headers = new Dictionary<string, string>();
            foreach (string key in request.Headers.AllKeys) headers[key] = request.Headers[key];
            lock (requests) requests.Add(new ReceivedRequest { Path = path, Body = body, Headers = headers });

            if (path.StartsWith("assets/"))
            {
                var file = Path.Combine(dataDir, path.Substring("assets/".Length));
                if (File.Exists(file)) Reply(context, 200, File.ReadAllBytes(file));
                else Reply(context, 404, new byte[0]);
                return;
            }

            JObject envelope;
            string failStatus;
            if (failures.TryGetValue(path, out failStatus))
            {
                failures.Remove(path);
                envelope = new JObject { ["status"] = failStatus };
            }
            else
            {
                var player = (JObject)State["player"];
                if (path == "signup")
                {
                    player["device_id"] = Guid.NewGuid().ToString();
                    player["p_code"] = Random.Shared.Next(10000000, 100000000).ToString();
                    var name = string.IsNullOrEmpty(body) ? null : JObject.Parse(body)["name"];
                    if (name != null) player["name"] = name;
                }
                JObject apiInfo;
                if (!apiInfos.TryGetValue(path, out apiInfo)) apiInfo = defaultApiInfo;
                envelope = new JObject
                {
                    ["status"] = "0",
                    ["update_info"] = State,
                    ["api_info"] = apiInfo,
                    ["system_info"] = new JObject
                    {
                        ["current_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                        ["mark"] = Mark.DeepClone()
                    }
                };
                if (path == "signup" || path == "signin") envelope["device_id"] = player["device_id"];
                File.WriteAllText(statePath, State.ToString(Formatting.Indented));
            }
            Reply(context, 200, Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)));
        }

        private static void Reply(HttpListenerContext context, int code, byte[] bytes)
        {
            context.Response.StatusCode = code;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
