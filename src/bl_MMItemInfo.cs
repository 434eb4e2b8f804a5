using UnityEngine;

/// <summary>
/// One minimap marker. Unset fields keep their defaults: size 12, white at 0.95 alpha, fade effect,
/// not interactable.
/// </summary>
public class bl_MMItemInfo
{

    public Vector3 Position; //position of dynamic points, you can assign or retrive it via script
    public Transform Target; //you can assign traget only if you want this item like child of target(can't follow the target only stay like child, if you want action with this, please use bl_MMObjetive instead)
    public bool Interactable = false; //can you interact with the item?
    public Sprite Sprite; //you can assign a different sprite to item
    public float Size = 12f; //you can assign a size of item
    public Color Color = new Color(1, 1, 1, 0.95f); //color different for the item
    public ItemEffect Effect = ItemEffect.Fade; //item effect when item spawn

    /// <summary>
    /// Crate a MMItemInfo class.
    /// </summary>
    /// <param name="position"></param>
    public bl_MMItemInfo(Vector3 position)
    {
        // Only Position is set here, so Target stays null.
        this.Position = position;
    }

    /// <summary>
    /// Create a MMItemInfo class optional when you have a transform target
    /// </summary>
    /// <param name="target"></param>
    public bl_MMItemInfo(Transform target)
    {
        // Only Target is set here, so Position stays at Vector3.zero.
        this.Target = target;
    }

}
