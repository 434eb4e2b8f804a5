// Shows a damage number, then removes itself.
using UnityEngine;
using UnityEngine.UI;

public class Hitpoint_Canvas : MonoBehaviour {
	public float lifetime = 1f;

	void Show(int damage) {
		GetComponentInChildren<Text>().text = damage.ToString();
		Destroy(gameObject, lifetime);
	}
}
