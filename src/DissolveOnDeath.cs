using UnityEngine;
using System.Collections;

public class DissolveOnDeath: MonoBehaviour
{
	Renderer[] bodyparts;
	public Material disolveMaterial;

	private float SliceVal;
	[Range(1f, 10f)]
	public float DesolveTime = 5;
	[Range(20f, 100f)]
	public float SmoothingFactor = 50;
	float wait;
	public float waitBeforeStart = 3;

	void Start()
	{
		// With DesolveTime 5 and SmoothingFactor 50: 0.1 s per step, slice rising 0.02 per step,
		// reaching 1 after 50 steps.
		wait = DesolveTime / SmoothingFactor;
		SliceVal = 1f / SmoothingFactor;

		bodyparts = GetComponentsInChildren<Renderer>();
	}

	public void DisolveOnDeath()
	{
		StartCoroutine(DissolveBodyParts());
	}

	void DestroyThis()
	{
		Destroy(gameObject, 0.1f);
	}

	IEnumerator DissolveBodyParts()
	{
		yield return new WaitForSeconds (waitBeforeStart);

		float val = SliceVal;
		while (DesolveTime > 0) 
		{
			foreach (Renderer part in bodyparts) 
			{				
				// The first step carries each part's texture over to the dissolve material; later
				// steps reuse the part's own copy instead of cloning the material again.
				if (val == SliceVal) {
					disolveMaterial.mainTexture = part.material.mainTexture;
					part.material = disolveMaterial;
				}
				part.material.SetFloat ("_SliceAmount", val);	
			}

			yield return new WaitForSeconds (wait);
			val += SliceVal;
			DesolveTime = DesolveTime - wait;
		}

		gameObject.SetActive (false);
		yield return null;
	}
}
