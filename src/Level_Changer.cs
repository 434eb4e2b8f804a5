/*
 * Runs the gameplay HUD and the end-of-level flow: a countdown timer, the saved coin score, pause
 * and help dialogs, result panels and scene loading. Start freezes the game with timeScale 0 until
 * a dialog button restores it, and Update counts down only while time is running. When the
 * countdown reaches zero, it reports a failure through LevelCompleted. LevelCompleted also handles
 * success requests routed from Level_Manager.LevelEnd. Score and unlock progress are stored in
 * PlayerPrefs under keys defined on Level_Manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_Changer : MonoBehaviour {

    static Level_Changer _instance;
    /// <summary>
    /// Finds the scene's Level_Changer on first access and caches it; it stays null if none exists.
    /// </summary>
    public static Level_Changer instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType<Level_Changer>();
            }
            return _instance;
        }
    }

    public Text timeText;
    public Text scoreText;
    public GameObject[] removeaddbuttons;
    public GameObject Next;
    [Header("UI Panles")]
    public GameObject[] panels;
    [Header("Level Failed Scenerios")]
    public GameObject[] LevelFailedScenerios;
    [Header("UI Mask")]
    public GameObject mask;
    [Header("Objective Panel")]
    public Text objectiveText;
    public string[] objectiveTexts;
    [Header("End Table Texts")]
    public Text totalText;
    public Text unitDestroyedText;
    public Text rewardText;
    public Text coinsText;
    [Header("Loading Image")]
    public GameObject loadingImage;
    public Text loadingCounter;
    public Slider[] loadingSlider;
    AsyncOperation loading;

    [Header("Camera Listner")]
    public AudioListener mainListner;

    Level_Manager _manager;
    bool levelend;
    float levelTime;
    /// <summary>
    /// Keeps the time scale from before pausing, so unpausing restores it.
    /// </summary>
    float localTimescale = 1f;


    // Use this for initialization
    void Start() {
        _manager = Level_Manager.instance;
        Level_Manager.time = 0f;
        // Level length in seconds for the current level index, taken from Level_Manager's
        // per-level settings.
        levelTime = _manager.env_Objects[Level_Manager.levels].levelTime;
        if (PlayerPrefs.GetInt(Level_Manager.rateus, 0) == 0) {
            PlayerPrefs.SetInt(Level_Manager.rateus, 0);
        }
        if (PlayerPrefs.GetString(Level_Manager.isRated, "no") != "yes") {
            PlayerPrefs.SetString(Level_Manager.isRated, "no");
        }
        if (Level_Manager.levels >= Level_Manager.Total_Levels) {
            Next.SetActive(false);
        }
        // The panel text is read from MissionDescription by level index; objectiveTexts only
        // decides whether the panel is shown.
        if (objectiveText && objectiveTexts.Length > 0) {
            objectiveText.text = MissionDescription.Objective_Text[Level_Manager.levels];
            panels[8].SetActive(true);
        }
        if (scoreText) {
            scoreText.text = PlayerPrefs.GetInt(Level_Manager.money, 0).ToString("0000");
        }
        if (PlayerPrefs.GetInt(Level_Manager.isSound_Disable, 0) == 0) {
            AudioListener.volume = 1;
        }
        else {
            AudioListener.volume = 0;
        }
        // Gameplay starts frozen; OK_run, the help toggle or resume set timeScale back to 1.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update() {
        if (Time.timeScale > 0) {
            timeManager();
        }
    }

    public void LevelCompleted(int Score = 0, bool Levelcomp = false, int failScenerio = 0) {
        _manager.FadeIn();
        print("Level Ended");
        _manager.audio.BGMusic.GetComponent<AudioSource>().Stop();
        // Failure shows panels 1 and 7 and success shows panels 2 and 6; panel 5 is shown in both
        // branches below.
        panels[1].SetActive(!Levelcomp);
        panels[7].SetActive(!Levelcomp);
        panels[2].SetActive(Levelcomp);
        panels[6].SetActive(Levelcomp);

        if (Levelcomp) {
            // The final score adds the level's reward. For example, 200 plus a reward of 300 shows
            // 0500 and adds 500 to the stored money.
            int score = Score + MissionDescription.rewards[Level_Manager.levels];
            scoreText.text = score.ToString("0000");
            PlayerPrefs.SetInt(Level_Manager.money, PlayerPrefs.GetInt(Level_Manager.money, 0) + score);
            coinsText.text = PlayerPrefs.GetInt(Level_Manager.money, 0).ToString("0000");
            // Unlocks the next level only when this level is the furthest one unlocked. At level
            // index 2 with 3 unlocked, the count becomes 4; replaying an earlier level changes
            // nothing.
            if (PlayerPrefs.GetInt(UI_Handler.UnlockedLevels) == Level_Manager.levels + 1) {
                PlayerPrefs.SetInt(UI_Handler.UnlockedLevels, Level_Manager.levels + 2);
            }
            print("Level Complete Panel");
            panels[5].SetActive(true);
        }
        else {
            print("Level Failed Panel");
            panels[5].SetActive(true);
            // Shows only the scenario whose index equals failScenerio; an index outside the array,
            // such as -1, hides them all.
            for (int i = 0; i < LevelFailedScenerios.Length; i++) {
                LevelFailedScenerios[i].SetActive(i == failScenerio);
            }
        }
        // Stops gameplay behind the result panels; LoadLevel sets timeScale back to 1 before
        // loading.
        Time.timeScale = 0;
    }

    public void LevelFailed(int LevelFailed = 0) {
        print("Level Failed");
        panels[1].SetActive(true);
        for (int i = 0; i < LevelFailedScenerios.Length; i++) {
            LevelFailedScenerios[i].SetActive(i == LevelFailed);
        }
        Time.timeScale = 0;
    }

    /// <summary>
    /// Adds to the persisted money at once, so objective rewards stay saved even if the level later
    /// fails.
    /// </summary>
    public void UpdateScore(int score) {
        PlayerPrefs.SetInt(Level_Manager.money, PlayerPrefs.GetInt(Level_Manager.money, 0) + score);
        scoreText.text = PlayerPrefs.GetInt(Level_Manager.money, 0).ToString("0000");
    }

    void timeManager() {
        // Remaining seconds, also published through the static Level_Manager.time.
        Level_Manager.time = levelTime - Time.timeSinceLevelLoad;
        if (Level_Manager.time > 0) {
            int minuteCounter = (int)Mathf.Floor(Level_Manager.time / 60);
            // The cast applies before the modulo. For example, 125.7 seconds gives 2 minutes and
            // 125 % 60 = 5 seconds, shown as 02:05.
            int secondCounter = (int)Level_Manager.time % 60;

            timeText.text = minuteCounter.ToString("00") + ":" + secondCounter.ToString("00");
        }
        else if (!levelend) {
            timeText.text = "00:00";
            levelend = true;
            LevelCompleted(0, false, 1);
        }
    }

    public void LoadLevel(int i) {
        Level_Manager.levels = i;
        SceneManager.LoadScene("Gameplay");
    }

    public void OK_run(GameObject diag) {
        print("OK");
        diag.SetActive(false);
        mask.SetActive(false);
        Time.timeScale = 1f;
    }

    public void OnHelpClick() {
        if (!panels[4].activeInHierarchy) {
            panels[4].SetActive(true);
            Time.timeScale = 0;
            mask.SetActive(true);
        }
        else {
            panels[4].SetActive(false);
            Time.timeScale = 1;
            mask.SetActive(false);
        }
    }
    public void OnPauseClick() {
        if (!panels[0].activeInHierarchy) {
            panels[0].SetActive(true);
            // If pause is pressed while timeScale is 1, unpausing returns it to 1; OnResumeClick
            // instead always sets 1.
            localTimescale = Time.timeScale;
            Time.timeScale = 0;
            mask.SetActive(true);
            _manager.audio.BGMusic.GetComponent<AudioSource>().Stop();
        }
        else {
            panels[0].SetActive(false);
            Time.timeScale = localTimescale;
            mask.SetActive(false);
            _manager.audio.BGMusic.GetComponent<AudioSource>().Play();
        }
    }
    public void OnResumeClick() {
        panels[0].SetActive(false);
        Time.timeScale = 1;
        mask.SetActive(false);
        _manager.audio.BGMusic.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// The ad flag only adds a log line after the load is requested.
    /// </summary>
    public void OnRestartClick(bool ad) {
        SceneManager.LoadScene("Gameplay");
        if (ad) {
            Debug.Log("Restart Add");
        }
    }
    public void OnMainMenuClick(bool ad) {
        SceneManager.LoadScene("MainMenu");
        if (ad) {
            Debug.Log("MainMenu Add");
        }
    }
    public void OnNextCLilck() {
        // Stays on the last level: at index 9 with Total_Levels 10, the index is unchanged and the
        // same level reloads.
        if (Level_Manager.levels + 1 < Level_Manager.Total_Levels)
            Level_Manager.levels++;
        LoadLevel();
    }

    public void LoadLevel() {
        loadingImage.SetActive(true);
        StartCoroutine(LoadScene());
        // LevelCompleted left timeScale at 0, which would make Time.deltaTime zero and stop the
        // slider progress in LoadScene.
        Time.timeScale = 1;
    }


    IEnumerator LoadScene() {
        loading = SceneManager.LoadSceneAsync("Gameplay");
        // Holds the loaded scene back until the progress bars have filled.
        loading.allowSceneActivation = false;

        // Each slider gains 25 per second of the frames it is updated in, and the loop yields once
        // per slider. With one slider the bar passes 98 after about 4 seconds; with two it takes
        // about twice as long. Only slider 0 decides when the loop ends.
        do {
            for (int i = 0; i < loadingSlider.Length; i++) {
                if (loadingSlider[i])
                    loadingSlider[i].value = loadingSlider[i].value + 25 * Time.deltaTime;
                yield return null;
            }

        } while (loadingSlider[0].value <= 98);
        // Lets the preloaded scene activate, then sets every slider to 100.
        loading.allowSceneActivation = true;
        for (int i = 0; i < loadingSlider.Length; i++) {
            if (loadingSlider[i])
                loadingSlider[i].value = 100;
            yield return null;
        }
    }

    public void PauseClick_LogEvent(string type) {
    }
    public void LevelComplete_LogEvent(string type) {
    }
    public void LevelFail_LogEvent(string type) {
    }
    public void OnFeedback_Cick() {
    }
    public void OnReview_Cick() {
        // Stores "yes" under the rated key before opening the store page.
        PlayerPrefs.SetString(Level_Manager.isRated, "yes");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game&hl=en");
    }
}
