// Arrow that points at its current target.
using UnityEngine;

public class DirectionalArrow : MonoBehaviour {
	Transform target;

	public void UpdateTarget(Transform t) {
		target = t;
		gameObject.SetActive(true);
	}

	void Update() {
		if (target)
			transform.LookAt(target);
	}
}
