// Starts the game on the example host: dotnet run --project example -- [scene] [--save DIR] [steps]
// Steps come one a line from the other arguments or else standard input; after each one the host
// prints what the scripts show. Debug output goes to standard error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "gamestart", save = "save";
			List<string> steps = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
				else if (i == 0 && !args[i].Contains(" ")) scene = args[i];
				else steps.Add(args[i]);
			}
			Host.Start(scene, save);
			Console.Write(Host.Describe());
			IEnumerable<string> input = steps.Count > 0 ? steps : ReadLines();
			foreach (string step in input)
			{
				if (Application.isQuitting) break;
				Console.WriteLine("> " + step);
				try { Host.Do(step); }
				catch (ArgumentException e) { Console.WriteLine(e.Message); }
				Console.Write(Host.Describe());
			}
			if (Application.isQuitting) Console.WriteLine("quit");
			return 0;
		}

		static IEnumerable<string> ReadLines()
		{
			string line;
			while ((line = Console.ReadLine()) != null) yield return line;
		}
	}
}
