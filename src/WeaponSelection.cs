/*
 * Drives a weapon-selection screen whose chosen index is shared with Level_Manager.weapons. Each
 * frame it reads that index back and eases four stat sliders toward the chosen weapon's values.
 * NextCharacter and PrevCharacter rotate the points list by one place and step the index with
 * wraparound over the weapons array.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponSelection : MonoBehaviour
{

	public GameObject[] weapons;
    public List<GameObject> points;
    [SerializeField]
    private int currentIndex;
    [Range (0.1f,1)]
    public float speed;

    public GameObject[] soldiers;
    [System.Serializable]
    public class SoldierWeapon
    {
       public GameObject[] weapons;
    }
    [Space]
    public SoldierWeapon[] soldiersWeapons;

    public Text SpecialisedName;
    public Text[] Logo;
    public Slider[] details;

    [System.Serializable]
    public class WeaponDetails
    {
        
        public string name;
        public string specialisedName;
        public float Hp;
        public float Armor;
        public float Speed;
        public float Turn;
    }

    public WeaponDetails[] weaponDetails;

    Animator anim;

    void OnEnable()
    {
    }
    void Update()
    {
        // The index is reread from Level_Manager.weapons every frame and must stay within
        // weaponDetails.
        currentIndex = Level_Manager.weapons;
        // Each frame the slider covers the fraction deltaTime*2 of its remaining gap, so it eases
        // toward the target. The details array needs at least four sliders, in the order Hp,
        // Armor, Speed, Turn.
        details[0].value = Mathf.Lerp(details[0].value, weaponDetails[currentIndex].Hp, Time.deltaTime * 2);
        details[1].value = Mathf.Lerp(details[1].value, weaponDetails[currentIndex].Armor, Time.deltaTime * 2);
        details[2].value = Mathf.Lerp(details[2].value, weaponDetails[currentIndex].Speed, Time.deltaTime * 2);
        details[3].value = Mathf.Lerp(details[3].value, weaponDetails[currentIndex].Turn, Time.deltaTime * 2);
    }
    public void NextCharacter()
    {
        GameObject go = points[points.Count - 1];

        // Rotates points right by one: the last entry is saved, the others shift up, and the saved
        // one goes to slot 0. For example, [A,B,C] becomes [C,A,B].
        for (int i = points.Count - 1; i > 0; i--)
        {
            print(i + "  " + (i - 1));
            points[i] = points[i - 1];
        }

        points[0] = go;
        // Wraps forward. With three weapons, index 2 becomes 0.
        Level_Manager.weapons = currentIndex = (currentIndex + 1) % weapons.Length;

    }
    public void PrevCharacter()
    {
        GameObject go = points[0];

        for (int i = 0; i < points.Count - 1; i++)
        {
            points[i] = points[i + 1];
        }

        points[points.Count - 1] = go;

        // C# % keeps the sign of the dividend, so 0 becomes -1 here. The next line then adds the
        // length, giving 2 for three weapons.
        currentIndex = (currentIndex - 1) % weapons.Length;
        Level_Manager.weapons = currentIndex = currentIndex >= 0 ? currentIndex : currentIndex + weapons.Length;
    }

}
