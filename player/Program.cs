using System;
using System.IO;
using UnityEngine;

// The start: builds the scenes, loads Menu and runs the commands from a file or standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		bool gamepad = false;
		string path = null;
		foreach (string a in args)
		{
			if (a == "--gamepad")
				gamepad = true;
			else
				path = a;
		}
		Scenes.Register(gamepad);
		Engine.LoadScene("Menu");
		TextReader input = path == null ? Console.In : new StreamReader(path);
		Commands commands = new Commands(Console.Out);
		string line;
		while (!Engine.hasQuit && (line = input.ReadLine()) != null)
			commands.Run(line);
	}
}
