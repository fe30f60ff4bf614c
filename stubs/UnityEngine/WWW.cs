// Stands in for UnityEngine.WWW: a synchronous real HTTP GET (10 s timeout, proxy from env HTTP_PROXY),
// done when constructed; file:// URLs read the file; LoadFromCacheOrDownload copies a bundle folder into the cache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public partial class WWW
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public AssetBundle assetBundle { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				// The request is refused whenever internetReachability reports NotReachable,
				// whereas Unity's WWW attempts it regardless.
				if (url.StartsWith("file://"))
					bytes = File.ReadAllBytes(url.Substring(7));
				else if (Application.internetReachability == NetworkReachability.NotReachable)
					error = "Cannot connect to destination host";
				else
				{
					var r = Client().GetAsync(url).GetAwaiter().GetResult();
					bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode)
						error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception x)
			{
				error = x is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : x.GetBaseException().Message;
			}
		}

		static HttpClient Client()
		{
			var proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy") ?? "";
			if (!clients.TryGetValue(proxy, out var c))
			{
				var h = new HttpClientHandler { UseProxy = proxy != "" };
				if (proxy != "")
					h.Proxy = new WebProxy(proxy);
				clients[proxy] = c = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(10) };
			}
			return c;
		}

		WWW(string url, AssetBundle bundle, string error)
		{
			this.url = url;
			assetBundle = bundle;
			this.error = error;
		}

		/// <summary>Bundles are folders: file://folder is copied into Caching's folder once per version.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var src = url.StartsWith("file://") ? url.Substring(7) : null;
			var dst = Caching.Folder(url, version);
			if (!Directory.Exists(dst))
			{
				if (src == null || !Directory.Exists(src))
					return new WWW(url, null, "Cannot load bundle: " + url);
				Directory.CreateDirectory(dst);
				foreach (var f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
				{
					var to = Path.Combine(dst, Path.GetRelativePath(src, f));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					File.Copy(f, to, true);
				}
			}
			return new WWW(url, AssetBundle.LoadFromFile(dst), null);
		}
	}
}
