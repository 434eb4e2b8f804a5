/*
 * Each frame casts a ray from the mouse into the scene, moves a marker to the hit point, spawns
 * the selected prefab there while the left button is held, and cycles the selection by key,
 * showing its index.
 */
using UnityEngine;

[System.Serializable]
public class Raycast : MonoBehaviour
{
public GameObject moveThis;
public RaycastHit hit;
public GameObject[] createThis;
public float cooldown;
public float changeCooldown;
public int selected;
public GUIText writeThis;

private float rndNr;

public virtual void Start ()
{
writeThis.text = selected.ToString();
}

public virtual void Update ()
{
	// Cooldowns tick down by frame time; each action runs again once its cooldown reaches zero.
	if(cooldown > 0.0f) {cooldown -= Time.deltaTime;}
	if(changeCooldown > 0.0f) {changeCooldown -= Time.deltaTime;}

	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

	if (Physics.Raycast(ray, out hit))
	{
	moveThis.transform.position = hit.point;
	
		if(Input.GetMouseButton(0) && cooldown <= 0.0f)
		{		
		Instantiate(createThis[selected], moveThis.transform.position, moveThis.transform.rotation);
		cooldown = 0.1f;
		}
		
	}

	if(Input.GetKeyDown("space") && changeCooldown <= 0.0f)
	{
	selected ++;
	// With three prefabs, index 3 wraps to 0.
	if(selected > createThis.Length - 1) { selected = 0;}
	writeThis.text = selected.ToString();
	changeCooldown = 0.1f;
	}
	
	if(Input.GetKeyDown(KeyCode.UpArrow) && changeCooldown <= 0.0f)
	{
	selected ++;
	if(selected > createThis.Length - 1) { selected = 0;}
	writeThis.text = selected.ToString();
	changeCooldown = 0.1f;
	}
	
	if(Input.GetKeyDown(KeyCode.DownArrow) && changeCooldown <= 0.0f)
	{
	selected --;
	// Stepping below zero wraps to the last index.
	if(selected < 0) {selected = createThis.Length - 1;}
	writeThis.text = selected.ToString();
	changeCooldown = 0.1f;
	}
}
}
