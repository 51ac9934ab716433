// Stand-in for the Unity player itself: the player loop, scenes, prefabs, Instantiate/Destroy, Time, Application, Debug, Resources, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>The host-facing side of the engine: scenes, prefabs and the frame loop.</summary>
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int buildingPrefab, deferAwake, frame;
		internal static double time, fixedTime, realTime, levelStart;
		internal static float timeScale = 1f;
		static int pendingLoad = -1, loadFrame;
		internal static int loadedLevel = -1;

		const float FrameStep = 1f / 30f;
		public static bool Echo { get; set; } = true;
		public static event Action<string> Logged;

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
		/// <summary>A placeholder for art the game loads by path (a blank texture, say), so the choice can be seen.</summary>
		public static void RegisterAsset(string path, Object asset) => assets[path] = asset;
		public static void LoadScene(string name) => DoLoad(LevelIndex(name));
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void RunSeconds(float t) { for (double end = realTime + t - 1e-6; realTime < end;) Step(); }

		public static void Reset()
		{
			foreach (var g in scene.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			scene.Clear(); scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); assets.Clear();
			coroutines.Clear(); invokes.Clear(); destroys.Clear();
			buildingPrefab = deferAwake = frame = 0; time = fixedTime = realTime = levelStart = 0;
			timeScale = 1f; pendingLoad = -1; loadedLevel = -1; Time.deltaTime = 0;
			Input.Reset(); Physics.Reset(); Random.Reset(); PlayerPrefs.Reload(); AudioListener.volume = 1; AudioListener.pause = false;
		}

		/// <summary>
		/// Each step advances game time by a fixed 1/30 s scaled by timeScale and runs FixedUpdate
		/// at most once, whereas Unity measures real frame time and runs FixedUpdate zero or more
		/// times a frame at its own fixed interval.
		/// </summary>
		public static void Step()
		{
			frame++;
			float dt = FrameStep * timeScale;
			Time.deltaTime = dt;
			time += dt; realTime += FrameStep;
			Input.BeginFrame();
			if (dt > 0)
			{
				fixedTime = time;
				RunPhase("FixedUpdate");
				Physics.Simulate(dt);
			}
			RunPhase("Update");
			foreach (var c in Live<ITicking>()) c.Tick(dt);
			RunInvokes();
			RunCoroutines();
			RunPhase("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		// ---- registry ----
		internal static IEnumerable<GameObject> SceneObjects() => scene.ToArray();
		internal static void Register(GameObject g) { if (!g.isAsset) scene.Add(g); }
		internal static void Register(GameObject g, bool asset)
		{
			g.isAsset = asset;
			if (asset) scene.Remove(g); else if (!scene.Contains(g)) scene.Add(g);
			foreach (Transform c in g.transform) Register(c.gameObject, asset);
		}
		internal static IEnumerable<T> Live<T>() where T : class =>
			scene.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<T>().Where(c => !(c as Object).destroyed).ToArray();
		internal static IEnumerable<Object> Find(Type type)
		{
			if (type == typeof(GameObject)) return scene.Where(g => g.activeInHierarchy).ToArray();
			return Live<Component>().Where(c => type.IsInstanceOfType(c));
		}

		// ---- messages ----
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Method(mb.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}
		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}
		static void RunPhase(string phase)
		{
			foreach (var mb in Live<MonoBehaviour>())
			{
				if (!mb.enabled || mb.destroyed || !mb.go.activeInHierarchy) continue;
				Awake(mb);
				if (!mb.started) { mb.started = true; Call(mb, "Start"); }
				if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, phase);
			}
		}
		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && deferAwake == 0 && !c.go.isAsset && c.go.activeInHierarchy) Awake(mb);
		}
		internal static void AwakeTree(GameObject g)
		{
			if (deferAwake > 0 || g.isAsset) return;
			foreach (var mb in g.InTree(false).OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy) Awake(mb);
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine, frame = frame };
			Resume(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}
		static void Resume(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Debug.LogException(e); return; }
			// Only WaitForSeconds delays a coroutine here; any other yielded value,
			// WaitForEndOfFrame or a nested coroutine included, resumes it on the next frame,
			// whereas Unity waits for it.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
		}
		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || c.owner.go.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.frame == frame) continue;
				if (time + 1e-5 < c.resumeAt) continue;
				Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
		internal static void Invoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, time + delay));
		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => time + 1e-5 >= i.due).ToArray())
			{
				invokes.Remove(i);
				if (!i.mb.destroyed && !Call(i.mb, i.method)) Debug.LogError("Invoke: " + i.mb.GetType().Name + " has no method " + i.method);
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("Instantiate: nothing to copy");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) throw new ArgumentException("Instantiate: cannot copy a " + original.GetType().Name);
			bool asset = buildingPrefab > 0;
			deferAwake++;
			GameObject copy;
			try
			{
				copy = CloneTree(srcGo, map, asset);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
				copy.name = srcGo.name + "(Clone)";
				if (pos.HasValue) copy.transform.position = pos.Value;
				if (rot.HasValue) copy.transform.rotation = rot.Value;
			}
			finally { deferAwake--; }
			AwakeTree(copy);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, bool asset)
		{
			var g = new GameObject(src.name, asset) { layer = src.layer, tag = src.tag, activeSelfFlag = src.activeSelfFlag };
			Register(g);
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			map[st] = t;
			t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
			foreach (var c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (var ch in st.children)
			{
				var cg = CloneTree(ch.gameObject, map, asset);
				cg.transform.parentTr = t;
				t.children.Add(cg.transform);
			}
			return g;
		}
		static readonly object Keep = new object();
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
		/// <summary>
		/// Copies every instance field, private ones included, whereas Unity's Instantiate copies
		/// only serialized fields; a value it cannot copy, such as a dictionary, leaves the clone's
		/// own initial value.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType()))
			{
				if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour)) continue;
				var v = CopyValue(f.GetValue(src), map);
				if (v != Keep) f.SetValue(dst, v);
			}
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			var t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map); if (e == Keep) { map.Remove(v); return Keep; } na.SetValue(e, i); }
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in (IList)v) { var c = CopyValue(e, map); if (c == Keep) { map.Remove(v); return Keep; } nl.Add(c); }
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true)
			{
				var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return Keep;
		}

		// ---- Destroy ----
		internal static void QueueDestroy(Object o, float t) => destroys.Add((o, time + t));
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			// A Transform passed on its own is left untouched with no message, whereas Unity logs
			// an error that a Transform cannot be destroyed.
			if (o is GameObject g)
			{
				var all = g.InTree(true).ToArray();
				foreach (var mb in all.OfType<MonoBehaviour>()) if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
				foreach (var c in all) c.destroyed = true;
				MarkTree(g);
				g.transform.parentTr?.children.Remove(g.transform);
				g.transform.parentTr = null;
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else if (!(o is Transform)) o.destroyed = true;
		}
		static void MarkTree(GameObject g)
		{
			g.destroyed = true;
			scene.Remove(g);
			foreach (var c in g.transform.children) MarkTree(c.gameObject);
		}
		static void EndOfFrame()
		{
			foreach (var d in destroys.Where(d => time + 1e-5 >= d.due).ToArray())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingLoad >= 0 && frame >= loadFrame) { int l = pendingLoad; pendingLoad = -1; DoLoad(l); }
		}

		// ---- scenes ----
		internal static int LevelIndex(string name)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0) Debug.LogError("No scene named " + name);
			return i;
		}
		internal static string LevelName => loadedLevel >= 0 && loadedLevel < scenes.Count ? scenes[loadedLevel].name : "";
		internal static void QueueLoad(int index, int frames = 0)
		{
			if (index < 0 || index >= scenes.Count) Debug.LogError("No scene at index " + index);
			else { pendingLoad = index; loadFrame = frame + frames; }
		}
		static void DoLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) return;
			foreach (var g in scene.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			destroys.RemoveAll(d => d.obj.destroyed);
			loadedLevel = index;
			levelStart = time;
			deferAwake++;
			try { scenes[index].build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { deferAwake--; }
			foreach (var g in scene.Where(g => g.transform.parent == null).ToArray()) AwakeTree(g);
			foreach (var mb in Live<MonoBehaviour>()) Call(mb, "OnLevelWasLoaded", index);
		}

		// ---- prefabs ----
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var p)) return p;
			if (!prefabBuilders.TryGetValue(path, out var build)) return null;
			buildingPrefab++;
			try { p = build(); }
			finally { buildingPrefab--; }
			return prefabs[path] = p;
		}

		internal static void Log(string line)
		{
			if (Echo) Console.WriteLine(line);
			Logged?.Invoke(line);
		}
	}

	/// <summary>Built-in components that advance each frame (agents, animations).</summary>
	internal interface ITicking { void Tick(float dt); }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time => (float)Engine.time;
		public static float fixedTime => (float)Engine.fixedTime;
		public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelStart);
		/// <summary>
		/// Counts 1/30 s per stepped frame whatever the timeScale, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.realTime;
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0, value); } }
	}

	public enum RuntimePlatform { OSXEditor, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	/// <summary>What LoadLevelAsync returns; the game does not wait on it. The load ends a frame after the one that asked for it.</summary>
	public class AsyncOperation { }

	public static class Application
	{
		/// <summary>
		/// Always reports WindowsPlayer, and isPlaying is always true, whatever the host; Unity
		/// reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
		public static bool isPlaying => true;
		public static string loadedLevelName => Engine.LevelName;
		public static int loadedLevel => Engine.loadedLevel;
		public static void LoadLevel(string name) { int i = Engine.LevelIndex(name); if (i >= 0) Engine.QueueLoad(i); }
		public static void LoadLevel(int index) => Engine.QueueLoad(index);
		public static AsyncOperation LoadLevelAsync(string name) { int i = Engine.LevelIndex(name); if (i >= 0) Engine.QueueLoad(i, 1); return new AsyncOperation(); }
		/// <summary>
		/// Only logs the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>
		/// Uses GAME_DATA_PATH or a data folder under the working directory and creates it, instead
		/// of Unity's per-application folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log(message?.ToString() ?? "null");
		public static void LogWarning(object message) => Engine.Log("Warning: " + message);
		public static void LogError(object message) => Engine.Log("Error: " + message);
		public static void LogException(Exception e) => Engine.Log(e.GetType().Name + ": " + e.Message + " at " + FirstFrame(e));
		static string FirstFrame(Exception e) { var f = (e.StackTrace ?? "").Split('\n')[0].Trim(); return f.StartsWith("at ") ? f.Substring(3) : f; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>
		/// Looks only at registered assets, registered prefabs and .xml files in a Resources folder
		/// beside the executable, so a text asset in any other format is never found, unlike with
		/// Unity's Resources folders.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (Engine.assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				var p = Engine.Prefab(path);
				if (p != null) return p;
			}
			var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml"); // the only text assets are the .xml configs
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
			return null;
		}
		/// <summary>
		/// Returns at once and frees nothing, whereas Unity unloads unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	/// <summary>
	/// Keeps values in a tab-separated prefs.txt under persistentDataPath and rewrites it on every
	/// change, whereas Unity writes its own store on Save or on quit; only string values are
	/// offered here.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		static void Save()
		{
			var tmp = FilePath + ".tmp";
			File.WriteAllLines(tmp, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
			File.Move(tmp, FilePath, true);
		}
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
	}
}
