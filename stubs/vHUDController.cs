// Stand-in for the HUD package: shows messages in HUD texts.
using UnityEngine;
using UnityEngine.UI;

public class vHUDController : MonoBehaviour {
	public static vHUDController instance;
	public Text[] messageTexts;

	void Awake() {
		instance = this;
	}

	public void SetMessage(string text, int index) {
		messageTexts[index].text = text;
	}
}
