/*
 * Instance is built once, on first access, from the stored JSON or as a new T. Reset drops both
 * the stored key and that cached object, so the next access yields fresh data.
 */
using UnityEngine;

/// <summary>
/// セーブ可能なシングルトン。PlayerPrefs に型名をキーとして JSON で保存する。
/// </summary>
public class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
	static T s_instance;

	public static T Instance {
		get {
			if (s_instance == null) {
				string key = typeof(T).Name;
				// 保存が無ければ新しいデータで始める
				s_instance = PlayerPrefs.HasKey (key) ? JsonUtility.FromJson<T> (PlayerPrefs.GetString (key)) : new T ();
			}
			return s_instance;
		}
	}

	public void Save(){
		PlayerPrefs.SetString (typeof(T).Name, JsonUtility.ToJson (this));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// 保存データを消し、次の Instance で新しいデータを作らせる。
	/// </summary>
	public void Reset(){
		PlayerPrefs.DeleteKey (typeof(T).Name);
		PlayerPrefs.Save ();
		s_instance = null;
	}
}
