// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers the client's calls (POST <base URL>/<Service>/<Method>, JSON body) from per-user state and the static data bundle, and serves that bundle (GET <base URL>/Bundles/<name>) and the campaign images.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// The port and the signature salt come from the client's settings asset
    /// (Resources/CoreServerSettings.json: serverURL, serverHash), the static data from
    /// Resources/Bundles/<see cref="StaticData.BundleName"/>.json, and users are kept in
    /// &lt;data folder&gt;/users.json (folder: env var GAME_SERVER_DATA_PATH, else &lt;system
    /// temp&gt;/zaltanix-gameserver), with the latest time the server told in &lt;data
    /// folder&gt;/clock.txt. Each reply carries result 1 (ResultOK), or result 2
    /// (ResultCallError) with the errorCode of the failure.
    /// </summary>
    public static class Server
    {
        public const string DataPathVariable = "GAME_SERVER_DATA_PATH";
        public const string SignHeader = "X-Sign";
        private const string ClockFile = "clock.txt";

        private static readonly object Lock = new object();
        private static HttpListener _listener;
        private static Thread _thread;
        private static Dictionary<string, CommandHandler> _commands;
        private static string _serverHash;
        private static Func<double> _elapsedSeconds;
        private static long _startTime;
        private static long _lastTime;
        private static string _clockPath;

        public static UserStore Users { get; private set; }
        public static StaticData Data { get; private set; }
        public static string BaseUrl { get; private set; }

        // the server's clock (unix seconds): its time at Start, moved on by the seconds the world has run since
        public static long Now
        {
            get { return _startTime + (long)_elapsedSeconds(); }
        }

        /// <summary>
        /// Starts serving on the port of the settings' serverURL; a server that runs already is
        /// stopped first, so the data is read again. Its clock starts at the wall clock, or at the
        /// latest time it told on that data folder when that is later (a world that ran ahead of the
        /// wall clock), and moves on by elapsedSeconds: the seconds that the world the start
        /// simulates has run since (the engine's).
        /// </summary>
        public static void Start(string resourcesPath, Func<double> elapsedSeconds)
        {
            Stop();
            lock (Lock)
            {
                JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(resourcesPath, "CoreServerSettings.json")));
                Uri serverUrl = new Uri((string)settings["serverURL"]);
                _serverHash = (string)settings["serverHash"] ?? "";

                string dataPath = Environment.GetEnvironmentVariable(DataPathVariable)
                    ?? Path.Combine(Path.GetTempPath(), "zaltanix-gameserver");
                Data = new StaticData(Path.Combine(resourcesPath, "Bundles"));
                Users = new UserStore(Path.Combine(dataPath, "users.json"));
                _clockPath = Path.Combine(dataPath, ClockFile);
                _lastTime = File.Exists(_clockPath) ? long.Parse(File.ReadAllText(_clockPath), CultureInfo.InvariantCulture) : 0;
                _startTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), _lastTime);
                _elapsedSeconds = elapsedSeconds;
                _commands = FindCommands();

                BaseUrl = "http://127.0.0.1:" + serverUrl.Port + "/";
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl);
                listener.Start();
                _listener = listener;
                _thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServer" };
                _thread.Start();
                Console.WriteLine("[GameServer] listening on " + BaseUrl + " (" + _commands.Count + " commands, users in " + dataPath + ")");
            }
        }

        public static void Stop()
        {
            HttpListener listener;
            Thread thread;
            lock (Lock)
            {
                listener = _listener;
                thread = _thread;
                _listener = null;
                _thread = null;
            }
            if (listener == null)
            {
                return;
            }
            // outside the lock: a call being answered may wait for it
            listener.Close();
            thread.Join();
            // the world's time at the end of the run, for the next start on this data folder
            KeepTime(Now);
        }

        // keeps the latest time the server told, so that its clock never goes back at the next start
        private static void KeepTime(long time)
        {
            if (time > _lastTime)
            {
                _lastTime = time;
                Directory.CreateDirectory(Path.GetDirectoryName(_clockPath));
                File.WriteAllText(_clockPath, time.ToString(CultureInfo.InvariantCulture));
            }
        }

        private static void Serve(HttpListener listener)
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
                    return; // closed by Stop
                }
                try
                {
                    Respond(context);
                }
                catch (Exception exception) when (exception is ObjectDisposedException || exception is HttpListenerException || exception is IOException)
                {
                    return; // stopped while answering
                }
            }
        }

        private static void Respond(HttpListenerContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string command = context.Request.Url.AbsolutePath.Trim('/');
            byte[] bytes;
            lock (Lock)
            {
                bytes = context.Request.HttpMethod == "GET"
                    ? Download(command, context.Response)
                    : Encoding.UTF8.GetBytes(Answer(command, body, context.Request.Headers[SignHeader]).ToString(Formatting.None));
            }
            context.Response.ContentType = context.Request.HttpMethod == "GET" ? "application/octet-stream" : "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // files the client downloads: the static data bundle (its S3URL: Bundles/<bundle name>) and the
        // images of the cross-promotion campaigns (Zensabex/Images/<campaign>.png, a blank picture)
        private static byte[] Download(string path, HttpListenerResponse response)
        {
            if (path == "Bundles/" + StaticData.BundleName)
            {
                return Encoding.UTF8.GetBytes(Data.Text);
            }
            if (path.StartsWith("Zensabex/Images/") && Data.Section("zensabex")[Path.GetFileNameWithoutExtension(path)] != null)
            {
                return BlankPng;
            }
            response.StatusCode = 404;
            return new byte[0];
        }

        // a 1×1 transparent PNG
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        // the reply to one call
        public static JObject Answer(string command, string body, string sign)
        {
            try
            {
                CommandHandler handler;
                if (!_commands.TryGetValue(command, out handler))
                {
                    throw new CommandError(ErrorCode.ResultCallError);
                }
                if (sign != Md5(body + _serverHash))
                {
                    throw new CommandError(ErrorCode.BadSign);
                }
                JObject parameters = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
                CommandContext context = new CommandContext(parameters, Now);
                if (handler.Attribute.NeedsSession)
                {
                    context.User = Users.FindBySession((string)parameters["session"]);
                    if (context.User == null)
                    {
                        throw new CommandError(ErrorCode.ResultSessionNotFound);
                    }
                }
                JObject reply = handler.Method(context) ?? new JObject();
                reply["result"] = ErrorCode.ResultOK;
                Users.Save();
                KeepTime(context.Now);
                return reply;
            }
            catch (CommandError error)
            {
                return new JObject { ["result"] = ErrorCode.ResultCallError, ["errorCode"] = error.Code };
            }
            catch (JsonException)
            {
                return new JObject { ["result"] = ErrorCode.ResultCallError, ["errorCode"] = ErrorCode.BadParameters };
            }
        }

        public static string Md5(string text)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        // every static method marked [Command] in this assembly, by command name
        private static Dictionary<string, CommandHandler> FindCommands()
        {
            Dictionary<string, CommandHandler> commands = new Dictionary<string, CommandHandler>();
            foreach (Type type in typeof(Server).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    CommandAttribute attribute = method.GetCustomAttribute<CommandAttribute>();
                    if (attribute != null)
                    {
                        commands.Add(attribute.Name, new CommandHandler(attribute,
                            (Func<CommandContext, JObject>)method.CreateDelegate(typeof(Func<CommandContext, JObject>))));
                    }
                }
            }
            return commands;
        }

        private class CommandHandler
        {
            public readonly CommandAttribute Attribute;
            public readonly Func<CommandContext, JObject> Method;

            public CommandHandler(CommandAttribute attribute, Func<CommandContext, JObject> method)
            {
                Attribute = attribute;
                Method = method;
            }
        }
    }
}
