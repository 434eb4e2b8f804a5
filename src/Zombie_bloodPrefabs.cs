/*
 * Asset listing blood particle prefabs and a single death particle prefab.
 */
using UnityEngine;


[CreateAssetMenu (menuName = "PluggableAI/Zombie_bloodPrefabs")]
public class Zombie_bloodPrefabs : ScriptableObject {
	public GameObject[] _bloodParticles;
	public GameObject deathParticle;
}
