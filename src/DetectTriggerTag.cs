/*
 * Marks an objective point as complete when a matching machine reaches it. On enable, it moves the
 * level's Elemental onto this point and aims the arrow here. A listed-tag collider whose
 * FarmingMachinery type matches marks it done and hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DetectTriggerTag : MonoBehaviour
{    
	public List<string> tagtoDetect;

	GameObject Elemental;
	public MachineType machineType;
	public bool done;

	public bool HasDirection = true;

	void OnEnable()
	{		
		if (Level_Manager.instance.Elemental)
		{
			Elemental = Level_Manager.instance.Elemental;
			Elemental.transform.position = transform.position;
			Elemental.SetActive (true);
		}

		if (HasDirection)
		{
			Level_Manager.instance.UpdateDirectionalArrow(transform);
		}
	}

	void OnTriggerEnter(Collider other)
	{		
		if (tagtoDetect.Contains(other.tag) && !done)
		{			
			if (gameObject.activeInHierarchy) 
			{
				if (other.gameObject.GetComponent<FarmingMachinery> ()._machineType.Equals (this.machineType)) 
				{
					// Set before hiding, so later trigger contacts are ignored.
					done = true;
					gameObject.SetActive(false);
					if (Elemental) {
						Elemental.SetActive (false);
					}
					if (HasDirection) {
						Level_Manager.instance.DisableDirectionalArrow ();
					}
				}
			}
		}
	}

	void OnDisable()
	{
		// Skips when no manager instance exists.
		if (HasDirection && Level_Manager.instance != null )
		{
			Level_Manager.instance.DisableDirectionalArrow();
		}
	}

	/// <summary>
	/// Deactivating runs OnDisable, which clears the arrow, but the Elemental stays visible.
	/// </summary>
	public void Check_Completed()
	{
		done = true;
		gameObject.SetActive (false);
	}
  
}
