using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Game;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: a new install gets a fresh data folder; a restart keeps it and
/// begins again with a new engine, container and prefs key, as a new process would.
/// </summary>
static class TestGame
{
	static readonly List<string> log = new List<string>();

	/// <summary>The lines logged since the last start; the game's background threads log too.</summary>
	public static List<string> Log { get { lock (log) return new List<string>(log); } }

	static TestGame()
	{
		Engine.Echo = false;
		Engine.Logged += line => { lock (log) log.Add(line); };
	}

	/// <summary>A new install; with a seed, its Random runs the same way each time.</summary>
	public static void NewInstall(string seed = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", seed);
		Restart();
		Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", null);
	}

	public static void Restart()
	{
		Engine.Reset();
		lock (log) log.Clear();
		typeof(UnityInjector).GetField("kernel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(Game.UnityUserPrefs).GetField("s_rijAlg", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		UnityInjector.levelScope = new object();
		Scenes.RegisterAll();
	}

	/// <summary>Loads a scene as the host's start command does and runs a frame.</summary>
	public static void Start(string scene)
	{
		Engine.LoadScene(scene);
		Engine.RunFrames(1);
	}

	/// <summary>What an EZ GUI button does when touched, as the host's tap: SendMessage to the object, then a frame.</summary>
	public static void Tap(string name, string method = "OnTap", object arg = null)
	{
		GameObject.Find(name).SendMessage(method, arg);
		Engine.Step();
	}

	/// <summary>Presses a mouse button for one frame.</summary>
	public static void Press(int button)
	{
		Input.SetMouseButton(button, true);
		Engine.Step();
		Input.SetMouseButton(button, false);
		Engine.Step();
	}

	/// <summary>Presses mouse button 0 for one frame at the object's screen point.</summary>
	public static void Click(string name)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		Press(0);
	}

	public static bool Shown(string panel) => GameObject.Find(panel)?.GetComponent<UIPanel>().broughtIn == true;

	public static string Text(string name) => GameObject.Find(name).GetComponent<SpriteText>().Text;

	public static string Anim(string name) => GameObject.Find(name).GetComponent<PackedSprite>().GetCurAnim().name;

	public static Zombie[] Zombies() => UnityEngine.Object.FindObjectsOfType(typeof(UnityGameObjectBridge)).Cast<UnityGameObjectBridge>()
		.Select(b => b.wrapping.getComponent<Zombie>()).Where(z => z != null && z.alive()).ToArray();

	/// <summary>Starts the referrals server on a free port, serving configs from dir, and points the game at it.</summary>
	public static HttpListener Serve(string dir)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("REFERRALS_SERVICE_URL", "http://127.0.0.1:" + port);
		return ReferralsServer.Start(port, dir);
	}
}
