// Stand-in for the NCMB mobile back end's data store: one local JSON file (env NCMB_STORE, else ./ncmb.json) of {className: [records]}, queried for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace NCMB
{
	public class NCMBException : Exception
	{
		public NCMBException(string message, Exception inner) : base(message, inner) { }
	}

	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

	public class NCMBObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public string ClassName { get; }
		public string ObjectId { get; set; }

		public NCMBObject(string className) { ClassName = className; }

		// 無いキーは null
		public object this[string key]
		{
			get { return fields.TryGetValue(key, out object v) ? v : null; }
			set { fields[key] = value; }
		}

		// ObjectId が無ければ新規登録、あればそのレコードを置き換える
		public void SaveAsync()
		{
			// Runs synchronously and writes the whole local file before returning, unlike the
			// SDK's SaveAsync, which sends the object to the server in the background.
			var db = Store.Load();
			if (!db.TryGetValue(ClassName, out var records)) db[ClassName] = records = new List<Dictionary<string, JsonElement>>();
			int index = ObjectId == null ? -1 : records.FindIndex(r => Store.Value(r, "objectId") as string == ObjectId);
			if (ObjectId == null) ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
			var record = fields.ToDictionary(kv => kv.Key, kv => JsonSerializer.SerializeToElement(kv.Value));
			record["objectId"] = JsonSerializer.SerializeToElement(ObjectId);
			if (index < 0) records.Add(record); else records[index] = record;
			File.WriteAllText(Store.FilePath, JsonSerializer.Serialize(db));
		}

		internal void Fill(Dictionary<string, JsonElement> record)
		{
			foreach (string key in record.Keys)
				if (key == "objectId") ObjectId = Store.Value(record, key) as string; else fields[key] = Store.Value(record, key);
		}
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string className;
		readonly List<KeyValuePair<string, object>> wheres = new List<KeyValuePair<string, object>>();
		readonly List<string> orders = new List<string>();
		public int Limit { get; set; } = 100;

		public NCMBQuery(string className) { this.className = className; }

		public NCMBQuery<T> WhereEqualTo(string key, object value) { wheres.Add(new KeyValuePair<string, object>(key, value)); return this; }
		public NCMBQuery<T> OrderByDescending(string key) { orders.Clear(); orders.Add(key); return this; }
		public NCMBQuery<T> AddDescendingOrder(string key) { orders.Add(key); return this; }

		// 絞り込み → 降順ソート(キー順、安定) → Limit 件。すぐにコールバックする
		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			// The callback runs on the caller's thread before FindAsync returns; with the SDK it
			// comes only after the server answers.
			List<T> found;
			try
			{
				var db = Store.Load();
				var records = db.TryGetValue(className, out var list) ? list : new List<Dictionary<string, JsonElement>>();
				found = records
					.Where(r => wheres.All(w => r.ContainsKey(w.Key) && Store.Compare(Store.Value(r, w.Key), w.Value) == 0))
					.OrderBy(r => r, Comparer<Dictionary<string, JsonElement>>.Create((a, b) =>
					{
						foreach (string k in orders)
						{
							int c = Store.Compare(Store.Value(b, k), Store.Value(a, k));
							if (c != 0) return c;
						}
						return 0;
					}))
					.Take(Limit)
					.Select(r => { T o = (T)Activator.CreateInstance(typeof(T), className); o.Fill(r); return o; })
					.ToList();
			}
			catch (Exception e)
			{
				callback(null, new NCMBException("NCMB store: " + e.Message, e));
				return;
			}
			callback(found, null);
		}
	}

	static class Store
	{
		public static string FilePath => Environment.GetEnvironmentVariable("NCMB_STORE") ?? "ncmb.json";

		public static Dictionary<string, List<Dictionary<string, JsonElement>>> Load() => File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(File.ReadAllText(FilePath))
			: new Dictionary<string, List<Dictionary<string, JsonElement>>>();

		// 数値は long (小数なら double)、文字列は string、無いキーは null
		public static object Value(Dictionary<string, JsonElement> record, string key)
		{
			if (!record.TryGetValue(key, out JsonElement e)) return null;
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Null: return null;
				default: return e.GetRawText();
			}
		}

		// null が最小、数値は数値として、それ以外は文字列として比べる
		public static int Compare(object a, object b)
		{
			if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			if (a is string || b is string) return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
			return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
		}
	}
}
