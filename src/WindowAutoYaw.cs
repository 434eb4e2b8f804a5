using UnityEngine;

/// <summary>
/// Convinience script that makes the selected window turn slightly to face the mouse.
/// It makes for a nice "reactive" experience.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	public int updateOrder = 0;
	public Camera uiCamera;
	public float yawAmount = 20f;

	Transform mTrans;

	/// <summary>
	/// Clears the yaw so a disabled window is left unturned.
	/// </summary>
	void OnDisable () { mTrans.localRotation = Quaternion.identity; }

	// Use this for initialization
	void OnEnable ()
	{ 
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		mTrans = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (uiCamera != null)
		{
			Vector3 pos = uiCamera.WorldToViewportPoint(mTrans.position);
			// Viewport x from 0 to 1 maps to -1 to 1, so x = 0.75 gives 0.5 * 20 = 10 degrees of
			// yaw.
			mTrans.localRotation = Quaternion.Euler(0f, (pos.x*2f-1f) * yawAmount, 0f);
		}
	}
}
