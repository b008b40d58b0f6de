// Stand-in for the Unity engine's Application, PlayerPrefs and JsonUtility: files under GAME_DATA_DIR (else ./save), JSON via System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = 60;
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.GetFullPath("save")).FullName; }
		}
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() => Engine.Quit();
	}

	// 全キーを persistentDataPath/prefs.json ひとつに持つ
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> cache;
		static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (cache == null)
					cache = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return cache;
			}
		}
		/// <summary>
		/// Each Set writes prefs.json at once; Unity writes PlayerPrefs to disk only on Save or on
		/// quit.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = JsonSerializer.SerializeToElement(value); Save(); }
		static bool TryGet(string key, JsonValueKind kind, out JsonElement v) => Prefs.TryGetValue(key, out v) && v.ValueKind == kind;

		public static void SetString(string key, string value) => Set(key, value);
		public static string GetString(string key, string defaultValue = "") => TryGet(key, JsonValueKind.String, out var v) ? v.GetString() : defaultValue;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		// 再起動の代わり: 次の読み出しでファイルから読み直す
		public static void Unload() { cache = null; }
	}

	// public なインスタンスフィールドを JSON にする
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Public properties are written too, as System.Text.Json does; Unity's JsonUtility writes
		/// fields only.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}
}
