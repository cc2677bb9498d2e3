/*
 * Wraps Unity touch input. GetTouch maps the phase of touch i to TouchInfo, giving None when no
 * touch i exists, and GetTouchPosition turns that touch's screen position into a Vector3 with z
 * set to 0.
 */
using UnityEngine;

/// <summary>
/// Values follow TouchPhase; None when there is no such touch.
/// </summary>
public enum TouchInfo {
	/// <summary>
	/// 99 lies outside TouchPhase's values 0 to 4, so None never matches a real phase.
	/// </summary>
	None = 99,
	Began = 0,
	Moved = 1,
	Stationary = 2,
	Ended = 3,
	Canceled = 4
}

public static class TouchUtils {

	public static int touchCount {
		get { return Input.touchCount; }
	}

	public static TouchInfo GetTouch (int i) {
		// With 2 touches, i = 2 returns None, while GetTouchPosition expects i below touchCount.
		if (Input.touchCount <= i) {
			return TouchInfo.None;
		}
		switch (Input.GetTouch(i).phase) {
		case TouchPhase.Began:
			return TouchInfo.Began;
		case TouchPhase.Moved:
			return TouchInfo.Moved;
		case TouchPhase.Stationary:
			return TouchInfo.Stationary;
		case TouchPhase.Ended:
			return TouchInfo.Ended;
		case TouchPhase.Canceled:
			return TouchInfo.Canceled;
		}
		return TouchInfo.None;
	}

	public static Vector3 GetTouchPosition (int i) {
		Vector2 position = Input.GetTouch(i).position;
		return new Vector3(position.x, position.y, 0);
	}
}
