using System.IO;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh start for each test: its own PlayerPrefs file (pre-filled with key=value lines), the
// scene loaded by the player's builders, and the player's commands. No script error may occur.
public class Harness : System.IDisposable
{
	public readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly Commands commands;

	public Harness(string scene = "Menu", bool gamepad = false, params string[] prefLines)
	{
		File.WriteAllLines(prefs, prefLines);
		System.Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		Engine.Reset();
		// Repeatable unless the test seeds otherwise.
		Random.InitState(1);
		Scenes.Register(gamepad);
		Engine.LoadScene(scene);
		commands = new Commands(output);
	}

	// Runs the lines; returns what they printed.
	public string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
			commands.Run(line);
		return output.ToString();
	}

	// Looks at the sign (nothing gaze-able) first, so that each look is a new gaze; returns show.
	public string Gaze(string target, string seconds = "2.5")
	{
		return Run("look textBikeSelect", "wait 0.2", "look " + target, "wait " + seconds, "show");
	}

	public GameObject Find(string name)
	{
		foreach (GameObject go in Engine.objects)
			if (go.name == name)
				return go;
		return null;
	}

	// The value saved in the PlayerPrefs file, or null.
	public string Pref(string key)
	{
		foreach (string line in File.ReadAllLines(prefs))
			if (line.StartsWith(key + "="))
				return line.Substring(key.Length + 1);
		return null;
	}

	public void Dispose()
	{
		File.Delete(prefs);
		Assert.Empty(Engine.errors);
	}
}
