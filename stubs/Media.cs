// Stand-in for the Unity engine's art and sound (Sprite, AudioClip, Resources, SpriteRenderer, Animator, AudioSource): blank, keeps values, draws and plays nothing.
using System;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		// 空の T (Sprite や AudioClip) に path の名前を付けて返す
		public static T Load<T>(string path) where T : Object
		{
			T t = (T)Activator.CreateInstance(typeof(T));
			t.name = path;
			return t;
		}
		// キャラクターのシートは 12 コマ: path_0 .. path_11
		public static T[] LoadAll<T>(string path) where T : Object
		{
			T[] list = new T[12];
			for (int i = 0; i < list.Length; i++) list[i] = Load<T>(path + "_" + i);
			return list;
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	// 鳴らすと Engine.LastSound にクリップ名が入る
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			if (!clip) return;
			isPlaying = true;
			Engine.LastSound = clip.name;
		}
		public void PlayOneShot(AudioClip oneShot) { Engine.LastSound = oneShot.name; }
	}
}
