/*
 * Empty asset type, creatable from the PluggableAI menu and referenced by Zombie_Roar.
 */
using UnityEngine;


[CreateAssetMenu (menuName = "PluggableAI/Zombie_Sounds")]
public class Zombie_Sounds : ScriptableObject {

}
