// Stand-in for the car controller package: control flag and follow camera.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
	public bool canControl;
}

public class RCC_Camera : MonoBehaviour {
	public GameObject playerCar;
	public Vector3 offset = new Vector3(0f, 3f, -8f);

	public void SetPlayerCar(GameObject car) {
		playerCar = car;
	}

	void Update() {
		if (!playerCar)
			return;
		Transform t = playerCar.transform;
		transform.position = t.position + t.rotation * offset;
		transform.LookAt(t);
	}
}
