// The host: the part the engine plays for the game. It builds the scenes (Scenes.cs) and turns typed commands into
// frames, taps and button presses. It holds no game rule.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadFirst("Title");
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Command(line.Trim())) return;
		}
		Engine.Quit();
	}

	/// <summary>Runs one typed command; false after quit.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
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
				return false;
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
		return true;
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>What a UI button wired to Type.Method does: the method runs on the active object of that type.</summary>
	static void Call(string target, string args)
	{
		string[] p = target.Split('.');
		Type type = typeof(Hero).Assembly.GetType(p[0]);
		if (type == null || p.Length < 2) {
			Console.WriteLine("call needs Type[.index].Method, with a type of the game: " + target);
			return;
		}
		int index = p.Length > 2 ? int.Parse(p[1]) : 0;
		MethodInfo get = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type);
		var all = Engine.Roots().SelectMany(Tree).Select(g => get.Invoke(g, null) as Component).Where(c => c != null && c.GetType() == type).ToArray();
		// A button may be wired to a closed panel (e.g. DougaPanel.Init): with none active, the inactive ones.
		var found = all.Any(c => c.gameObject.activeInHierarchy) ? all.Where(c => c.gameObject.activeInHierarchy).ToArray() : all;
		if (index >= found.Length) {
			Console.WriteLine("no active " + p[0] + " number " + index + " on screen");
			return;
		}
		MethodInfo m = type.GetMethods().FirstOrDefault(x => x.Name == p[p.Length - 1] && !x.IsStatic);
		if (m == null) {
			Console.WriteLine(p[0] + " has no button method " + p[p.Length - 1]);
			return;
		}
		ParameterInfo[] ps = m.GetParameters();
		string[] a = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) {
			// A last string parameter takes the rest of the line, which may be empty.
			values[i] = ps[i].ParameterType == typeof(string) && i == ps.Length - 1
				? string.Join(" ", a.Skip(i))
				: Convert.ChangeType(a[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
		}
		if (!Enabled(found[index], m, values)) {
			Console.WriteLine("the button for " + p[0] + "." + m.Name + " is disabled");
			return;
		}
		m.Invoke(found[index], values);
	}

	/// <summary>A button that is hidden or not interactable can't be pressed (Scenes.Wired names each method's button).</summary>
	static bool Enabled(Object target, MethodInfo m, object[] values)
	{
		if (!Scenes.Wired.TryGetValue(m.DeclaringType.Name + "." + m.Name, out string field)) return true;
		object b = field == "" ? target : target.GetType().GetField(field).GetValue(target);
		if (b is Array list) b = list.GetValue((int)values[0]);
		GameObject g = b as GameObject ?? ((Component)b).gameObject;
		Button button = g.GetComponent<Button>();
		return (button == null || button.interactable) && g.activeInHierarchy;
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
