using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the menu scene. It switches between the panels in UI by fixed index, keeps progress and
/// settings in PlayerPrefs, steers the camera toward the selected vehicle and loads the "Gameplay"
/// scene asynchronously.
/// </summary>
public class UI_Handler : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key holding the count of unlocked levels. Onlevel_select only lets a level index
    /// through while it is below this count, so the value 1 stored in Start unlocks index 0 alone.
    /// </summary>
    public static string UnlockedLevels = "unlockedlevel";
    /// <summary>
    /// PlayerPrefs keys indexed by Level_Manager.vehicle or character, where a stored 1 means
    /// unlocked. NextShip and PrevShip wrap by shipsPositions.Length, so that array must not be
    /// longer than this one.
    /// </summary>
    public static string[] UnlockedCharacters = { "c1", "c2", "c3", "c4" };
    /// <summary>
    /// PlayerPrefs keys indexed by Level_Manager.weapons in OnWeaponSelect, where a stored 1 marks
    /// that weapon unlocked.
    /// </summary>
    public static string[] UnlockedWeapons = { "w1", "w2", "w3", "w4" };
    /// <summary>
    /// PlayerPrefs key for the control scheme, where 0 is drag and 1 is tilt. ToggleDrag and
    /// ToggleTilt write it, and Update reads it every frame to pick the two button sprites.
    /// </summary>
    public static string controlUsed = "controlUsed";
    public static bool firstTime = true;

    /// <summary>
    /// Panels addressed by fixed index: 0 is where the back buttons return, 1 is level selection, 2
    /// is vehicle/character selection, 3 is weapon selection, 4 is the store and 5 is settings, so
    /// at least six entries are needed.
    /// </summary>
    public GameObject[] UI;
    /// <summary>
    /// Every entry is rewritten each frame with the money value padded to four digits, so 37 shows
    /// as "0037".
    /// </summary>
    public Text[] moneyText;

    [Header("Level Selection")]
    public Button[] LevelDefault;
    public GameObject[] LevelImages;
    public GameObject[] pressedImages;

    [Header("Character Selection")]
    public GameObject[] Cars;
    public Transform cameraTransform;
    /// <summary>
    /// One camera target per vehicle, indexed by Level_Manager.vehicle.
    /// </summary>
    public Transform[] shipsPositions;

    public GameObject soldierCharacter;

    private CameraController cameraController;
    /// <summary>
    /// Last vehicle index seen unlocked. OnBack_Character_Clicked falls back to it when the player
    /// leaves while a locked vehicle is shown.
    /// </summary>
    private int shipIndex;
    private float distance;
    private Quaternion targetRotation;

    [Header("Weapon Selection")]
    public GameObject soldierWeapon;

    [Header("Setting Selection")]
    public GameObject soundOn;
    public GameObject soundOff;
    public Slider soundSlider;
    [Space]
    public Image Drag;
    public Image Tilt;

    [Header("Active and InActive Sprites")]
    public Sprite DragOn;
    public Sprite DragOff;
    public Sprite TiltOn;
    public Sprite TiltOff;

    [Header("Loading")]
    public Text loadingCounter;
    public Slider[] loadingSlider;
    /// <summary>
    /// Async load handle kept with activation off until the loading sliders fill.
    /// </summary>
    private AsyncOperation loading;

    [Header("Exit Dialog")]
    public GameObject exitDialog;
    public GameObject privacyBTN;
    public GameObject mask;

    [Header("Locked Panels")]
    public GameObject loadingImage;
    public GameObject lockPanel;
    public GameObject characterLockPanel;
    public GameObject weaponlockPanel;
    public GameObject Removeaddbutton;

    private bool play;

    private static UI_Handler _instance;

    /// <summary>
    /// Finds the first UI_Handler in the scene on first access and caches it, returning null if
    /// there is none.
    /// </summary>
    public static UI_Handler instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<UI_Handler>();

            return _instance;
        }
    }

    void Awake()
    {
        // cameraTransform must carry a CameraController, because Update uses it from the first
        // frame.
        cameraController = cameraTransform.GetComponent<CameraController>();
    }

    // Use this for initialization
    void Start()
    {
        // Time.deltaTime scales with timeScale, so resetting it lets the camera flight and the
        // loading coroutine advance.
        Time.timeScale = 1;

        // The -1 default detects a missing key, so the balance is set to 0 only when nothing is
        // stored yet.
        if (PlayerPrefs.GetInt(Level_Manager.money, -1) == -1)
        {
            PlayerPrefs.SetInt(Level_Manager.money, 0);
        }
        exitDialog.SetActive(false);

        privacyBTN.SetActive(true);
        loadingImage.SetActive(false);

        // First-launch seeding: one unlocked level and the first character unlocked.
        if (PlayerPrefs.GetInt(UI_Handler.UnlockedLevels, 0) == 0)
        {
            PlayerPrefs.SetInt(UI_Handler.UnlockedLevels, 1);
        }

        if (PlayerPrefs.GetInt(UI_Handler.UnlockedCharacters[0], 0) == 0)
        {
            PlayerPrefs.SetInt(UI_Handler.UnlockedCharacters[0], 1);
        }

        // These branches only store 0 when the read value is already 0, which creates each key
        // with its default of sound on and drag control.
        if (PlayerPrefs.GetInt(Level_Manager.isSound_Disable, 0) == 0)
        {
            PlayerPrefs.SetInt(Level_Manager.isSound_Disable, 0);
        }

        if (PlayerPrefs.GetInt(controlUsed, 0) == 0)
        {
            PlayerPrefs.SetInt(controlUsed, 0);
        }

        // When Level_Manager.levelslection is set, the menu opens straight at level selection, and
        // clearing the flag makes that happen once per setting.
        if (Level_Manager.levelslection == true)
        {
            OnPlayClicked(false);
            Level_Manager.levelslection = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < moneyText.Length; i++)
        {
            moneyText[i].text = PlayerPrefs.GetInt(Level_Manager.money, 0).ToString("0000");
        }

        // Flooring makes the hand-off compare whole units: 10.7 becomes 10, which with an orbit
        // distance of 10 hands over to the controller.
        distance = Mathf.Floor(Vector3.Distance(cameraTransform.position, shipsPositions[Level_Manager.vehicle].position));

        // While the camera is farther than the orbit distance, the controller is off and the
        // camera flies at 200 units per second while turning toward the target. Once it is close
        // enough, the controller orbits the new target, and picking another vehicle restarts the
        // flight.
        if (distance > cameraController.orbitSettings.distance)
        {
            cameraController.enabled = false;
            cameraTransform.position = Vector3.MoveTowards(cameraTransform.position, shipsPositions[Level_Manager.vehicle].position, Time.deltaTime * 200);
            targetRotation = Quaternion.LookRotation(shipsPositions[Level_Manager.vehicle].position - cameraTransform.position);
            cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, targetRotation, Time.deltaTime * 3);
        }
        else
        {
            cameraController.enabled = true;
            cameraController.target = shipsPositions[Level_Manager.vehicle];
        }

        // Listener volume, slider and icons are reapplied from the stored flag every frame.
        if (PlayerPrefs.GetInt(Level_Manager.isSound_Disable, 0) == 1)
        {
            AudioListener.volume = 0;
            soundSlider.value = 0;
            soundOff.SetActive(true);
            soundOn.SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            soundSlider.value = 1;
            soundOff.SetActive(false);
            soundOn.SetActive(true);
        }

        if (PlayerPrefs.GetInt(controlUsed, 0) == 0)
        {
            Drag.sprite = DragOn;
            Tilt.sprite = TiltOff;
        }
        else
        {
            Drag.sprite = DragOff;
            Tilt.sprite = TiltOn;
        }
    }

    public void OnExitClick()
    {
        print("In exit");
        UnityFacade.instance().quit();
    }

    /// <summary>
    /// The ad argument is not read. The call hides panel 0 and the privacy button and shows level
    /// selection.
    /// </summary>
    public void OnPlayClicked(bool ad)
    {
        UI[0].SetActive(false);
        UI[1].SetActive(true);
        privacyBTN.SetActive(false);
    }

    /// <summary>
    /// Steps the level with wrap-around across five levels. From 4, +1 gives 5, and subtracting 5
    /// gives 0; from 0, -1 gives -1, and adding 5 gives 4. Only one wrap is applied, so an index
    /// from -5 to 5 keeps the result in 0..4.
    /// </summary>
    public void Level_Next(int index)
    {
        int indx = Level_Manager.levels + index;

        if (indx >= 5)
        {
            indx -= 5;
        }
        else if (indx < 0)
        {
            indx += 5;
        }

        Debug.Log(indx + "   " + index, this);
        Onlevel_click(indx);
    }

    int last_level = 0;

    /// <summary>
    /// Shows only the highlight and preview at the chosen index, and an index past the arrays
    /// leaves them all hidden.
    /// </summary>
    public void Onlevel_click(int level)
    {
        Level_Manager.levels = level;

        for (int i = 0; i < pressedImages.Length; i++)
        {
            pressedImages[i].SetActive(i == Level_Manager.levels);
        }

        for (int i = 0; i < LevelImages.Length; i++)
        {
            LevelImages[i].SetActive(i == level);
        }

        last_level = level;
    }

    public void OnBackLevelClicked()
    {
        UI[1].SetActive(false);
        UI[0].SetActive(true);
        privacyBTN.SetActive(true);
    }

    /// <summary>
    /// An index below the unlocked count and not negative loads the level. Any other index that is
    /// not negative opens the lock panel, and a negative one does nothing.
    /// </summary>
    public void Onlevel_select()
    {
        if (Level_Manager.levels < PlayerPrefs.GetInt(UI_Handler.UnlockedLevels))
        {
            if (Level_Manager.levels > -1)
            {
                UI[1].SetActive(false);
                print("level" + Level_Manager.levels);
                LoadLevel();
            }
        }
        else
        {
            lockPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Wraps past the last vehicle to 0. shipIndex follows only an unlocked vehicle, so a locked
    /// one can be previewed but not kept.
    /// </summary>
    public void NextShip()
    {
        Level_Manager.vehicle++;
        Level_Manager.vehicle = (Level_Manager.vehicle < shipsPositions.Length) ? Level_Manager.vehicle : Level_Manager.vehicle - shipsPositions.Length;

        if (PlayerPrefs.GetInt(UI_Handler.UnlockedCharacters[Level_Manager.vehicle]) == 1)
        {
            shipIndex = Level_Manager.vehicle;
        }
    }

    /// <summary>
    /// Wraps below 0 to shipsPositions.Length - 1.
    /// </summary>
    public void PrevShip()
    {
        Level_Manager.vehicle--;
        Level_Manager.vehicle = (Level_Manager.vehicle >= 0) ? Level_Manager.vehicle : Level_Manager.vehicle + shipsPositions.Length;

        if (PlayerPrefs.GetInt(UI_Handler.UnlockedCharacters[Level_Manager.vehicle]) == 1)
        {
            shipIndex = Level_Manager.vehicle;
        }
    }

    public void OnShipNavigation()
    {
        UI[0].SetActive(false);
        UI[2].SetActive(true);
    }

    /// <summary>
    /// Leaving on a locked vehicle restores the last unlocked one.
    /// </summary>
    public void OnBack_Character_Clicked()
    {
        if (PlayerPrefs.GetInt(UI_Handler.UnlockedCharacters[Level_Manager.vehicle]) == 0)
        {
            Level_Manager.vehicle = shipIndex;
        }

        UI[2].SetActive(false);
        UI[0].SetActive(true);
    }

    /// <summary>
    /// An unlocked vehicle is recorded and leads to level selection, while a locked one opens the
    /// lock panel.
    /// </summary>
    public void OnShipSelect()
    {
        if (PlayerPrefs.GetInt(UI_Handler.UnlockedCharacters[Level_Manager.vehicle]) == 1)
        {
            shipIndex = Level_Manager.vehicle;
            UI[2].SetActive(false);
            UI[1].SetActive(true);
        }
        else
        {
            characterLockPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Checks Level_Manager.character rather than vehicle. When locked, the soldier model is
    /// hidden, and OnOk_Click shows it again while panel 2 is active.
    /// </summary>
    public void OnCharacterSelect()
    {
        if (PlayerPrefs.GetInt(UI_Handler.UnlockedCharacters[Level_Manager.character]) == 1)
        {
            UI[2].SetActive(false);
            UI[3].SetActive(true);
            soldierWeapon.SetActive(true);
        }
        else
        {
            characterLockPanel.SetActive(true);
            soldierCharacter.SetActive(false);
        }
    }

    public void OnBack_Weapon_Clicked()
    {
        UI[3].SetActive(false);
        UI[2].SetActive(true);
        soldierCharacter.SetActive(true);
    }

    /// <summary>
    /// An unlocked weapon starts loading. When locked, the model is hidden under the lock panel,
    /// and OnOk_Click restores it while panel 3 is active.
    /// </summary>
    public void OnWeaponSelect()
    {
        if (PlayerPrefs.GetInt(UI_Handler.UnlockedWeapons[Level_Manager.weapons]) == 1)
        {
            UI[3].SetActive(false);
            soldierWeapon.SetActive(false);
            LoadLevel();
        }
        else
        {
            soldierWeapon.SetActive(false);
            weaponlockPanel.SetActive(true);
        }
    }

    public void LoadLevel()
    {
        loadingImage.SetActive(true);
        StartCoroutine(LoadScene());
    }

    /// <summary>
    /// Each slider grows by 15 per second, with a frame yielded after each slider, so with n
    /// sliders each one steps once every n frames. Activation waits until the first slider passes
    /// 98, then all sliders are set to 100. loadingSlider needs at least one entry because index 0
    /// is read unchecked.
    /// </summary>
    IEnumerator LoadScene()
    {
        loading = SceneManager.LoadSceneAsync("Gameplay");
        loading.allowSceneActivation = false;

        while (true)
        {
            for (int i = 0; i < loadingSlider.Length; i++)
            {
                if (loadingSlider[i])
                {
                    loadingSlider[i].value += 15f * Time.deltaTime;
                }

                yield return null;
            }

            if (loadingSlider[0].value > 98f)
            {
                loading.allowSceneActivation = true;
                for (int i = 0; i < loadingSlider.Length; i++)
                {
                    if (loadingSlider[i])
                    {
                        loadingSlider[i].value = 100f;
                    }
                    yield return null;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Panel index that Store_Close returns to.
    /// </summary>
    int UI2Store;

    /// <summary>
    /// Store_Open hides the calling panel and both models, and Store_Close must follow with the
    /// same remembered index.
    /// </summary>
    public void Store_Open(int previous)
    {
        UI2Store = previous;
        soldierCharacter.SetActive(false);
        soldierWeapon.SetActive(false);
        UI[UI2Store].SetActive(false);
        UI[4].SetActive(true);
    }

    /// <summary>
    /// The soldier model is shown only when returning to panel 2, and the weapon model only when
    /// returning to panel 3.
    /// </summary>
    public void Store_Close()
    {
        UI[UI2Store].SetActive(true);
        soldierCharacter.SetActive(2 == UI2Store);
        soldierWeapon.SetActive(3 == UI2Store);
        UI[4].SetActive(false);
    }


    public void Buy_RemoveAds()
    {
      
    }
   

    public void Buy_UnlockLevels()
    {
    }

    public void Buy_UnlockCharacter()
    {
    }

    public void Buy_UnlockWeapons()
    {
    }

    public void Buy_UnlockAll()
    {
    }

    public void OnSettingOpen()
    {
        UI[0].SetActive(false);
        UI[5].SetActive(true);
    }

    public void OnSettingBack()
    {
        UI[0].SetActive(true);
        UI[5].SetActive(false);
    }

    /// <summary>
    /// Bases the toggle on the current volume and stores the result, because Update resets the
    /// state from PlayerPrefs on the next frame.
    /// </summary>
    public void ToggleSound()
    {
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
            soundSlider.value = 0;
            PlayerPrefs.SetInt(Level_Manager.isSound_Disable, 1);
            soundOff.SetActive(true);
            soundOn.SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            soundSlider.value = 1;
            PlayerPrefs.SetInt(Level_Manager.isSound_Disable, 0);
            soundOff.SetActive(false);
            soundOn.SetActive(true);
        }
    }

    /// <summary>
    /// Stores 0 so Update keeps drag shown as active.
    /// </summary>
    public void ToggleDrag()
    {
        Drag.sprite = DragOn;
        Tilt.sprite = TiltOff;
        Debug.Log("Drag Pressed " + Drag.sprite + " " + Tilt.sprite, this);
        PlayerPrefs.SetInt(UI_Handler.controlUsed, 0);
    }

    /// <summary>
    /// Stores 1 so Update keeps tilt shown as active.
    /// </summary>
    public void ToggleTilt()
    {
        Drag.sprite = DragOff;
        Tilt.sprite = TiltOn;
        Debug.Log("Tilt Pressed " + Drag.sprite + " " + Tilt.sprite, this);
        PlayerPrefs.SetInt(UI_Handler.controlUsed, 1);
    }

    public void OnMoreApps()
    {
    }

    public void OnRateUs()
    {
    }

    /// <summary>
    /// exit dialog management
    /// </summary>
    public void OnYes()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    // no button --> on exit dialog close
    public void OnNo()
    {
        exitDialog.SetActive(false);
    }

    /// <summary>
    /// Closes a lock popup and shows the model again for whichever selection panel is still active.
    /// </summary>
    public void OnOk_Click(GameObject ok)
    {
        ok.SetActive(false);
        if (UI[2].activeInHierarchy) soldierCharacter.SetActive(true);
        if (UI[3].activeInHierarchy) soldierWeapon.SetActive(true);
    }

    public void OnOk_Click_Car(GameObject ok)
    {
        ok.SetActive(false);
    }

    public void Restore()
    {
    }

}
