// Stand-in for the game's PHP server and its CDN (not available): HttpListener on 127.0.0.1, `{key}.php` posts and `Release/patches/...` files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        HttpListener listener;
        readonly object gate = new object();
        readonly Dictionary<string, Tuple<long, byte[]>> packs = new Dictionary<string, Tuple<long, byte[]>>();

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
        public string RecordFile { get; private set; }
        public string AssetsRoot { get; private set; }
        public Record Record { get; set; }
        public Action<string> Log = Console.WriteLine;

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// port 0 takes a free port; a null record file sits beside the program; a null assets folder comes from GAME_ASSETS or the nearest folder holding Assets/.
        public void Start(int port, string recordFile = null, string assetsRoot = null)
        {
            Port = port > 0 ? port : FreePort();
            RecordFile = Path.GetFullPath(recordFile ?? Path.Combine(AppContext.BaseDirectory, "record.json"));
            AssetsRoot = FindAssets(assetsRoot ?? Environment.GetEnvironmentVariable("GAME_ASSETS"));
            Record = File.Exists(RecordFile) ? JsonConvert.DeserializeObject<Record>(File.ReadAllText(RecordFile)) : new Record();
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start(listener);
        }

        public void Stop()
        {
            if (listener != null)
                listener.Close();
            listener = null;
        }

        static string FindAssets(string root)
        {
            if (root == null)
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo dir = new DirectoryInfo(start); dir != null && root == null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                            root = dir.FullName;
            root = Path.GetFullPath(root ?? "Assets");
            return Directory.Exists(Path.Combine(root, "Assets")) ? Path.Combine(root, "Assets") : root;
        }

        void Loop(object state)
        {
            HttpListener l = (HttpListener)state;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    lock (gate)
                        Serve(ctx);
                }
                catch (Exception e)
                {
                    Log("GameServer error: " + e);
                    ctx.Response.StatusCode = 500;
                }
                ctx.Response.Close();
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.TrimStart('/'));
            if (ServeMode(ctx, path))
                return;
            byte[] body = path.EndsWith(".php")
                ? Encoding.UTF8.GetBytes(Api(path.Substring(0, path.Length - 4), ReadField(ctx.Request)))
                : path.StartsWith("client/") ? Page(path) : Cdn(path);
            if (body == null)
            {
                Log("GameServer 404: " + path);
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        /// The form field json_data, url-encoded (as WWWForm sends text fields) or multipart.
        static string ReadField(HttpListenerRequest req)
        {
            string text = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd(), value = null;
            if ((req.ContentType ?? string.Empty).StartsWith("multipart/"))
            {
                int i = text.IndexOf("name=\"json_data\"");
                if (i >= 0 && (i = text.IndexOf("\r\n\r\n", i)) >= 0)
                    value = text.Substring(i + 4, Math.Max(0, text.IndexOf("\r\n--", i + 4) - i - 4));
            }
            else
                value = HttpUtility.ParseQueryString(text)["json_data"];
            // Base64 has no spaces: a '+' sent unescaped reads back as one.
            return value == null ? null : value.Trim().Replace(' ', '+');
        }

        string Api(string key, string field)
        {
            string ret = "RET_OK", data, text = null;
            JObject req = null;
            try { req = JObject.Parse(text = Decrypt(field)); }
            catch (Exception) { }
            Handler handler;
            if (req == null)
            {
                ret = "RET_FAIL";
                data = "E_NULL_POST";
            }
            else if (Mode == "maintenance")
            {
                ret = "RET_FAIL";
                data = "E_SERVER_MAINTENANCE";
            }
            else if (!Handlers.TryGetValue(key, out handler))
            {
                ret = "RET_FAIL";
                data = "E_UNKNOWN_KEY";
                Log("GameServer: no handler for key " + key);
            }
            else
            {
                try
                {
                    data = JsonConvert.SerializeObject(handler(this, req));
                    File.WriteAllText(RecordFile, JsonConvert.SerializeObject(Record, Formatting.Indented));
                }
                catch (Fail fail)
                {
                    ret = "RET_FAIL";
                    data = fail.Message;
                }
            }
            Log(string.Format("GameServer {0} {1} -> {2} {3}", key, text, ret, data));
            return Encrypt(new JObject { ["ret_code"] = ret, ["data"] = data }.ToString(Formatting.None));
        }

        // The same AES as the game's EDCrypt (AES-256-CBC, PKCS7, zero IV, Base64); src/EDCrypt.cs imports UnityEngine, so it is mirrored here.
        static readonly byte[] cryptKey = Encoding.ASCII.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");

        static Aes Cipher()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = cryptKey;
            aes.IV = new byte[16];
            return aes;
        }

        public static string Encrypt(string plainText)
        {
            using (Aes aes = Cipher())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string Decrypt(string base64)
        {
            using (Aes aes = Cipher())
            {
                byte[] bytes = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        // CDN: {cdn_url}Release/patches/ThumEventSwitch.txt and {cdn_url}Release/patches/{Android|IOS}/{list}/[{version}/[{GL}/]]{file}.
        byte[] Cdn(string path)
        {
            const string root = "Release/patches/";
            if (!path.StartsWith(root))
                return null;
            string[] part = path.Substring(root.Length).Split('/');
            string file = part[part.Length - 1];
            if (part.Length == 1 && file == "ThumLorrovioSwitch.xml")
                return Encoding.UTF8.GetBytes("<rows><row><SwitchState>" + Record.event_switch.GetValueOrDefault("LorrovioSwitch", "Off") + "</SwitchState></row></rows>");
            if (part.Length == 1)
                return file == "ThumEventSwitch.txt" ? Rows(EventSwitch(Fields("EventState", "Off", "EquipUpgrade", "Off", "ExpUp", "Off", "LorrovioPackage", "Off",
                    "LorrovioCharacterBuyFeelMark", "Off", "HalloweenEvent", "Off", "Collaboration", "Off"))) : null;
            if (part[0] != "Android" && part[0] != "IOS")
                return null;
            string[] names = BundleNames();
            switch (part[1] + "/" + file)
            {
                case "StoreGameVersion/StoreVersion.txt":
                    string version = GameVersion();
                    return version == null ? null : Rows(Fields("Version", version));
                case "PatchVersion/PatchVersion.txt":
                    return Rows(Fields("Version", names.Select(BundleVersion).DefaultIfEmpty(0).Max()));
                case "PatchFileSizeList/PatchFileSizeList.txt":
                    return Rows(new JArray(names.Select(n => Fields("Name", n, "KB", (BundleFiles(n).Sum(f => new FileInfo(f).Length) + 1023) / 1024))));
                case "PatchList/PatchList.txt":
                    return Rows(new JArray(names.Select(n => Fields("Name", n, "Version", BundleVersion(n), "BundleID", n))));
                case "InfinityWar/InfinityTodayPlayNumber.txt":
                    DateTime today = ServerTime();
                    string number = names.Select(n => n.StartsWith("InGameInfinity0") && n.EndsWith("Field") ? n.Substring(15, n.Length - 20) : null)
                        .Where(n => n != null && n.All(char.IsDigit) && n.Length > 0).OrderBy(int.Parse).DefaultIfEmpty("1").First();
                    return Rows(new JArray(new[] { "Normal", "Hard" }.Select((d, i) => Fields("ID", i + 1, "Year", today.Year, "Month", today.Month, "Day", today.Day,
                        "InfinityWarNumber", number, "infinityDifficulty", d))));
            }
            if (part[1] == "AssetBundleResources" && file.EndsWith(".unity3d") && names.Contains(file.Substring(0, file.Length - 8)))
                return Pack(file.Substring(0, file.Length - 8));
            return null;
        }

        // The web pages (NetworkEventUrl): the banner list (the record's banners) and a plain page for the others.
        byte[] Page(string path)
        {
            return Encoding.UTF8.GetBytes(path == "client/events.tb" ? JArray.FromObject(Record.banners).ToString(Formatting.None) : "<html><body>" + path.Substring(7) + "</body></html>");
        }

        static byte[] Rows(JToken row)
        {
            return Encoding.UTF8.GetBytes(new JObject { ["rows"] = new JObject { ["row"] = row } }.ToString(Formatting.None));
        }

        /// androidGameVersion of Resources/GameVersion_Table, the value the game compares with StoreVersion.
        string GameVersion()
        {
            string dir = Path.Combine(AssetsRoot, "Resources");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, "GameVersion_Table.*").FirstOrDefault() : null;
            return file == null ? null : (string)JObject.Parse(File.ReadAllText(file)).SelectToken("rows.row.androidGameVersion");
        }

        string[] BundleNames()
        {
            string dir = Path.Combine(AssetsRoot, "Bundles");
            return Directory.Exists(dir) ? Directory.GetDirectories(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
        }

        string[] BundleFiles(string name)
        {
            return Directory.GetFiles(Path.Combine(AssetsRoot, "Bundles", name), "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        /// A pack's version is the newest write time (Unix seconds) in its folder, so an edited pack is downloaded again.
        long BundleVersion(string name)
        {
            string dir = Path.Combine(AssetsRoot, "Bundles", name);
            return new DateTimeOffset(BundleFiles(name).Select(File.GetLastWriteTimeUtc).Append(Directory.GetLastWriteTimeUtc(dir)).Max()).ToUnixTimeSeconds();
        }

        /// A pack is its folder as a zip, one entry per file, named by its path inside the folder with '/'.
        byte[] Pack(string name)
        {
            long version = BundleVersion(name);
            Tuple<long, byte[]> pack;
            if (packs.TryGetValue(name, out pack) && pack.Item1 == version)
                return pack.Item2;
            string dir = Path.Combine(AssetsRoot, "Bundles", name);
            MemoryStream stream = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                foreach (string file in BundleFiles(name))
                    zip.CreateEntryFromFile(file, Path.GetRelativePath(dir, file).Replace('\\', '/'));
            packs[name] = Tuple.Create(version, stream.ToArray());
            return packs[name].Item2;
        }
    }
}
