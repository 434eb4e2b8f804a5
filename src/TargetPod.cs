/*
 * Turns this object toward arrowTarget every frame and shows or hides guide arrows according to
 * the level number read from checkLevels. The tractor arrow first mirrors whether previousTarget
 * is inactive; the checks for levels 5 to 9 then run in order and overwrite those settings, so
 * their result is what stays for the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetPod : MonoBehaviour {
	
	public GameObject arrowTarget ;
	public GameObject previousTarget ;
	public GameObject arrowTractor ;
	public GameObject arrowHarvester ;
	public GameObject arrowCornHarvest;
	public GameObject changeTarget;
	
	public Level_Manager checkLevels;

	void Start () {
	
	}
	
	void Update () {
		
		transform.LookAt (arrowTarget.transform);
		
		if (previousTarget.activeInHierarchy == false) {
			arrowTractor.SetActive(true);
		} 
		else {
			arrowTractor.SetActive(false);
		}

		if (checkLevels.LevelNo == 5) {
				arrowHarvester.SetActive(true);
				arrowTractor.SetActive(false);
				previousTarget.SetActive(false);
				arrowCornHarvest.SetActive (false);
		} 
		
		if (checkLevels.LevelNo == 6) {
			arrowHarvester.SetActive (false);
			arrowTractor.SetActive (false);
			arrowCornHarvest.SetActive (false);

		}
		
		if (checkLevels.LevelNo == 7) {
			arrowHarvester.SetActive(false);
			arrowTractor.SetActive (false);
			previousTarget.SetActive (false);
			arrowCornHarvest.SetActive (true);

		}

		if (checkLevels.LevelNo == 8) {
			arrowHarvester.SetActive (false);
						if (previousTarget.activeInHierarchy == false) {
							arrowTractor.SetActive (true);
							previousTarget.SetActive (false);
							// While on level 8 with previousTarget inactive, this reassigns every
							// frame, so a target set through setarowtarget is replaced on the next
							// Update.
							arrowTarget = changeTarget;
			} 
			arrowCornHarvest.SetActive(false);
		}
		
		if (checkLevels.LevelNo == 9) {
			arrowHarvester.SetActive (true);
			arrowCornHarvest.SetActive (true);
			arrowTractor.SetActive (false);
			
		}

	}

	public void setarowtarget(GameObject setarrow) {
		arrowTarget = setarrow;
	}

}
