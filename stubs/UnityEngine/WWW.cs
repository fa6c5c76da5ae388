// Stand-in for UnityEngine.WWW, WWWForm, AssetBundle and Caching (engine not available): real HTTP through HttpClient, done when created;
// an asset bundle is a zip of the files of Assets/Bundles/<name>/ (same layout as Resources, see Resources.cs), cached in a plain folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly MultipartFormDataContent multipart = new MultipartFormDataContent();
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal bool binary;

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); multipart.Add(new StringContent(value ?? ""), fieldName); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binary = true;
            var part = new ByteArrayContent(contents ?? new byte[0]);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
            multipart.Add(part, fieldName, fileName ?? "file.dat");
        }
        internal HttpContent Content() { return binary ? (HttpContent)multipart : new FormUrlEncodedContent(fields); }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        AssetBundle bundle;

        public string url { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public string text { get { return TextAsset.Decode(bytes); } }
        /// <summary>
        /// Reads true at once, as progress and uploadProgress read 1, because the constructor
        /// finishes the whole request synchronously and blocks the caller, whereas Unity's WWW
        /// downloads in the background and is not done until the transfer completes.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public float uploadProgress { get { return 1f; } }
        /// <summary>
        /// The downloaded bytes are not used here, unlike Unity, which decodes them as a PNG or JPG
        /// image.
        /// </summary>
        public Texture2D texture { get { return (Texture2D)AssetSource.Blank(typeof(Texture2D), url); } }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = error == null ? AssetBundle.Open(bytes, url) : null); } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Fetch(form == null ? null : form.Content());
        }
        public WWW(string url, byte[] postData) { this.url = url; Fetch(new ByteArrayContent(postData ?? new byte[0])); }
        WWW() { }

        void Fetch(HttpContent post)
        {
            try
            {
                if (url.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
                var request = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = post };
                using (HttpResponseMessage response = client.Send(request))
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        // Opens the bundle from the cache if that version is there, else downloads it and keeps it.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string file = Caching.FileFor(url, version);
            if (File.Exists(file)) return new WWW { url = url, bytes = File.ReadAllBytes(file) };
            var www = new WWW(url);
            if (www.error == null && www.assetBundle != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, www.bytes);
            }
            return www;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose stops a download still in progress and
        /// frees its data.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class AssetBundle : Object
    {
        sealed class ZipSource : AssetSource
        {
            internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            internal override byte[] Read(string relativePath)
            {
                if (files.TryGetValue(relativePath, out byte[] data)) return data;
                string key = files.Keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), relativePath, StringComparison.OrdinalIgnoreCase));
                return key == null ? null : files[key];
            }
            internal override IEnumerable<string> Names() { return files.Keys; }
        }

        ZipSource source;

        internal static AssetBundle Open(byte[] data, string url)
        {
            try
            {
                var src = new ZipSource();
                using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (var ms = new MemoryStream()) { e.Open().CopyTo(ms); src.files[e.FullName] = ms.ToArray(); }
                    }
                return new AssetBundle { source = src, name = Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url) };
            }
            catch (InvalidDataException) { return null; }
        }

        public Object mainAsset { get { return LoadAll().FirstOrDefault(); } }
        public bool Contains(string name) { return Load(name) != null; }
        public Object Load(string name) { return source.Load(name, null, false); }
        public Object Load(string name, Type type) { return source.Load(name, type, false); }
        public Object[] LoadAll() { return source.LoadAll(null); }
        public Object[] LoadAll(Type type) { return source.LoadAll(type); }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in source.loaded.Values) o.destroyed = true;
            destroyed = true;
        }
    }

    public static class Caching
    {
        internal static string Folder { get { return Path.Combine(Application.temporaryCachePath, "bundles"); } }
        internal static string FileFor(string url, int version)
        {
            string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            return Path.Combine(Folder, hash + "." + version);
        }

        public static bool ready { get { return true; } }
        /// <summary>
        /// Nothing in this file reads this flag, so LoadFromCacheOrDownload still stores bundles
        /// when it is false, unlike Unity, where turning caching off stops them being kept.
        /// </summary>
        public static bool enabled { get; set; } = true;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static long spaceOccupied { get { return Directory.Exists(Folder) ? new DirectoryInfo(Folder).GetFiles().Sum(f => f.Length) : 0; } }
        public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }
        public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }
        public static bool CleanCache()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            return true;
        }
    }
}
