// The host's console: reads one command a line and prints what the game shows.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		var host = new GameHost();
		foreach (var line in host.Start())
			Console.WriteLine(line);
		string command;
		while (!host.stopped && (command = Console.ReadLine()) != null)
		{
			foreach (var line in host.Run(command))
				Console.WriteLine(line);
		}
		return 0;
	}
}
