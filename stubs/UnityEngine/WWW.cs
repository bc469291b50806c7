// Stand-in for UnityEngine.WWW (Unity itself cannot run here). The request completes in the
// constructor: file:// reads the file, or for a folder opens it as an asset bundle (see
// AssetBundle.cs); http:// and https:// do a real GET. A coroutine yielding it goes on next frame.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient _http;

		private byte[] _bytes = new byte[0];
		private AssetBundle _assetBundle;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = url.Substring("file://".Length);
					if (Directory.Exists(path))
						_assetBundle = new AssetBundle(path);
					else if (File.Exists(path))
						_bytes = File.ReadAllBytes(path);
				}
				else if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					if (_http == null)
						_http = new HttpClient();
					_bytes = _http.GetByteArrayAsync(url).GetAwaiter().GetResult();
				}
			}
			catch (Exception)
			{
				// A failed request leaves no bytes, as a missing file or another scheme does.
			}
		}

		public byte[] bytes { get { return _bytes; } }
		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public AssetBundle assetBundle { get { return _assetBundle; } }
	}
}
