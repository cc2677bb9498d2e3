using UnityEngine;

public class CommonButtonManager : MonoBehaviour {

	/// <summary>
	/// Saves before the fade so progress is stored before this scene unloads.
	/// </summary>
	public void toStartScene () {
		SaveManager.Instance.saveAll();
		FadeManager.Instance.LoadLevel("Start");
	}
}
// End of file. Please insert empty line here to prevent clipping in code preview of Unity editor. //
