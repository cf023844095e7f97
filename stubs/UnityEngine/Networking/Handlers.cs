// Stand-in for UnityEngine.Networking (Unity engine): download and upload handlers of a UnityWebRequest.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private byte[] _data;

        public string text { get { return _data == null ? null : Encoding.UTF8.GetString(_data); } }

        internal void Receive(byte[] body, string url)
        {
            _data = body ?? new byte[0];
            OnReceived(_data, url);
        }

        protected virtual void OnReceived(byte[] body, string url) { }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D _texture;

        public Texture2D texture { get { return _texture; } }

        protected override void OnReceived(byte[] body, string url)
        {
            // The body is not decoded: the texture only gets the file name of the URL, whereas
            // Unity loads the image from the received bytes.
            _texture = new Texture2D { name = System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };
        }
    }

    // Bundle files have no readable form here: a downloaded bundle holds no assets.
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private AssetBundle _bundle;

        /// <summary>
        /// url and crc are ignored here; Unity checks the bundle against the CRC.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }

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
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
