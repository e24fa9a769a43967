// Stand-in for the Unity engine: WWW (file:// read from disk, http:// by HttpClient, done in the constructor),
// WWWForm, and AssetBundle placeholders (bundles hold art only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
    }

    /// <summary>A request that completes in its constructor: isDone, text, bytes and error are set at once.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        AssetBundle bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring("file://".Length));
                else if (url.StartsWith("http://") || url.StartsWith("https://")) Request(postData, headers);
                else if (File.Exists(url)) bytes = File.ReadAllBytes(url);
                else error = "unsupported URL";
            }
            catch (Exception e) { error = e is AggregateException a ? a.InnerException.Message : e.Message; }
            if (error != null) Debug.Log("[WWW] " + url + ": " + error);
        }

        void Request(byte[] postData, Hashtable headers)
        {
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (DictionaryEntry h in headers)
                        if (!request.Content.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value)) request.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
            }
            HttpResponseMessage response = client.SendAsync(request).Result;
            bytes = response.Content.ReadAsByteArrayAsync().Result;
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }

        public AssetBundle assetBundle
        {
            get { return error != null ? null : bundle ?? (bundle = new AssetBundle { name = Path.GetFileName(url) }); }
        }

        /// <summary>An asset bundle from the cache or the URL; the stand-in has no cache, so it reads the URL.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public void Dispose() { }
    }

    /// <summary>A bundle placeholder: bundles are art, so Load gives blank art named as asked.</summary>
    public class AssetBundle : Object
    {
        public Object Load(string name) { return Load(name, typeof(GameObject)); }
        public Object Load(string name, Type type)
        {
            if (type == typeof(GameObject)) return new GameObject(name, false);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, false).AddComponentNoLifecycle(type);
            if (type == typeof(TextAsset)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
        /// <summary>
        /// Unload is empty here, so nothing is freed or destroyed. Unity's AssetBundle.Unload frees
        /// the bundle and, when passed true, also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
