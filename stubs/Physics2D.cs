// Stand-in for Unity's 2D physics (Collider2D, Physics2D.Raycast, trigger and collision messages): every collider is a circle, nothing blocks movement.
using System.Collections.Generic;

namespace UnityEngine
{
	// 自分のオブジェクトのワールド位置にある円
	public class Collider2D : Behaviour
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D
	{
		// 触れ合っている組 (seq の小さい方が先) と, それがトリガーか
		internal static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		// origin を含む円のうち, レイヤーが mask にあって中心がいちばん近いもの
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// Direction and distance are ignored: Unity casts along direction up to distance,
			// while this only tests whether origin lies inside a circle.
			var hit = new RaycastHit2D();
			float best = float.MaxValue;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d = Dist2(origin, c.transform.position);
				if (d <= c.radius * c.radius && d < best) { best = d; hit.collider = c; }
			}
			return hit;
		}

		static float Dist2(Vector3 a, Vector3 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy; }

		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (var g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (var c in g.components) if (c is Collider2D col && col.enabled) list.Add(col);
			return list;
		}

		// 毎フレーム一度: 離れた組に Exit, 新しく重なった組に Enter
		internal static void Simulate()
		{
			// Unlike Unity, no Rigidbody2D is needed for these messages, and no Stay message is
			// ever sent.
			var cols = Colliders();
			var touching = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					float r = a.radius + b.radius;
					if (Dist2(a.transform.position, b.transform.position) < r * r) touching.Add(a.seq < b.seq ? (a, b) : (b, a));
				}
			var now = new HashSet<(Collider2D, Collider2D)>(touching);
			foreach (var kv in new List<KeyValuePair<(Collider2D, Collider2D), bool>>(contacts))
				if (!now.Contains(kv.Key)) { contacts.Remove(kv.Key); Tell(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit"); }
			foreach (var p in touching)
				if (!contacts.ContainsKey(p))
				{
					bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
					contacts[p] = trigger;
					Tell(p.Item1, p.Item2, trigger, "Enter");
				}
		}

		static void Tell(Collider2D a, Collider2D b, bool trigger, string kind)
		{
			To(a, b, trigger, kind);
			To(b, a, trigger, kind);
		}

		// 生きていて有効なオブジェクトの全スクリプトへ, 相手を引数に
		static void To(Collider2D self, Collider2D other, bool trigger, string kind)
		{
			var g = self.gameObject;
			if (g.destroyed || !g.activeInHierarchy) return;
			object arg = trigger ? other : new Collision2D { gameObject = other.gameObject, collider = other };
			string message = (trigger ? "OnTrigger" : "OnCollision") + kind + "2D";
			foreach (var c in g.components.ToArray()) if (c is MonoBehaviour) Engine.Send(c, message, arg);
		}
	}
}
