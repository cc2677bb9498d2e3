/*
 * Returns the current screen size in pixels as floats, read anew on every call.
 */
using UnityEngine;

public static class SetReso {

	public static float getResoWidth () {
		return Screen.width;
	}

	public static float getResoHeight () {
		return Screen.height;
	}
}
