// The host: the part the engine plays for the game. It builds the scenes (Scenes.cs) and turns typed commands into
// frames, taps and button presses. It holds no game rule.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadFirst("Title");
		string line;
		// The game may quit itself (the settings' data reset).
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) Command(line.Trim());
		if (!Engine.HasQuit) Engine.Quit();
	}

	/// <summary>Runs one typed command.</summary>
	public static void Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try {
			switch (w[0]) {
			case "tap":
				Engine.Tap(Num(w[1]), Num(w[2]));
				Engine.Step();
				break;
			case "wait":
				Engine.Run(Num(w[1]));
				break;
			case "call":
				Call(w[1], line.Substring(line.IndexOf(w[1], StringComparison.Ordinal) + w[1].Length).Trim());
				break;
			case "show":
				Show();
				break;
			case "quit":
				Engine.Quit();
				break;
			default:
				Console.WriteLine("unknown command '" + w[0] + "': tap X Y, wait SECONDS, call Type[.index].Method [args], show, quit");
				break;
			}
		}
		catch (TargetInvocationException e) {
			Console.Error.WriteLine(w[1] + ": " + e.InnerException);	// as the engine logs a script's exception, and goes on
		}
		catch (IndexOutOfRangeException) {
			Console.WriteLine("'" + w[0] + "' is missing an argument");
		}
		catch (FormatException) {
			Console.WriteLine("not a number in '" + line + "'");
		}
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>A press of the index-th shown button of the scene whose wiring calls Type.Method with these arguments.</summary>
	static void Call(string target, string args)
	{
		string[] p = target.Split('.');
		string name = (target + " " + args).Trim();
		int index = p.Length > 2 ? int.Parse(p[1]) : 0;
		var found = Engine.Roots().SelectMany(Tree).Where(g => g.activeInHierarchy).SelectMany(Events)
			.Where(e => e.call.target != null && e.call.target.GetType().Name == p[0] && e.call.methodName == p[p.Length - 1] && (e.call.argument ?? "") == args)
			.ToArray();
		if (p.Length < 2 || index >= found.Length) {
			Console.WriteLine("no button for " + name + " on screen");
		} else if (found[index].button != null && !found[index].button.interactable) {
			Console.WriteLine("the button for " + name + " is disabled");
		} else {
			found[index].e.Invoke();
		}
	}

	// An object's events: its button's click (pressable while interactable), its trigger's pointer down and up.
	static IEnumerable<(UnityEvent e, PersistentCall call, Button button)> Events(GameObject g)
	{
		Button b = g.GetComponent<Button>();
		EventTrigger t = g.GetComponent<EventTrigger>();
		var clicks = b == null ? new (UnityEvent, Button)[0] : new[] { (b.onClick, b) };
		var triggers = t == null ? new (UnityEvent, Button)[0] : t.triggers.Select(x => (x.callback, (Button)null));
		return clicks.Concat(triggers).SelectMany(x => x.Item1.persistentCalls.Select(c => (x.Item1, c, x.Item2)));
	}

	static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));

	/// <summary>The scene, the objects with colliders, the texts on screen and the last sound.</summary>
	public static void Show()
	{
		Console.WriteLine("scene: " + Engine.SceneName);
		foreach (GameObject root in Engine.Roots()) Show(root.transform, "");
		Console.WriteLine("sound: " + Engine.LastSound);
	}

	static void Show(Transform t, string path)
	{
		if (!t.gameObject.activeSelf) return;
		path += t.name;
		var col = t.GetComponent<Collider2D>();
		if (col != null && col.enabled) Console.WriteLine(path + " at " + t.position.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + t.position.y.ToString("0.0", CultureInfo.InvariantCulture));
		var text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) Console.WriteLine(path + ": " + text.text);
		foreach (Transform c in t) Show(c, path + "/");
	}
}
