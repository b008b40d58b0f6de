using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does, through the host's scenes and typed commands.</summary>
public static class Game
{
	static Dictionary<FieldInfo, object> statics;
	// The engine logs an exception in a script and goes on, as Unity does; a test fails on it.
	static readonly StringWriter errors = new StringWriter();

	/// <summary>A program start at scene (a new save folder unless restart), with a repeatable Random.</summary>
	public static void Start(string scene = "Title", bool restart = false)
	{
		if (statics == null) {
			// The game's statics as a fresh process has them, so that each start is a program start.
			var types = typeof(Hero).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).Append(typeof(SavableSingleton<SaveData>));
			statics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
			Scenes.Register();
		}
		Engine.Reset();
		foreach (var s in statics) s.Key.SetValue(null, s.Value);
		Billing.paidForTest = false;
		if (!restart) {
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Environment.SetEnvironmentVariable("NCMB_STORE", Path.Combine(dir, "ncmb.json"));
		}
		UnityEngine.Random.InitState(1);
		Console.SetError(errors);
		Engine.LoadFirst(scene);
		Engine.Step();
		CheckErrors();
	}

	static void CheckErrors()
	{
		string e = errors.ToString();
		errors.GetStringBuilder().Clear();
		Assert.True(e == "", e);
	}

	/// <summary>Runs typed commands and returns what they printed.</summary>
	public static string Run(params string[] commands)
	{
		var old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach (string c in commands.TakeWhile(_ => !Engine.HasQuit)) Program.Command(c);
		}
		finally {
			Console.SetOut(old);
		}
		CheckErrors();
		return output.ToString();
	}

	public static SaveData Save => SaveData.Instance;
}
