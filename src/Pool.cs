/*
 * Callers release an object by deactivating it; GetInstance reactivates the first inactive child,
 * or else instantiates a new one.
 */
using UnityEngine;

/// <summary>
/// 使い終わって非表示の子を使い回し、無ければ prefab から作って子にする。
/// </summary>
public class Pool : MonoBehaviour
{
	public GameObject prefab;

	public GameObject GetInstance(){
		foreach (Transform t in transform) {
			if (!t.gameObject.activeSelf) {
				t.gameObject.SetActive (true);
				return t.gameObject;
			}
		}
		GameObject g = Instantiate (prefab);
		g.transform.SetParent (transform);
		g.SetActive (true);
		return g;
	}
}
