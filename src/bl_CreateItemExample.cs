using UnityEngine;

public class bl_CreateItemExample : MonoBehaviour
{
    bl_MMExampleManager exampler;
    bl_MiniMap MiniMap;

    void Start()
    {
        exampler = GetComponent<bl_MMExampleManager>();
        MiniMap = exampler.GetActiveMiniMap;
    }

    void Update()
    {
        // The minimap is fetched only in Start, so without one then, input is ignored from then
        // on.
        if (MiniMap == null)
            return;

        if (Input.GetButtonDown("Fire1"))
        {
            CreateItem();
        }
        /// you can shake the minimap with button
        if (Input.GetKeyDown(KeyCode.H))
        {
            MiniMap.DoHitEffect();
        }
    }

    void CreateItem()
    {
        Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // A click that hits no collider creates no item.
        if(Physics.Raycast(r, out hit))
        {
            Debug.DrawLine(r.origin, hit.point, Color.red);
            //create item at hit point
            //create a MiniMapItem object
            bl_MMItemInfo item = new bl_MMItemInfo(hit.point);
            //create a item in the minimap
            MiniMap.CreateNewItem(item);
        }
    }
}
