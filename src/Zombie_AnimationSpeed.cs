/*
 * Asset holding one speed value for each zombie animation state, from idle through eat.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Zombie_AnimationSpeed")]
public class Zombie_AnimationSpeed : ScriptableObject
{

    public float idle;
    public float walk;
    public float follow;
    public float attack;
    public float getHit;
    public float shout;
    public float death;
    public float eat;

}
