/*
 * Counts elapsed time every frame. Once that time passes delay (two seconds unless changed), it
 * activates the target object and its children.
 */
using UnityEngine;

[System.Serializable]
public class activateWithDelay : MonoBehaviour {

    public GameObject activateThis;
    public float delay;
    private float delayTime;

    public activateWithDelay()
    {
        delay = 2f;
    }

    // Update is called once per frame
    public virtual void Update () {
        delayTime += Time.deltaTime;
        // The timer is never reset, so after the delay the activation call repeats every frame.
        if (delayTime > delay)
        {
            activateThis.SetActiveRecursively(true);
        }
    }

    public virtual void Main () {
	
	}
}
