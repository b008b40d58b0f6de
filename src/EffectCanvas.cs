/*
 * Persistent singleton that spawns floating damage numbers and enemy-spawn effects from object
 * pools at world positions. Each static Show method reads s_effectCanvas, so Awake must already
 * have run in some scene.
 */
using UnityEngine;

public class EffectCanvas : MonoBehaviour 
{
		public GameObject hitEffect;
		public GameObject levelUpEffect;

		public Pool textPool;
		public Pool criTextPool;
		public Pool enemyCreatePool;

		public static EffectCanvas s_effectCanvas;

		void Awake() {
				// The count includes this object, so a count above one means a persistent copy
				// already exists and this one removes itself.
				GameObject[] objects = GameObject.FindGameObjectsWithTag("EffectCanvas");
				if(objects.Length > 1) {
						Destroy(this.gameObject);
						return;
				}

				DontDestroyOnLoad(this.gameObject);
				s_effectCanvas = this;
		}

		public static void ShowDamageText(Vector3 pos, string amountString) {
				var clone = s_effectCanvas.textPool.GetInstance();
				clone.GetComponent<GoldTextObject>().SetGoldText(amountString);

				// SetParent keeps the world transform by default, which can change the local
				// scale. The scale is then reset to 1 so pooled clones keep their size under the
				// pool.
				clone.transform.SetParent(s_effectCanvas.textPool.transform);
				clone.transform.position = pos;
				clone.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		public static void ShowCriDamageText(Vector3 pos, string amountString) {
			var clone = s_effectCanvas.criTextPool.GetInstance();
			clone.GetComponent<GoldTextObject>().SetGoldText(amountString);

			clone.transform.SetParent(s_effectCanvas.criTextPool.transform);
			clone.transform.position = pos;
			clone.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		public static void ShowEnemyCreate(Vector3 pos) {
				var clone = s_effectCanvas.enemyCreatePool.GetInstance();

				clone.transform.SetParent(s_effectCanvas.enemyCreatePool.transform);
				clone.transform.position = pos;
				clone.transform.localScale = new Vector3(1f, 1f, 1f);
		}

}
