/*
 * Runs one typed line at a time against the running engine. It drops any text after a '#', splits
 * the rest into words and switches on the first word: stepping frames, pressing, holding or
 * releasing keys, setting mouse and stick input, aiming or rolling the head, seeding Random, and
 * printing what is visible or an object's public fields. Every frame it advances goes through
 * Step, which writes a line to the output when the scene changes. Objects are found by name in
 * Engine.objects, preferring active ones. A missing word, a bad number or key, or an unknown
 * object name is written as an "error:" line instead of being thrown.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The typed commands of SCENES.md: input, gaze, time and read-outs; none calls the game.
public class Commands
{
	TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	public void Run(string line)
	{
		// Everything from the first '#' on is dropped, so a line holding only a comment becomes
		// empty and returns at the length check below.
		int hash = line.IndexOf('#');
		if (hash >= 0)
			line = line.Substring(0, hash);
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the empty
		// words left by runs of spaces or tabs.
		string[] w = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		try
		{
			switch (w[0])
			{
				case "wait":
					// Seconds become frames at 60 a second. "wait 0.5" runs 30 Steps, and "wait
					// 0.01" rounds 0.6 up to one. The loop stops early once the engine has quit.
					int frames = (int)System.Math.Round(Num(w[1]) * 60);
					for (int i = 0; i < frames && !Engine.hasQuit; i++)
						Step();
					return;
				case "key":
					// A press spans two frames, down for one Step and up for the next, so code
					// that checks for a key going down and for it coming up each sees it once.
					Input.SetKey(Key(w[1]), true);
					Step();
					Input.SetKey(Key(w[1]), false);
					Step();
					return;
				case "hold": Input.SetKey(Key(w[1]), true); return;
				case "release": Input.SetKey(Key(w[1]), false); return;
				case "mouse": Input.SetMousePosition(new Vector3(Num(w[1]), Num(w[2]), 0)); return;
				case "stick": Input.SetAxis("Horizontal", Num(w[1])); return;
				case "look":
					// The direction runs from the active gaze camera's world position to the
					// target's, and it is written as the head's local rotation.
					Transform target = Find(w[1]).transform;
					Transform cam = Caster(true).transform;
					Head().localRotation = Quaternion.LookRotation(target.position - cam.position);
					return;
				case "tilt":
					Transform head = Head();
					Vector3 e = head.localEulerAngles;
					// Only the roll (z) changes; pitch and yaw keep their current values.
					head.localEulerAngles = new Vector3(e.x, e.y, Num(w[1]));
					return;
				case "show": Show(); return;
				case "inspect": Inspect(Find(w[1])); return;
				case "seed": Random.InitState(int.Parse(w[1], CultureInfo.InvariantCulture)); return;
			}
			// Reached only when no case returned, that is, when the first word matched no command.
			output.WriteLine("error: unknown command: " + line.Trim());
		}
		catch (System.Exception ex) when (ex is System.FormatException || ex is System.ArgumentException || ex is System.IndexOutOfRangeException)
		{
			output.WriteLine("error: " + line.Trim() + ": " + ex.Message);
		}
	}

	// One frame; a scene switch is printed.
	void Step()
	{
		string before = Engine.sceneName;
		Engine.Step();
		if (Engine.sceneName != before)
			output.WriteLine("scene " + Engine.sceneName);
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static KeyCode Key(string s)
	{
		// The match ignores case, so "space" and "Space" name the same KeyCode.
		return (KeyCode)System.Enum.Parse(typeof(KeyCode), s, true);
	}

	// The object with that name, an active one if there is one.
	static GameObject Find(string name)
	{
		// The first match is kept unless a later one is active while the kept one is not, so an
		// inactive object is returned only when no active one shares its name.
		GameObject found = null;
		foreach (GameObject go in Engine.objects)
			if (go.name == name && (found == null || (!found.activeInHierarchy && go.activeInHierarchy)))
				found = go;
		if (found == null)
			throw new System.ArgumentException("no object " + name);
		return found;
	}

	/// <summary>
	/// With active false, the first object carrying a gazeCaster is returned whether or not it is
	/// active.
	/// </summary>
	static gazeCaster Caster(bool active)
	{
		foreach (GameObject go in Engine.objects)
		{
			gazeCaster c = go.GetComponent<gazeCaster>();
			if (c != null && (!active || go.activeInHierarchy))
				return c;
		}
		throw new System.ArgumentException("no gaze camera");
	}

	// "stored" in Main; in Menu the camera itself.
	static Transform Head()
	{
		foreach (GameObject go in Engine.objects)
			if (go.name == "stored")
				return go.transform;
		return Caster(false).transform;
	}

	void Show()
	{
		foreach (GameObject go in Engine.objects)
		{
			// Inactive objects are skipped along with all their components. A sprite with alpha 0
			// counts as hidden.
			if (!go.activeInHierarchy)
				continue;
			foreach (tk2dTextMesh t in go.GetComponents<tk2dTextMesh>())
				if (t.enabled)
					output.WriteLine("text " + go.name + ": " + t.text);
			foreach (tk2dSprite s in go.GetComponents<tk2dSprite>())
				if (s.enabled && s.color.a > 0)
					output.WriteLine("sprite " + go.name + ": " + s.spriteName);
			foreach (AudioSource a in go.GetComponents<AudioSource>())
				if (a.enabled && a.isPlaying)
					output.WriteLine("audio " + go.name + ": " + a.playingClip.name);
		}
	}

	void Inspect(GameObject go)
	{
		// Only public instance fields are listed; properties and non-public fields are not.
		foreach (Component c in go.GetComponents<Component>())
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				output.WriteLine(c.GetType().Name + "." + f.Name + " = " + Value(f.GetValue(c)));
	}

	static string Value(object v)
	{
		// The checks run in order. Unity objects print their name, a LayerMask prints its bit
		// value, formattable values such as floats print with the invariant culture, and
		// collections other than strings are listed recursively in brackets.
		if (v == null)
			return "null";
		if (v is Object)
			return ((Object)v).name;
		if (v is LayerMask)
			return ((LayerMask)v).value.ToString();
		if (v is System.IFormattable)
			return ((System.IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
		if (v is IEnumerable && !(v is string))
		{
			var parts = new System.Collections.Generic.List<string>();
			foreach (object o in (IEnumerable)v)
				parts.Add(Value(o));
			return "[" + string.Join(", ", parts) + "]";
		}
		return v.ToString();
	}
}
