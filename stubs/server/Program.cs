// Stand-in for the game's server: starts GameServer. Usage: GameServer [port] [--now "yyyy-MM-dd HH:mm:ss"] [--data dir];
// env PORT and SERVER_NOW do the same (port default 8787, data default the data folder beside the program).
using System;
using System.Globalization;
using System.IO;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		string port = Environment.GetEnvironmentVariable("PORT"), now = Environment.GetEnvironmentVariable("SERVER_NOW");
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--now") now = args[++i];
			else if (args[i] == "--data") data = args[++i];
			else port = args[i];
		}
		GameServer server = new GameServer(string.IsNullOrEmpty(port) ? 8787 : int.Parse(port), data);
		if (!string.IsNullOrEmpty(now)) server.FixedNow = DateTime.Parse(now, CultureInfo.InvariantCulture);
		server.Start();
		Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}
}
