/*
 * Per-scene manager that holds static game state and PlayerPrefs key names, which survive scene
 * loads. It also references the player vehicles, camera, UI, per-level environments and helper
 * managers. Awake enables only the environment for the static levels index and gives vehicle 0 the
 * camera and controls. Other scripts reach it through the cached instance to end levels, show
 * typed banner messages, spawn damage popups, count kills, and switch vehicles or directional
 * arrows. Ending a level waits two seconds before Level_Changer shows the results.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class Level_Manager : MonoBehaviour {

	public static bool LevelComplete = true;
	public static string isUp_Tutorial = "upTutorial";
	public static string isJump_Tutorial = "jumpTutorial";
	public static string changeLane_Tutorial = "changeLane";
	public static string isDown_Tutorial = "downTutorial";
	public static string isSound_Disable = "soundStatus";
	public static string rateus = "rateus";
	public static string isRated = "israted";
	public static string money = "money";
	/// <summary>
	/// Level count Level_Changer uses to hide the Next button and to cap level advancing.
	/// </summary>
	public const int Total_Levels = 10;
	/// <summary>
	/// Current level index; being static, it carries across scene reloads and selects the
	/// env_Objects entry.
	/// </summary>
	public static int levels;
	public static int vehicle;
	public static int character;
	public static int weapons;
	public static string Leaderboard = "leaderboard";

	public static int currentPlayer;
	/// <summary>
	/// Remaining level seconds, written each frame by Level_Changer's timer.
	/// </summary>
	public static float time;
	public static bool levelslection;
	static Level_Manager _instance;
	/// <summary>
	/// Finds and caches the scene's Level_Manager on first access; it stays null if none exists.
	/// </summary>
	public static Level_Manager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<Level_Manager>();
			}
			return _instance;
		}
	}

	[Header("Level No For Debuging")]
	public bool isDebuging;
	public int LevelNo;
	public int VehicleNo;

	[Header("Current Kill Count")]
	public int ShipsDestroyed;
	public int TanksDestroyed,AircraftCarrierDestroyed,OilTankersDestroyed;
	
	[Header("Player Gameobjects")]
	public int PlayerIndex;
	public GameObject player;
	public GameObject[] playerVehicles;
	public GameObject[] playerVehiclesCameraTarget;
	[Space]
	public GameObject playerCamera;
	[HideInInspector]
	public Camera _playerCamera;
	[Space]
	public GameObject[] playerUI;
	[Space]
	public GameObject[] playerTools;
	[Space]
	[Tooltip("Elemental Object To Show Destination")]
	public GameObject Elemental;

	[Header("Enemy Objects")]
	public GameObject currentEnemy;
	[Tooltip("Enemy Objects To Spawn")]
	public GameObject[] EnemyObjects;

	[Header("Level Objects With Setting")]
	public Level_Objects[] env_Objects;

	[Header("Canvas Hitpoint Prefab")]
	public GameObject hitpoint_Canvas;
	GameObject _hitpoint_Canvas;

	[HideInInspector]
	public bool UI_updated;
	public UI_Banner ObjBanner, TutorialBanner;

	[Header("Current Message Index")]
	public int index;
	public GameObject FadeImg;

	[Header("Attached Managers")]
	public DirectionalArrow[] directionalArrow;
	public AudioManager audio;
	public TimeManager _timeManager;
	[HideInInspector]
	public MobileControlsUI playerMobileControls;
	Animator fadeAnim;
	Coroutine bannerRoutine;

	[System.Serializable]
	public class LightSettings {
		[Tooltip("Sky Color in Ligthing")]
		public Color SkyColor;
		[Tooltip("Equator Color in Lighting")]
		public Color EquatorColor;
		[Tooltip("Ground Color In Lighting")]
		public Color GroundColor;
		[Tooltip("Skybox In Lighting")]
		public Material Skybox;
		[Tooltip("Sun In Lightng")]
		public Light DirectionalLight;
	}

	[System.Serializable]
	public class Level_Objects {
		public LightSettings light_setting;
		public GameObject EnvObject;
		public Transform player_SpawnPoint;
		[Tooltip("Max time for a level")]
		public float levelTime;
	}

	[System.Serializable]
	public class UI_Banner {
		public GameObject banner;
		public Text msg;
	}

	[Space]
	[HideInInspector]
	public Vector3 position = new Vector3(1000f, 1000f, 1000f);
	[HideInInspector]
	public Vector3 resetPosition = new Vector3(1000f, 1000f, 1000f);

	void Awake() {
		Initialize();
	}

	void Initialize() {
		// Resetting vehicle means each load begins with vehicle 0 active and controllable.
		vehicle = 0;
		time = 0;
		for (int i = 0; i < playerVehicles.Length; i++) {
			playerVehicles[i].SetActive(false);
		}

		player = playerVehicles[vehicle];
		player.SetActive(true);

		for (int i = 0; i < env_Objects.Length; i++) {
			// Enables only the environment whose index equals levels; a levels value past the
			// array leaves all of them disabled.
			env_Objects[i].EnvObject.SetActive(levels == i);
		}

		_playerCamera = playerCamera.GetComponent<Camera>();

		// Falls back to a child Camera when the camera object itself has none.
		if (!_playerCamera)
			_playerCamera = playerCamera.GetComponentInChildren<Camera>();
		CycleVehicles(vehicle);
		Load_CanvasPrefabs();
	}

	void ResetCamera() {
		playerCamera.GetComponent<CameraController>().ResetCamToForward();
	}

	void Load_CanvasPrefabs() {
		// An inactive template under playerUI[1]; ShowDamageOnCanvas clones it for each hit.
		_hitpoint_Canvas = Instantiate(hitpoint_Canvas, playerUI[1].transform);
		_hitpoint_Canvas.SetActive(false);
	}

	public void LevelEnd(int Score, bool complete, int failScenerio) {
		StartCoroutine(Send_LevelComplete(Score, complete, failScenerio));
	}

	IEnumerator Send_LevelComplete(int Score, bool complete, int failScenerio) {
		// WaitForSeconds uses scaled time, so the delay only runs out while timeScale is above
		// zero.
		yield return new WaitForSeconds(2f);
		Level_Changer.instance.LevelCompleted(Score, complete, failScenerio);
	}

	public void Load_level(int level) {
		levels = level;
		SceneManager.LoadScene("Gameplay_city");
	}

	public void Start_Manager() {
		// Loads the level through Scene after a 0.3 second delay.
		Invoke("Scene", 0.3f);
	}

	void Scene() {
		Load_level(levels);
	}

	public void Next() {
		// Wraps after index 4: levels 4 becomes 0, whatever Total_Levels is.
		levels = levels + 1 >= 5 ? 0 : levels + 1;
		print(levels);
		SceneManager.LoadScene("Gameplay");
	}

	public void ShowUI_Banners(string obj = null, string tutorial = null, string message = null) {
		// The task-complete sound plays only if the previous banner sequence finished; an
		// interrupted sequence leaves UI_updated false.
		if (UI_updated)
			audio.PlayButtonSound("TaskComplete");
		UI_updated = false;
		StopCoroutine("Show_UI_Banners_Co");
		// Stops a running sequence through its stored handle and hides both banners before a new
		// one starts with a 3 second delay.
		if (bannerRoutine != null)
			StopCoroutine(bannerRoutine);
		ObjBanner.banner.SetActive(false);
		TutorialBanner.banner.SetActive(false);
		bannerRoutine = StartCoroutine(Show_UI_Banners_Co(obj, tutorial, message, 3f));
	}

	IEnumerator Show_UI_Banners_Co(string obj = null, string tutorial = null, string message = null, float delay = 2.5f) {
		if (obj != null) {
			playerUI[0].SetActive(false);
			ObjBanner.banner.GetComponent<ObjectiveBanner>().timerDisable = false;
			ObjBanner.banner.SetActive(true);
			ObjBanner.msg.text = string.Empty;
			// Types the objective one character every 0.09 seconds with a typing sound; a
			// 20-character text takes about 1.8 seconds.
			int index = 0;
			while (index < obj.Length) {
				ObjBanner.msg.text += obj[index];
				audio.PlayButtonSound("Typing");
				yield return new WaitForSeconds(0.09f);
				index++;
			}

			// With the 3 second delay passed by ShowUI_Banners, this waits 3 seconds before a
			// tutorial or 2 seconds before the message step.
			if (tutorial != null)
				yield return new WaitForSeconds(delay);
			else if (message != null)
				yield return new WaitForSeconds(delay - 1f);
		}

		if (tutorial != null) {
			playerUI[0].SetActive(true);
			ObjBanner.banner.SetActive(false);
			ShowTutorial_Banner(tutorial);
			if (message != null)
				yield return new WaitForSeconds(delay - 1f);
		}

		// The message step does not display the message; it restores playerUI[0] and hides both
		// banners.
		if (message != null) {
			playerUI[0].SetActive(true);
			ObjBanner.banner.SetActive(false);
			TutorialBanner.banner.SetActive(false);
		}
		// Marks the sequence as finished, so the next ShowUI_Banners call plays the task-complete
		// sound.
		UI_updated = true;
	}

	public void ShowObjective_Banner(string str) {
		ObjBanner.msg.text = str;
		ObjBanner.banner.SetActive(true);
	}

	public void ShowTutorial_Banner(string str) {
		TutorialBanner.msg.text = str;
		TutorialBanner.banner.SetActive(true);
	}

	public void FadeIn() {
		FadeImg.GetComponent<ImageFader>().StartFadeIn();
	}
	public void FadeOut() {
		FadeImg.GetComponent<ImageFader>().StartFadeOut();
	}
	public void FadeInOut() {
		FadeImg.GetComponent<ImageFader>().StartFadeIn_Out();
	}

	public void ShowDamageOnCanvas(int damage, Vector3 hitpoint) {
		// Screen-space position of the hit, used as the popup's position under the UI parent.
		Vector3 position = _playerCamera.WorldToScreenPoint(hitpoint);
		GameObject obj = Instantiate(_hitpoint_Canvas, position, _hitpoint_Canvas.transform.rotation, playerUI[1].transform);
		obj.SetActive(true);
		// The clone receives the damage value through a Show message.
		obj.SendMessage("Show", damage);
	}

	public void Add_Kill(EnemyType enemyType) {
		// Each listed type raises one counter; any other type leaves all counters unchanged.
		if (enemyType.Equals(EnemyType.BattleShip) || enemyType.Equals(EnemyType.Crusier) || enemyType.Equals(EnemyType.Crusier)) {
			ShipsDestroyed += 1;
		}
		else if (enemyType.Equals(EnemyType.Tank) || enemyType.Equals(EnemyType.Cannons)) {
			TanksDestroyed += 1;
		}
		else if (enemyType.Equals(EnemyType.AircraftCarrier)) {
			AircraftCarrierDestroyed += 1;
		}
		else if (enemyType.Equals(EnemyType.OilTankers)) {
			OilTankersDestroyed += 1;
		}
	}

	public void ActivateMachine() {
		playerVehicles[vehicle].SendMessage("ChangeMachineStatus");
	}


	public void CycleVehicles() {
		// Steps to the next vehicle and wraps: with three vehicles, index 2 goes to 0. Only
		// activation changes; the camera target and canControl stay as CycleVehicles(int) set
		// them.
		int index = vehicle + 1;
		vehicle = index >= playerVehicles.Length ? index - playerVehicles.Length : index;

		for (int i = 0; i < playerVehicles.Length; i++) {
			playerVehicles[i].SetActive(i == vehicle);
		}
	}

	/// <summary>
	/// Leaves every vehicle's active state alone but gives RCC control and the camera to one.
	/// L7_Script reads these canControl flags to tell which vehicle the player is driving.
	/// </summary>
	public void CycleVehicles(int _vehicle) {
		vehicle = _vehicle;
		playerCamera.GetComponentInParent<RCC_Camera>().SetPlayerCar(playerVehicles[vehicle]);
		for (int i = 0; i < playerVehicles.Length; i++) {
			playerVehicles[i].GetComponent<RCC_CarControllerV3>().canControl = i == vehicle;
		}
	}

	public void UpdateDirectionalArrow(Transform target) {
		for (int i = 0; i < directionalArrow.Length; i++) {
			directionalArrow[i].UpdateTarget(target);
		}
	}

	public void DisableDirectionalArrow() {
		for (int i = 0; i < directionalArrow.Length; i++) {
			directionalArrow[i].gameObject.SetActive(false);
		}
	}
}
