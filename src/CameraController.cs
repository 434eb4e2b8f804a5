// Camera that orbits its target at a fixed distance.
using UnityEngine;

public class CameraController : MonoBehaviour {
	[System.Serializable]
	public class OrbitSettings {
		public float distance = 10f;
		public float speed = 10f;
	}

	public OrbitSettings orbitSettings = new OrbitSettings();
	public Transform target;

	public void ResetCamToForward() {
		transform.position = target.position - target.forward * orbitSettings.distance;
		transform.LookAt(target);
	}

	/// <summary>
	/// Turns the target-to-camera offset by speed degrees per second about the vertical axis, then
	/// resizes it to distance, so a camera at any distance snaps to the orbit radius; at speed 10 a
	/// full circle takes 36 s.
	/// </summary>
	void Update() {
		if (!target)
			return;
		Vector3 offset = Quaternion.Euler(0f, orbitSettings.speed * Time.deltaTime, 0f) * (transform.position - target.position);
		transform.position = target.position + offset.normalized * orbitSettings.distance;
		transform.LookAt(target);
	}
}
