// A farm machine: its type, working state and particle effect.
using UnityEngine;

public class FarmingMachinery : MonoBehaviour {
	public MachineType _machineType;
	public bool isWorking;
	public GameObject particle;

	public void ChangeMachineStatus() {
		isWorking = !isWorking;
	}

	public void EnableParticle() {
		particle.SetActive(true);
	}
}
