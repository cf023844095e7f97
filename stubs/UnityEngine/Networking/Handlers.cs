// Stand-in for UnityEngine.Networking (Unity engine): download and upload handlers of a UnityWebRequest.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private byte[] _data;

        public bool isDone { get; private set; }
        public byte[] data { get { return _data; } }
        public string text { get { return _data == null ? null : Encoding.UTF8.GetString(_data); } }

        internal void Receive(byte[] body, string url)
        {
            _data = body ?? new byte[0];
            OnReceived(_data, url);
            isDone = true;
        }

        protected virtual void OnReceived(byte[] body, string url) { }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private readonly bool _readable;
        private Texture2D _texture;

        public DownloadHandlerTexture() : this(true) { }
        public DownloadHandlerTexture(bool readable) { _readable = readable; }

        public Texture2D texture { get { return _texture; } }

        public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }

        protected override void OnReceived(byte[] body, string url)
        {
            _texture = new Texture2D { name = System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), Data = body };
        }
    }

    // Bundle files have no readable form here: a downloaded bundle holds no assets.
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private AssetBundle _bundle;

        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { }

        public AssetBundle assetBundle { get { return _bundle; } }

        public static AssetBundle GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle; }

        protected override void OnReceived(byte[] body, string url)
        {
            _bundle = new AssetBundle { name = System.IO.Path.GetFileName(new Uri(url).AbsolutePath) };
        }
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
