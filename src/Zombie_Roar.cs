/*
 * Asset holding a roar radius limit, its margin, and a Zombie_Sounds reference.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Zombie_Roar")]
public class Zombie_Roar : ScriptableObject {

    public float radiusMaxLimit;
    public float radiusMaxLimitMargin;
    public Zombie_Sounds _roarSounds;
}
