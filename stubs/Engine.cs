// Stand-in for the Unity engine's player loop (messages, Invoke, coroutines, Time, Input, Camera, scenes), driven by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine { }
	public class AsyncOperation { }

	public static class Time
	{
		/// <summary>
		/// deltaTime here is fixed at 1/targetFrameRate, unlike Unity, which reports the measured
		/// time of the last frame.
		/// </summary>
		public static float deltaTime => 1f / Application.targetFrameRate;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool pressed;
		/// <summary>
		/// pressed is cleared at the end of every Step, so a Tap reads as down for one Step only;
		/// Unity reports GetMouseButton for every frame the button stays held.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	// 画面の座標とワールドの座標は同じ
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera")) { var c = g.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
	}

	// ホスト (example/ と tests/) が動かすエンジン
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public IEnumerator it; public double due; public int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();   // シーンの生きたオブジェクト, 作った順
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo m, int n)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
		static bool building;
		internal static int seq, frame;
		internal static double now;
		internal static string pending;

		public static string SceneName { get; private set; } = "";
		public static string LastSound;

		public static void AddScene(string name, Action build) { scenes[name] = build; }
		public static void LoadFirst(string name) { Load(name); }

		public static void Step()
		{
			frame++;
			foreach (var m in Scripts())
				if (!m.destroyed && m.awoken && !m.started && m.enabled && m.gameObject.activeInHierarchy) { m.started = true; Send(m, "Start"); }
			// FixedUpdate runs exactly once per Step here, whereas Unity runs it on its own fixed
			// timestep, zero or several times per frame.
			Each("FixedUpdate");
			Physics2D.Simulate();
			Each("Update");
			RunTimers();
			Each("LateUpdate");
			now += Time.deltaTime;
			Flush();
			if (pending != null) { var s = pending; pending = null; Load(s); }
			Input.pressed = false;
		}

		public static void Run(float seconds)
		{
			double end = now + seconds;
			while (now < end - 1e-6) Step();
		}

		public static void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.pressed = true;
		}

		public static bool HasQuit { get; private set; }
		public static void Quit() { HasQuit = true; foreach (var m in Scripts()) if (m.gameObject.activeInHierarchy) Send(m, "OnApplicationQuit"); }

		// プログラムの再起動
		public static void Reset()
		{
			foreach (var g in objects.ToArray()) KillTree(g);
			objects.Clear(); doomed.Clear(); timers.Clear(); Physics2D.contacts.Clear();
			pending = null; Input.pressed = false; Input.mousePosition = Vector3.zero;
			now = 0; frame = 0;
			Application.targetFrameRate = 60;
			PlayerPrefs.Unload();
			SceneName = ""; LastSound = null; HasQuit = false;
		}

		// シーンの外の資産: 起こされず, 更新されず, 見つからない
		public static GameObject Prefab(string name)
		{
			var g = new GameObject(name) { prefab = true };
			SetRegistered(g, false);
			return g;
		}

		public static GameObject[] Roots() { return objects.FindAll(g => g.transform._parent is null).ToArray(); }

		// ---- 内部 ----

		static List<MonoBehaviour> Scripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in objects) foreach (var c in g.components) if (c is MonoBehaviour m) list.Add(m);
			return list;
		}

		static void Each(string message)
		{
			foreach (var m in Scripts())
				if (!m.destroyed && m.started && m.enabled && m.gameObject.activeInHierarchy) Send(m, message);
		}

		// 型とその基底を (public でなくても) 探す。いちばん派生した定義が勝つ
		internal static object Send(Component c, string name, params object[] args)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var found))
			{
				for (var t = c.GetType(); t != typeof(Component) && found.m == null; t = t.BaseType)
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= args.Length) { found = (mi, mi.GetParameters().Length); break; }
				methods[key] = found;
			}
			if (found.m == null) return null;
			try { return found.m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, found.n == 0 ? null : args, null); }
			catch (Exception e) { Console.Error.WriteLine(c.GetType().Name + "." + name + ": " + e); return null; }   // Unity と同じく記録して続ける
		}

		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator it)
		{
			if (it == null) return null;
			if (!m.gameObject.activeInHierarchy)
			{
				Console.WriteLine("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!");
				return null;
			}
			var t = new Timer { owner = m, it = it };
			if (Advance(t)) timers.Add(t);
			return new Coroutine();
		}

		// 次の yield まで進めて, 再開の時を決める
		static bool Advance(Timer t)
		{
			try { if (!t.it.MoveNext()) return false; }
			catch (Exception e) { Console.Error.WriteLine(t.owner.GetType().Name + " coroutine: " + e); return false; }
			t.frame = frame;
			t.due = t.it.Current is WaitForSeconds w ? now + w.seconds : now;
			return true;
		}

		static void RunTimers()
		{
			foreach (var t in timers.ToArray())
			{
				if (!timers.Contains(t)) continue;
				if (t.owner.destroyed || (t.it != null && !t.owner.gameObject.activeInHierarchy)) { timers.Remove(t); continue; }
				if (t.frame >= frame || now + 1e-4 < t.due) continue;
				if (t.it == null) { timers.Remove(t); Send(t.owner, t.method); }
				else if (!Advance(t)) timers.Remove(t);
			}
		}

		internal static void StopInactive() { timers.RemoveAll(t => t.it != null && !t.owner.gameObject.activeInHierarchy); }

		// 有効になったオブジェクトの, まだ起きていない部品に Awake (シーンを組む間は後回し)
		internal static void Wake(GameObject g)
		{
			if (!building && g.registered && g.activeInHierarchy) WakeTree(g);
		}

		static void WakeTree(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (!c.awoken && !c.destroyed && g.activeInHierarchy) DoAwake(c);
			foreach (var t in g.transform.children.ToArray())
				if (t.gameObject.activeInHierarchy) WakeTree(t.gameObject);
		}

		static void DoAwake(Component c)
		{
			c.awoken = true;
			if (c is MonoBehaviour) Send(c, "Awake");
		}

		// 親が変わった: プレハブの中ならシーンから外す, 有効なら起こす, 無効ならコルーチンを止める
		internal static void Moved(GameObject g)
		{
			if (g.destroyed) return;
			var root = g.transform;
			while (root._parent is not null) root = root._parent;
			SetRegistered(g, !root.gameObject.prefab);
			if (g.activeInHierarchy) Wake(g); else StopInactive();
		}

		static void SetRegistered(GameObject g, bool on)
		{
			if (g.registered != on)
			{
				if (on) objects.Add(g); else objects.Remove(g);
				g.registered = on;
			}
			foreach (var t in g.transform.children) SetRegistered(t.gameObject, on);
		}

		static void Flush()
		{
			var list = doomed.ToArray();
			doomed.Clear();
			foreach (var o in list) Kill(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed || o is Transform) return;
			if (o is GameObject g)
			{
				g.transform._parent?.children.Remove(g.transform);
				KillTree(g);
			}
			else
			{
				if (o is Component c) c.gameObject.components.Remove(c);
				o.destroyed = true;
			}
		}

		static void KillTree(GameObject g)
		{
			if (g.registered) { objects.Remove(g); g.registered = false; }
			foreach (var c in g.components) c.destroyed = true;
			foreach (var t in g.transform.children) KillTree(t.gameObject);
			g.destroyed = true;
		}

		static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Console.WriteLine("Scene '" + name + "' couldn't be loaded: no builder for it");
				return;
			}
			foreach (var g in Roots()) if (!g.kept) KillTree(g);
			SceneName = name;
			building = true;
			try { build(); }
			finally { building = false; }
			// 組み上がったシーンの有効なオブジェクトに, 作った順で Awake
			var all = new List<Component>();
			foreach (var g in objects) foreach (var c in g.components) if (!c.awoken) all.Add(c);
			all.Sort((a, b) => a.seq.CompareTo(b.seq));
			foreach (var c in all)
				if (!c.awoken && !c.destroyed && c.gameObject.registered && c.gameObject.activeInHierarchy) DoAwake(c);
			Flush();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// 読み込みはフレームの終わり
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
		public static AsyncOperation LoadSceneAsync(string sceneName) { Engine.pending = sceneName; return new AsyncOperation(); }
	}
}
