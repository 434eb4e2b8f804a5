// A crop field: sets crop status and harvests ripe crops near a working harvester.
using UnityEngine;

public class Field_Manager : MonoBehaviour {
	public GameObject[] crops;
	public float reach = 3f;
	CropStatus status;
	int harvested;

	public float CurrentProgress {
		// Percent harvested: 4 of 10 crops gives 40, and no crops gives 0 instead of dividing by
		// zero.
		get { return crops.Length > 0 ? harvested * 100f / crops.Length : 0f; }
	}

	public void SetStatus(CropStatus s) {
		status = s;
		// Harvested hides every crop and counts them all; any other status shows them all and
		// resets the count.
		harvested = s == CropStatus.Harvested ? crops.Length : 0;
		foreach (GameObject c in crops)
			c.SetActive(s != CropStatus.Harvested);
	}

	void Update() {
		if (status != CropStatus.Ripe)
			return;
		foreach (FarmingMachinery m in FindObjectsOfType<FarmingMachinery>()) {
			if (!m.isWorking || m._machineType != MachineType.Harvester)
				continue;
			foreach (GameObject c in crops) {
				// activeSelf keeps a crop from being counted twice; with reach 3, a harvester
				// exactly 3 units away still takes it.
				if (c.activeSelf && Vector3.Distance(c.transform.position, m.transform.position) <= reach) {
					c.SetActive(false);
					harvested++;
				}
			}
		}
	}
}
