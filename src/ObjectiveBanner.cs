// Objective banner that hides itself after a delay while timerDisable is set.
using UnityEngine;

public class ObjectiveBanner : MonoBehaviour {
	public bool timerDisable;
	public float hideDelay = 3f;

	void OnEnable() {
		Invoke("Hide", hideDelay);
	}

	void Hide() {
		if (timerDisable)
			gameObject.SetActive(false);
	}
}
