// Stand-in for the UI toolkit package: finds the camera that draws a layer.
using UnityEngine;

public static class NGUITools {
	public static Camera FindCameraForLayer(int layer) {
		foreach (Camera c in Object.FindObjectsOfType<Camera>())
			if ((c.cullingMask & (1 << layer)) != 0)
				return c;
		return null;
	}
}
