using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: registers the scenes and prefabs, loads the scene named on the command
/// line (normally boot) and runs the commands read from standard input, one a line.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		Scenes.RegisterAll();
		Engine.LoadScene(args.Length > 0 ? args[0] : "boot");
		Engine.RunFrames(1);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try { Run(words); }
			catch (Exception e) { Console.WriteLine("host: " + e.Message); }
		}
		return 0;
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": Engine.RunFrames(int.Parse(w[1])); break;
			case "seconds": Engine.RunSeconds(float.Parse(w[1])); break;
			case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w[2] == "down"); Engine.Step(); break;
			case "axis": Input.SetAxis(w[1], float.Parse(w[2])); break;
			case "mouse": Input.SetMouseButton(int.Parse(w[1]), w[2] == "down"); Engine.Step(); break;
			case "move": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); Engine.Step(); break;
			case "click": Click(Named(w[1])); break;
			case "tap": Named(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null); Engine.Step(); break;
			case "screen": Screen(); break;
			default: Console.WriteLine("host: unknown command " + w[0]); break;
		}
	}

	static GameObject Named(string name)
	{
		// NAME[N]: the N-th active object of that name (rows of a list share their template's name).
		var m = System.Text.RegularExpressions.Regex.Match(name, @"^(.+)\[(\d+)\]$");
		return (m.Success ? UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == m.Groups[1].Value).ElementAtOrDefault(int.Parse(m.Groups[2].Value) - 1)
			: GameObject.Find(name)) ?? throw new ArgumentException("no object named " + name);
	}

	/// <summary>
	/// Presses mouse button 0 for one frame at the object's screen point; of objects with that name,
	/// at one a click can hit (an enabled collider) if there is one.
	/// </summary>
	static void Click(GameObject target)
	{
		target = UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
			.Where(c => c.enabled && c.name == target.name).Select(c => c.gameObject).FirstOrDefault() ?? target;
		Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	static void Screen()
	{
		Console.WriteLine("screen: level " + Application.loadedLevelName);
		foreach (UIPanel p in UnityEngine.Object.FindObjectsOfType(typeof(UIPanel)))
			if (p.broughtIn) Console.WriteLine("  panel " + p.name);
		foreach (SpriteText t in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
			if (!t.IsHidden() && t.Text.Length > 0) Console.WriteLine("  text " + t.name + ": " + t.Text);
		foreach (PackedSprite s in UnityEngine.Object.FindObjectsOfType(typeof(PackedSprite)))
			if (!s.IsHidden() && s.GetCurAnim() != null) Console.WriteLine("  sprite " + s.name + ": " + s.GetCurAnim().name);
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
			if (r.enabled && r.material.mainTexture != null) Console.WriteLine("  texture " + r.name + ": " + r.material.mainTexture.name);
	}
}
