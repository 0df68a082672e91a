// Starts the game at scene loader and reads console commands, one a line (see Game.Execute).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		int width = args.Length > 1 ? int.Parse(args[0]) : 960, height = args.Length > 1 ? int.Parse(args[1]) : 640;
		Game game = new Game(width, height);
		string line;
		while (!game.Quit && (line = Console.ReadLine()) != null)
		{
			string output = game.Execute(line);
			if (output.Length > 0) Console.Write(output);
		}
	}
}
