/*
 * Turns touches into medal drops and aiming. A release in the band below 40% of the height spawns
 * a medal from the spawner on that screen half, and a drag between 40% and 65% of the height turns
 * that side's spawner around Y within set limits. Up to two fingers each track a start position, a
 * down flag and a swipe flag, and the swipe flag stops the drop on release. Spawner angles are
 * static, so they survive when this component is recreated.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour {
	[SerializeField] private GameObject spawnerLeft, spawnerRight;

	private MedalSpawner medalSpawnerLeft, medalSpawnerRight;
	private Transform medalSpawnerLeftTransform, medalSpawnerRightTransform;
	private float centerX,tapMaxY,swipeMaxY;

	private UnityEngine.EventSystems.EventSystem _currentEventSystem;

	[SerializeField] private float minRot = 15f;//投入口の最小の回転
	[SerializeField] private float maxRot = 30f;//投入口の最大の回転
	[SerializeField] private float swipeSpeed = 30f;//スワイプ感度
	private Vector3[] baseMousePos = new Vector3[2];
	private bool[] isMouseDown = new bool[2];
	private bool[] isSwipe = new bool[2];

	private Vector3 vec1 = Vector3.zero;
	private Vector3 vec2 = Vector3.zero;

	/// <summary>
	/// Start reapplies these saved angles; the right one is negative, which eulerAngles reads back
	/// as 335.
	/// </summary>
	private static float _medalInLeftRot = 25f;
	private static float _medalInRightRot = -25f;

	// Use this for initialization
	void Start () {
		// Computed once from SetReso's resolution, so touch positions are compared in those units.
		centerX = SetReso.getResoWidth () / 2;
		tapMaxY = SetReso.getResoHeight () * 0.40f;
		swipeMaxY = SetReso.getResoHeight () * 0.65f;
		medalSpawnerLeftTransform = spawnerLeft.transform;
		medalSpawnerRightTransform = spawnerRight.transform;
		medalSpawnerLeft = medalSpawnerLeftTransform.FindChild ("MedalSpawner").GetComponent<MedalSpawner> ();
		medalSpawnerRight = medalSpawnerRightTransform.FindChild ("MedalSpawner").GetComponent<MedalSpawner> ();

		Vector3 vec = medalSpawnerLeftTransform.eulerAngles;
		vec.y = _medalInLeftRot;
		medalSpawnerLeftTransform.eulerAngles = vec;

		Vector3 vec2 = medalSpawnerRightTransform.eulerAngles;
		vec2.y = _medalInRightRot;
		medalSpawnerRightTransform.eulerAngles = vec2;

	}

	void Update () {
		if (TouchUtils.touchCount != 0) {
			_currentEventSystem = UnityEngine.EventSystems.EventSystem.current;
			if (_currentEventSystem != null && _currentEventSystem.currentSelectedGameObject != null) {
				return; // ボタンの上にタッチしているなら処理を抜ける
			}
		}
		for (int i = 0; i < TouchUtils.touchCount; i++) {
			// With more than two touches this breaks on the first pass, so no touch is handled
			// that frame; the arrays hold only two entries.
			if (TouchUtils.touchCount > 2) {
				break;
			}
			if (!isMouseDown [i]) {
				baseMousePos [i] = TouchUtils.GetTouchPosition (i);
				isMouseDown [i] = true;
			}
			// Releasing clears isMouseDown, so the drag block below is skipped this frame, and the
			// next touch at this index takes a fresh start position.
			if (TouchUtils.GetTouch (i) == TouchInfo.Ended) {
                isMouseDown[i] = false;
				if (!isSwipe [i]) {
					if (TouchUtils.GetTouchPosition (i).y < tapMaxY) {
						if (TouchUtils.GetTouchPosition (i).x < centerX) {
							medalSpawnerLeft.Spawn ();
						} else {
							medalSpawnerRight.Spawn ();
						}
					}
				} else {
					isSwipe [i] = false;
				}
			}
			if (isMouseDown [i]) {
                Vector3 nowMousePos = TouchUtils.GetTouchPosition(i);

				Vector3 moveDistance = nowMousePos - baseMousePos [i]; //移動量
                if (TouchUtils.GetTouchPosition(i).y > tapMaxY) {
                    if (TouchUtils.GetTouchPosition(i).y < swipeMaxY) {
                        if (baseMousePos[i].x < centerX) {
                            // baseMousePos is reset every frame, so moveDistance is a per-frame
                            // move. From 25 degrees, a 10-unit move right with swipeSpeed 30 gives
                            // 25 + 10 × 30 × 0.01 = 28.
                            float rot = medalSpawnerLeftTransform.eulerAngles.y + moveDistance.x * swipeSpeed * 0.01f;
                            if (rot <= minRot) {
                                rot = minRot;
                            } else if (rot >= maxRot) {
                                rot = maxRot;
                            }
                            vec1 = medalSpawnerLeftTransform.eulerAngles;
                            vec1.y = rot;
                            _medalInLeftRot = vec1.y;
                            medalSpawnerLeftTransform.eulerAngles = vec1;
                        } else {
                            float rot = medalSpawnerRightTransform.eulerAngles.y + moveDistance.x * swipeSpeed * 0.01f;
                            // eulerAngles returns values from 0 to 360, so with the default limits
                            // the right spawner's negative range is clamped as 330–345.
                            if (rot <= 360f - maxRot) {
                                rot = 360f - maxRot;
                            } else if (rot >= 360f - minRot) {
                                rot = 360f - minRot;
                            }
                            vec2 = medalSpawnerRightTransform.eulerAngles;
                            vec2.y = rot;
                            _medalInRightRot = vec2.y;
                            medalSpawnerRightTransform.eulerAngles = vec2;
                        }

                    }
                }
                baseMousePos[i] = nowMousePos;

				// This is a squared distance, so moving more than about 5.5 units in one frame
				// marks a swipe and cancels the drop on release.
				float diff = Mathf.Pow (moveDistance.x, 2) + Mathf.Pow (moveDistance.y, 2);
				if (diff > 30) {
					isSwipe [i] = true;
				}
			} 
		}
	}
}
// End of file. Please insert empty line here to prevent clipping in code preview of Unity editor. //
