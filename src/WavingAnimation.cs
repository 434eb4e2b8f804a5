/*
 * Each frame, moves the material's _WaveAndDistance x up and y down by random steps scaled by its
 * w component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WavingAnimation : MonoBehaviour {
	public virtual void Start (){
	}
	
	public virtual void Update (){
		Vector4 wav = GetComponent<Renderer>().material.GetVector("_WaveAndDistance");
		float maxdist = wav.w;
		// Each step is at most deltaTime*0.1*w; with w = 10 and deltaTime = 0.02, that is up to
		// 0.02 per frame.
		wav.x += Time.deltaTime*0.1f*maxdist*UnityEngine.Random.value;
		wav.y -= Time.deltaTime*0.1f*maxdist*UnityEngine.Random.value;
		GetComponent<Renderer>().material.SetVector("_WaveAndDistance", wav);
	}
	
	public virtual void Main (){
	}
	
}
