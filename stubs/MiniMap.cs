// Stand-in for the minimap package: map manager, item creation and hit shake.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum ItemEffect { None, Fade }

public class bl_MMExampleManager : MonoBehaviour {
	public bl_MiniMap[] MiniMaps;
	public int currentMiniMap;

	public bl_MiniMap GetActiveMiniMap {
		get { return MiniMaps[currentMiniMap]; }
	}
}

public class bl_MiniMap : MonoBehaviour {
	public List<GameObject> Items = new List<GameObject>();
	public float shakeTime = 0.3f;
	public float shakeAmount = 5f;
	Coroutine shake;
	Vector3 origin;

	public GameObject CreateNewItem(bl_MMItemInfo info) {
		GameObject item = new GameObject("MiniMapItem");
		Image img = item.AddComponent<Image>();
		img.sprite = info.Sprite;
		img.color = info.Color;
		item.transform.localScale = Vector3.one * info.Size;
		if (info.Target)
			item.transform.SetParent(info.Target, false);
		else
			item.transform.position = info.Position;
		Items.Add(item);
		return item;
	}

	public void DoHitEffect() {
		if (shake != null)
			StopCoroutine(shake);
		else
			origin = transform.position;
		shake = StartCoroutine(Shake());
	}

	IEnumerator Shake() {
		for (float t = 0f; t < shakeTime; t += Time.deltaTime) {
			transform.position = origin + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
			yield return null;
		}
		transform.position = origin;
		shake = null;
	}
}
