using UnityEngine;

public class MedalSpawner : MonoBehaviour {

	/// <summary>
	/// Takes one medal of credit and drops it here; nothing happens with no credit.
	/// </summary>
	public void Spawn () {
		if (GameController.medal > 0) {
			GameController.medal--;
			MedalPool.instance.GetGameObject(transform.position);
		}
	}
}
