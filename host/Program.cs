// The start: plays Unity's part for the game. It builds the levels from code (Levels), runs
// frames at a fixed step, and reads commands, one a line, from standard input or from the file
// named on the command line (Commands).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Commands commands = Levels.Start();
		string line;
		while (!commands.quit && (line = input.ReadLine()) != null)
		{
			try { commands.Run(line); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		Levels.Stop();
		// Unity ends the scripts' own threads with the player (ScTimeService's sleeps for hours).
		Environment.Exit(0);
		return 0;
	}
}
