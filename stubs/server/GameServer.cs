// Stand-in for the game's server (server time, user IDs, coupons, timed events): a small HTTP server on
// 127.0.0.1 that the game reaches as its HTTP proxy (HTTP_PROXY); it answers by path, whatever the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	public class Reward { public int compIdx; public int compCnt; public string compDesc = ""; }

	/// <summary>A coupon of coupons.json: rewards, optional time window, use limit over all users,
	/// campaign group (one coupon a group per user), allowed users, or a fixed error code.</summary>
	public class Coupon { public Reward[] compList = new Reward[0]; public DateTime? start, end; public int limit; public string group, error; public string[] users; }

	/// <summary>A timed event of events.json, given once per user while start &lt;= now &lt; end.</summary>
	public class TimedEvent { public int eventIdx; public string desc = ""; public DateTime start, end; public Reward[] compList = new Reward[0]; }

	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly Dictionary<string, string> errorText = new Dictionary<string, string> {
		["NEU"] = "unknown user", ["IC"] = "invalid code", ["N"] = "coupon not available", ["NCT"] = "coupon not started",
		["CEA"] = "coupon expired", ["NCTU"] = "coupon not for this user", ["CUBU"] = "coupon already used by this user",
		["AC"] = "a coupon of this campaign was already used", ["CUA"] = "coupon used up",
	};

	readonly TcpListener listener;
	readonly Dictionary<string, Coupon> coupons;
	readonly List<TimedEvent> events;
	// "uid CODE" coupon used, "uid #group" campaign used, "uid !idx" event given.
	readonly HashSet<string> used = new HashSet<string>();
	readonly Dictionary<string, int> useCount = new Dictionary<string, int>();

	/// <summary>The server's clock; null = the machine's.</summary>
	public DateTime? FixedNow;
	public DateTime Now { get { return FixedNow ?? DateTime.Now; } }
	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	/// <summary>port 0 takes a free port (see Port after Start).</summary>
	public GameServer(int port, string dataDir)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		coupons = new Dictionary<string, Coupon>(Load<Dictionary<string, Coupon>>(dataDir, "coupons.json"), StringComparer.OrdinalIgnoreCase);
		events = Load<List<TimedEvent>>(dataDir, "events.json");
	}

	static T Load<T>(string dir, string file) { return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dir, file)), json); }

	public void Start()
	{
		listener.Start();
		new Thread(() => {
			try {
				while (true) {
					TcpClient client = listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(_ => Serve(client));
				}
			} catch (SocketException) { } catch (ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Stop(); }

	void Serve(TcpClient client)
	{
		using (client) {
			try {
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				string body = request.Length > 1 ? Answer(request[1]) : null;
				byte[] data = Encoding.UTF8.GetBytes(body ?? "{\"result\":\"NOT_FOUND\"}");
				stream.Write(Encoding.ASCII.GetBytes((body != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
					+ "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(data);
			} catch (IOException) { }
		}
	}

	/// <summary>The JSON answer to a request target (absolute URI or path), or null for an unknown path.</summary>
	public string Answer(string target)
	{
		Uri uri = new Uri(new Uri("http://localhost"), target);
		Dictionary<string, string> q = new Dictionary<string, string>();
		foreach (string part in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			string[] kv = part.Split('=', 2);
			q[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
		}
		string uid = q.GetValueOrDefault("uid", "");
		lock (used) {
			DateTime now = Now;
			switch (uri.AbsolutePath) {
			case "/GetServerTimer":
				return Json(new { Item = new[] { new { servertime = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) } } });
			case "/GetUserID":
				return Json(new { userid = Guid.NewGuid().ToString("N") });
			case "/CouponCheck":
				Coupon c;
				string result = CheckCoupon(uid, q.GetValueOrDefault("code", "").ToUpperInvariant(), now, out c);
				return result == "OK" ? Json(new { result, desc = "", c.compList }) : Json(new { result, desc = errorText.GetValueOrDefault(result, result) });
			case "/GetTimeEvent":
				return Json(events.Where(e => uid != "" && e.start <= now && now < e.end && used.Add(uid + " !" + e.eventIdx))
					.Select(e => new { e.eventIdx, result = "OK", e.desc, e.compList }).ToList());
			}
		}
		return null;
	}

	string CheckCoupon(string uid, string code, DateTime now, out Coupon c)
	{
		c = null;
		if (uid == "") return "NEU";
		if (!coupons.TryGetValue(code, out c)) return "IC";
		if (c.error != null) return c.error;
		if (now < c.start) return "NCT";
		if (now >= c.end) return "CEA";
		if (c.users != null && !c.users.Contains(uid)) return "NCTU";
		if (used.Contains(uid + " " + code)) return "CUBU";
		if (c.group != null && used.Contains(uid + " #" + c.group)) return "AC";
		int count = useCount.GetValueOrDefault(code);
		if (c.limit > 0 && count >= c.limit) return "CUA";
		useCount[code] = count + 1;
		used.Add(uid + " " + code);
		if (c.group != null) used.Add(uid + " #" + c.group);
		return "OK";
	}

	static string Json(object value) { return JsonSerializer.Serialize(value, json); }
}
