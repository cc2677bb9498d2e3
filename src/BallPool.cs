using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balls drop from this object's position.
/// </summary>
public class BallPool : MonoBehaviour {

	public static BallPool instance;

	[SerializeField] private GameObject ball; //コピー元(非アクティブ、タグBall)
	[SerializeField] private GameObject spBall; //コピー元(非アクティブ、タグSPBall)

	private List<GameObject> ballPool = new List<GameObject>();
	private List<GameObject> spBallPool = new List<GameObject>();

	void Awake () {
		instance = this;
	}

	public GameObject getBall () {
		return getFromPool(ballPool, ball);
	}

	public GameObject getSPBall () {
		return getFromPool(spBallPool, spBall);
	}

	private GameObject getFromPool (List<GameObject> pool, GameObject original) {
		foreach (GameObject go in pool) {
			if (!go.activeSelf) {
				go.transform.position = transform.position;
				go.SetActive(true);
				return go;
			}
		}

		GameObject obj = Instantiate(original);
		obj.transform.position = transform.position;
		obj.SetActive(true);
		pool.Add(obj);
		return obj;
	}

	public void ReleaseGameObject (GameObject go) {
		go.SetActive(false);
	}

	public void deleteBall () {
		foreach (GameObject go in ballPool) {
			if (go.activeSelf) {
				ReleaseGameObject(go);
			}
		}
		foreach (GameObject go in spBallPool) {
			if (go.activeSelf) {
				ReleaseGameObject(go);
			}
		}
	}

	public int countBall () {
		int count = 0;
		foreach (GameObject go in ballPool) {
			if (go.activeSelf) {
				count++;
			}
		}
		foreach (GameObject go in spBallPool) {
			if (go.activeSelf) {
				count++;
			}
		}
		return count;
	}
}
