// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform): plain, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		// 破棄済みのオブジェクトは null と等しい (Unity と同じ比べ方)
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		// フレームの終わりに消える
		public static void Destroy(Object o)
		{
			if (o is null || o.destroyed || Engine.doomed.Contains(o)) return;
			Engine.doomed.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			// On a child object this marks its root as kept, whereas Unity's DontDestroyOnLoad
			// works only on root objects and warns for any other.
			var g = o as GameObject ?? ((Component)o).gameObject;
			while (g.transform._parent is not null) g = g.transform._parent.gameObject;
			g.kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			// Only a GameObject or a Component can be cloned here; any other Object ends in a
			// NullReferenceException, while Unity clones it.
			var src = original as GameObject ?? (original as Component).gameObject;
			var root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform))
					foreach (var f in Serial.Fields(c.GetType()).copy) f.SetValue(kv.Value, Serial.Copy(f.GetValue(c), map, 0));
			Engine.Wake(root);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			map[s] = g;
			var st = s.transform;
			if (st.GetType() != typeof(Transform)) g.AddComponent(st.GetType());
			var t = g.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
			if (st is RectTransform r) ((RectTransform)t).sizeDelta = r.sizeDelta;
			if (parent is not null) { t._parent = parent; parent.children.Add(t); }
			foreach (var c in s.components)
				if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
			foreach (var ch in st.children) CloneTree(ch.gameObject, t, map);
			return g;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			var all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// 有効なシーンのオブジェクトだけ (プレハブや非アクティブは見えない)
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var g in Engine.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (g is T gt) list.Add(gt);
				foreach (var c in g.components) if (c is T ct) list.Add(ct);
			}
			return list.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab, kept, registered;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Attach(transform = new Transform());
			Engine.objects.Add(this);
			registered = true;
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.Wake(this); else Engine.StopInactive();
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Serial.Fill(c, 0);
			Engine.Wake(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			c.seq = ++Engine.seq;
			components.Add(c);
		}

		// AddComponent<RectTransform>() は Transform を置き換える
		Transform ReplaceTransform(Type type)
		{
			var old = transform;
			if (old.GetType() == type) return old;
			var n = (Transform)Activator.CreateInstance(type, true);
			n.gameObject = this; n.seq = old.seq; n.awoken = old.awoken;
			n.localPosition = old.localPosition; n.localScale = old.localScale; n.localRotation = old.localRotation;
			n._parent = old._parent;
			n.children = old.children;
			foreach (var ch in n.children) ch._parent = n;
			if (n._parent is not null) n._parent.children[n._parent.children.IndexOf(old)] = n;
			components[components.IndexOf(old)] = n;
			old.destroyed = true;
			return transform = n;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object has gives an empty array here; Unity throws a UnityException
			// for a tag that is not defined in its tag list.
			return Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal int seq;
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.now + time, frame = Engine.frame });
		}
		public Coroutine StartCoroutine(string methodName) { return Engine.StartRoutine(this, (IEnumerator)Engine.Send(this, methodName)); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return _parent; } }
		// 回転と拡大は位置に入れない
		public Vector3 position
		{
			get { return _parent is null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent is null ? value : value - _parent.position; }
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// "A/B" は直接の子を名前でたどる
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			// Only the world position is kept when worldPositionStays is true; Unity also keeps
			// the world rotation and scale.
			var world = position;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.Moved(gameObject);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	// Unity のシリアライザの代わり: AddComponent の既定値と Instantiate の複製
	static class Serial
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, (FieldInfo[] copy, FieldInfo[] ser)> cache = new Dictionary<Type, (FieldInfo[], FieldInfo[])>();

		// ser: public か [SerializeField] のフィールド; copy: それに加えて stubs の型の全フィールド (エンジン側の部品は丸ごと保存される)
		internal static (FieldInfo[] copy, FieldInfo[] ser) Fields(Type type)
		{
			if (cache.TryGetValue(type, out var r)) return r;
			var copy = new List<FieldInfo>();
			var ser = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					bool s = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
					if (s) ser.Add(f);
					if (s || t.Assembly == stubs) copy.Add(f);
				}
			return cache[type] = (copy.ToArray(), ser.ToArray());
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// [Serializable] の普通のクラス (Object でもライブラリの型でもない)
		static bool IsPlain(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void Fill(object o, int depth)
		{
			foreach (var f in Fields(o.GetType()).ser)
			{
				var v = f.GetValue(o);
				if (v == null) { v = Default(f.FieldType, depth); if (v != null) f.SetValue(o, v); }
				else if (depth < 5 && IsPlain(v.GetType())) Fill(v, depth + 1);
			}
		}

		static object Default(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (depth < 5 && IsPlain(t)) { var n = New(t); Fill(n, depth + 1); return n; }
			return null;
		}

		// 複製の中を指す参照は複製側の部品へ
		internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (v is Array a)
			{
				if (t.GetElementType().IsValueType) return a.Clone();
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
				return r;
			}
			if (IsList(t))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(Copy(e, map, depth));
				return l;
			}
			if (depth < 5 && IsPlain(t))
			{
				var n = New(t);
				foreach (var f in Fields(t).copy) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
