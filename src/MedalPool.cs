using System.Collections.Generic;
using UnityEngine;

public class MedalPool : MonoBehaviour {

	public static MedalPool instance;

	[SerializeField] private GameObject medal; //コピー元(非アクティブ、タグMedal)

	private List<GameObject> pool = new List<GameObject>();

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Reuses an inactive medal, or makes a new copy, and puts it active at position.
	/// </summary>
	public GameObject GetGameObject (Vector3 position) {
		foreach (GameObject go in pool) {
			if (!go.activeSelf) {
				go.transform.position = position;
				go.SetActive(true);
				return go;
			}
		}

		GameObject obj = Instantiate(medal);
		obj.transform.position = position;
		obj.SetActive(true);
		pool.Add(obj);
		return obj;
	}

	public void ReleaseGameObject (GameObject go) {
		go.SetActive(false);
	}

	public void deleteMedal () {
		foreach (GameObject go in pool) {
			if (go.activeSelf) {
				ReleaseGameObject(go);
			}
		}
	}
}
