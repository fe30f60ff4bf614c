// Test helper: boots the game the way example/ does (Host), with fresh prefs and the server stand-in running
// in this process, and runs the example's commands, returning what they print.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class Harness
{
	static GameServer server;

	public static Host Host { get; private set; }

	/// <summary>
	/// The prefs file of the current boot.
	/// </summary>
	public static string PrefsFile { get; private set; }

	/// <summary>
	/// What the last Boot printed (logs of the game's start).
	/// </summary>
	public static string Log { get; private set; }

	/// <summary>
	/// The server stand-in, started once for the whole test run on a free port; HTTP_PROXY points the
	/// game's URLs at it before the first WWW. Set FixedNow to move its clock.
	/// </summary>
	public static GameServer Server {
		get {
			if (server == null) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				// The server's data files come with the project reference, in data/ or beside the tests.
				string data = Path.Combine(AppContext.BaseDirectory, "data");
				if (!Directory.Exists(data))
					data = AppContext.BaseDirectory;
				server = new GameServer(port, data);
				server.Start();
				Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
			}
			return server;
		}
	}

	/// <summary>
	/// A fresh start: the engine reset, new prefs (unless keepPrefs, for a restart), the server running,
	/// configure applied to the host's settings, the boot and a few frames.
	/// </summary>
	public static Host Boot(Action<Host> configure = null, bool keepPrefs = false)
	{
		var started = Server;
		// The last boot's scene and persistent root go with their messages first, so the handlers they put on
		// the plug-ins' static events (baseManager's gold for a purchase or a video) go with them.
		if (Host != null && Host.Scene() != null)
			UnityEngine.Object.DestroyImmediate(Host.Scene());
		if (Host != null && Host.Root != null)
			UnityEngine.Object.DestroyImmediate(Host.Root);
		Player.Reset();
		// A fresh process: the game's static handlers (story end, buy events...), the share popup's queue and
		// the story's next scene start empty, as they would after a restart.
		Player.ClearStaticEvents(typeof(DialogueManager).Assembly);
		var statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		typeof(lookchangesharepopup).GetField("setPopupQueue", statics).SetValue(null, null);
		DialogueManager.nextScene = SceneList.none;
		if (!keepPrefs || PrefsFile == null) {
			PrefsFile = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"), "playerprefs.json");
			Directory.CreateDirectory(Path.GetDirectoryName(PrefsFile));
		}
		Host = new Host();
		Host.Bundles = false;
		Host.DebugPanel = false;
		if (configure != null)
			configure(Host);
		Log = Capture(() => {
			Host.Boot(PrefsFile);
			for (int i = 0; i < 3; i++)
				Player.Frame();
		});
		return Host;
	}

	/// <summary>
	/// Runs example commands (show, tap, click, wait) in turn, each with its frame; gives what was printed.
	/// </summary>
	public static string Run(params string[] commands)
	{
		return string.Concat(commands.Select(c => Capture(() => Host.Run(c))));
	}

	/// <summary>
	/// From the permission screen through the intro to main, with the daily reward popup closed.
	/// </summary>
	public static string ToMain()
	{
		return Run("tap TouchScreen", "tap companyLogoEnd", "wait 5", "tap EndLayer");
	}

	public static string Show()
	{
		return Host.Show();
	}

	public static string Capture(Action action)
	{
		var old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try {
			action();
		} finally {
			Console.SetOut(old);
		}
		return sw.ToString();
	}
}
