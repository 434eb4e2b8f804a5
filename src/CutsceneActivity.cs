// Sets and clears bools on this object's Animator.
using UnityEngine;

public class CutsceneActivity : MonoBehaviour {
	public void SetBool(string name) {
		GetComponent<Animator>().SetBool(name, true);
	}

	public void ResetBool(string name) {
		GetComponent<Animator>().SetBool(name, false);
	}
}
