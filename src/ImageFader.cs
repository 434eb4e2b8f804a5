// Fades this object's Image alpha in, out, or in then out, in unscaled time.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageFader : MonoBehaviour {
	public float duration = 1f;
	Coroutine fade;

	public void StartFadeIn() { Run(0f, 1f, false); }
	public void StartFadeOut() { Run(1f, 0f, false); }
	public void StartFadeIn_Out() { Run(0f, 1f, true); }

	void Run(float from, float to, bool back) {
		// Stopping the running fade first keeps two coroutines from writing the alpha at once.
		if (fade != null)
			StopCoroutine(fade);
		fade = StartCoroutine(Fade(from, to, back));
	}

	IEnumerator Fade(float from, float to, bool back) {
		Image img = GetComponent<Image>();
		// With back, a second pass swaps from and to, so StartFadeIn_Out goes 0 to 1 and then 1 to
		// 0; unscaled time keeps fades running at timeScale 0.
		for (int i = back ? 2 : 1; i > 0; i--) {
			for (float t = 0f; t < duration; t += Time.unscaledDeltaTime) {
				SetAlpha(img, Mathf.Lerp(from, to, t / duration));
				yield return null;
			}
			// The loop stops short of t = duration, so the end alpha is set exactly here.
			SetAlpha(img, to);
			float s = from; from = to; to = s;
		}
	}

	void SetAlpha(Image img, float a) {
		Color c = img.color;
		c.a = a;
		img.color = c;
	}
}
