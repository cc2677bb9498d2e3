using UnityEngine;

/// <summary>
/// On a roulette pocket: passes the entering collider to the controller above as methodName.
/// </summary>
public class PocketTrigger : MonoBehaviour {
	[SerializeField] private string methodName; //例: OnTriggerEnterBC_1

	void OnTriggerEnter (Collider other) {
		SendMessageUpwards(methodName, other);
	}
}
