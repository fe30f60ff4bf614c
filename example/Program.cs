// The example's entry point: boots the game like the Unity player and runs the commands read from standard
// input, one a line (show, tap, click, wait, quit).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host();
		host.Boot(null);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected && line.Trim().Length > 0)
				Console.WriteLine("> " + line.Trim());
			if (!host.Run(line))
				break;
		}
	}
}
