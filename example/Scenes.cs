// The engine's part of loading a scene. Scene files are not written: each scene's objects are
// created here and the fields that the scripts read are wired, as a scene file would. Art is a
// blank placeholder.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        EngineLoop.RegisterScene("MainMenu", MainMenu);
        EngineLoop.RegisterScene("Gameplay", Gameplay);
        // Gameplay_city reuses the Gameplay builder, so both scene names give the same farm scene.
        EngineLoop.RegisterScene("Gameplay_city", Gameplay);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so the child's local position stays at
    /// zero, and active is applied after parenting; an object made inactive is left unwoken when
    /// the loaded scene wakes.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns only the added component; reach the object through its gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Makes count inactive children named name plus index, e.g. Many("Slot", 4, parent) gives
    /// Slot0 to Slot3.
    /// </summary>
    static GameObject[] Many(string name, int count, GameObject parent) => Enumerable.Range(0, count).Select(i => Make(name + i, parent, false)).ToArray();

    /// <summary>
    /// Sets the world position on the ground plane (y 0) and returns the object, so calls can wrap
    /// Make.
    /// </summary>
    static GameObject At(GameObject g, float x, float z)
    {
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>
    /// Sliders default to 0 to 1 and clamp their value, so maxValue 100 lets the bars hold
    /// percentages without being cut to 1.
    /// </summary>
    static Slider Bar(string name, GameObject parent)
    {
        var bar = Add<Slider>(name, parent);
        bar.maxValue = 100;
        return bar;
    }

    /// <summary>
    /// A sprite that carries only its name.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// EngineLoop skips Awake while a builder runs and wakes the active hierarchies afterwards, so
    /// every field set below is wired before any script's Awake or OnEnable.
    /// </summary>
    static void MainMenu()
    {
        // Program.Show lists this object's direct children, so panels and dialogs parented here
        // are what it reports.
        var canvas = Make("Canvas");
        var camera = Add<Camera>("MenuCamera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<CameraController>();

        var ui = Add<UI_Handler>("UI_Handler");
        // Six panels whose indices matter, since later lines parent into UI[1] (level images),
        // UI[2], UI[3] and UI[5]; only UI[0], MainPanel, starts active.
        ui.UI = new[] { "MainPanel", "LevelPanel", "ShipPanel", "WeaponPanel", "StorePanel", "SettingsPanel" }.Select((n, i) => Make(n, canvas, i == 0)).ToArray();
        ui.moneyText = new[] { Add<Text>("Money", canvas) };
        ui.LevelDefault = new Button[0];
        // Five level images and five pressed images, all inactive under LevelPanel; LevelDefault
        // and Cars stay empty.
        ui.LevelImages = Many("LevelImage", 5, ui.UI[1]);
        ui.pressedImages = Many("LevelPressed", 5, ui.UI[1]);
        ui.Cars = new GameObject[0];
        ui.cameraTransform = camera.transform;
        // Four ship positions at x 0, 100, 200 and 300, all at z 200.
        ui.shipsPositions = Enumerable.Range(0, 4).Select(i => At(Make("Ship" + i), i * 100, 200).transform).ToArray();
        ui.soldierCharacter = Make("SoldierCharacter", ui.UI[2], false);
        ui.soldierWeapon = Make("SoldierWeapon", ui.UI[3], false);
        ui.soundOn = Make("SoundOn", ui.UI[5]);
        ui.soundOff = Make("SoundOff", ui.UI[5]);
        ui.soundSlider = Add<Slider>("SoundSlider", ui.UI[5]);
        ui.Drag = Add<Image>("Drag", ui.UI[5]);
        ui.Tilt = Add<Image>("Tilt", ui.UI[5]);
        (ui.DragOn, ui.DragOff, ui.TiltOn, ui.TiltOff) = (Art("DragOn"), Art("DragOff"), Art("TiltOn"), Art("TiltOff"));
        ui.loadingImage = Make("Loading", canvas);
        ui.loadingCounter = Add<Text>("LoadingCounter", ui.loadingImage);
        // The loading bar sits inside Loading and runs 0 to 100; Program prints its final value.
        ui.loadingSlider = new[] { Bar("LoadingBar", ui.loadingImage) };
        var runner = Add<Image>("Runner", ui.loadingImage).gameObject.AddComponent<RunnerAnimation>();
        runner.animaionSprites = Enumerable.Range(0, 4).Select(i => Art("Run" + i)).ToArray();
        ui.exitDialog = Make("ExitDialog", canvas);
        ui.privacyBTN = Make("PrivacyButton", canvas);
        ui.mask = Make("Mask", canvas, false);
        // Starts inactive; Program passes this panel to OnOk_Click_Car.
        ui.lockPanel = Make("LevelLocked", canvas, false);
        ui.characterLockPanel = Make("ShipLocked", canvas, false);
        ui.weaponlockPanel = Make("WeaponLocked", canvas, false);
        ui.Removeaddbutton = Make("RemoveAds", canvas);

        // RateMe hides the rate panel before WelcomeReward decides whether to show it.
        var rateMe = Add<RateMe>("RateMe", canvas);
        var reward = Add<WelcomeReward>("WelcomeReward", canvas);
        reward.cointext = Add<Text>("Coins", reward.gameObject);
        reward.Welcome = Make("WelcomePanel", canvas, false);
        // One panel object serves as both RateMe.RatePanel and WelcomeReward.Rate, through the
        // chained assignment.
        rateMe.RatePanel = reward.Rate = Make("RatePanel", canvas);
        reward.DailyRewardButton = Make("DailyRewardButton", canvas, false);
        reward.DailyRewardPanel = Make("DailyRewardPanel", canvas, false);

        var stats = Add<WeaponSelection>("WeaponStats", ui.UI[3]);
        stats.weapons = Many("Weapon", 4, stats.gameObject);
        stats.points = Many("Slot", 4, stats.gameObject).ToList();
        stats.details = new[] { "Hp", "Armor", "Speed", "Turn" }.Select(n => Bar(n, stats.gameObject)).ToArray();
        // Weapon i gets Hp 40 + 20i, Armor 70 - 10i, Speed 50 + 10i and Turn 60, so weapon 0 is
        // 40/70/50 and weapon 3 is 100/40/80, all inside the 0 to 100 bars.
        stats.weaponDetails = Enumerable.Range(0, 4).Select(i => new WeaponSelection.WeaponDetails
        { name = "Weapon" + i, Hp = 40 + 20 * i, Armor = 70 - 10 * i, Speed = 50 + 10 * i, Turn = 60 }).ToArray();
    }

    static void Gameplay()
    {
        // Program.Show also lists the direct children of HUD.
        var hud = Make("HUD");
        var manager = Add<Level_Manager>("Level_Manager");
        // Vehicle i is named by its type plus i (Tractor0, Tractor1, Harvester2) and sits at x
        // 10i, z 0; each is tagged Player and gets a car controller and a FarmingMachinery of that
        // type.
        manager.playerVehicles = new[] { MachineType.Tractor, MachineType.Tractor, MachineType.Harvester }.Select((type, i) =>
        {
            var vehicle = At(Make(type + "" + i), i * 10, 0);
            vehicle.tag = "Player";
            vehicle.AddComponent<RCC_CarControllerV3>();
            vehicle.AddComponent<FarmingMachinery>()._machineType = type;
            return vehicle;
        }).ToArray();
        manager.playerVehiclesCameraTarget = new GameObject[0];
        manager.playerCamera = Make("PlayerCamera");
        manager.playerCamera.tag = "MainCamera";
        manager.playerCamera.AddComponent<Camera>();
        manager.playerCamera.AddComponent<RCC_Camera>();
        manager.playerCamera.AddComponent<CameraController>();
        manager.playerUI = new[] { Make("Controls", hud), Make("HitpointCanvas", hud) };
        // Six tool slots with only slot 5 filled, by the harvester; slots 0 to 4 stay null.
        manager.playerTools = new GameObject[6];
        manager.playerTools[5] = manager.playerVehicles[2];
        // The harvest particle is an inactive child of the harvester.
        manager.playerVehicles[2].GetComponent<FarmingMachinery>().particle = Make("HarvestParticle", manager.playerVehicles[2], false);
        manager.Elemental = Make("Elemental", null, false);
        // One Level_Objects per level, each with its own Environment object, levelTime 300 and
        // default light settings.
        manager.env_Objects = Enumerable.Range(0, Level_Manager.Total_Levels).Select(i => new Level_Manager.Level_Objects
        { EnvObject = Make("Environment" + i), levelTime = 300, light_setting = new Level_Manager.LightSettings() }).ToArray();
        manager.hitpoint_Canvas = Make("HitpointPrefab", null, false);
        manager.hitpoint_Canvas.AddComponent<Hitpoint_Canvas>();
        Add<Text>("Damage", manager.hitpoint_Canvas);
        manager.ObjBanner = Banner("ObjectiveBanner", hud);
        manager.ObjBanner.banner.AddComponent<ObjectiveBanner>();
        manager.TutorialBanner = Banner("TutorialBanner", hud);
        manager.FadeImg = Make("Fade", hud);
        // Alpha 0 makes the fade overlay start fully transparent.
        manager.FadeImg.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        manager.FadeImg.AddComponent<ImageFader>();
        manager.directionalArrow = new[] { Add<DirectionalArrow>("DirectionalArrow", hud, false) };
        manager.audio = Add<AudioManager>("AudioManager");
        manager.audio.BGMusic = Make("BGMusic", manager.audio.gameObject);
        manager.audio.BGMusic.AddComponent<AudioSource>().Play();
        manager.audio.buttonSource = manager.audio.gameObject.AddComponent<AudioSource>();
        manager.audio.sounds = new[] { new AudioClip { name = "Typing" }, new AudioClip { name = "TaskComplete" } };
        manager._timeManager = Add<TimeManager>("TimeManager");

        var changer = Add<Level_Changer>("Level_Changer");
        changer.timeText = Add<Text>("Time", hud);
        changer.scoreText = Add<Text>("Score", hud);
        changer.removeaddbuttons = new GameObject[0];
        changer.Next = Make("NextButton", hud);
        // The order fixes the indices: 0 Pause, 1 Failed, 2 Complete, 4 Help, 5 EndTable, 8
        // Objective; all start inactive, and Program passes panel 8 to OK_run.
        changer.panels = new[] { "Pause", "Failed", "Complete", "Panel3", "Help", "EndTable", "Complete2", "Failed2", "Objective" }.Select(n => Make(n, hud, false)).ToArray();
        // Two fail scenarios, inactive under the Failed panel.
        changer.LevelFailedScenerios = Many("FailScenario", 2, changer.panels[1]);
        changer.mask = Make("Mask", hud);
        changer.objectiveText = Add<Text>("ObjectiveText", changer.panels[8]);
        // This shares MissionDescription's array rather than copying it, so writing an entry
        // through either changes both.
        changer.objectiveTexts = MissionDescription.Objective_Text;
        changer.totalText = Add<Text>("Total", changer.panels[5]);
        changer.unitDestroyedText = Add<Text>("UnitsDestroyed", changer.panels[5]);
        changer.rewardText = Add<Text>("Reward", changer.panels[5]);
        changer.coinsText = Add<Text>("Coins", changer.panels[5]);
        changer.loadingImage = Make("Loading", hud, false);
        changer.loadingCounter = Add<Text>("LoadingCounter", changer.loadingImage);
        changer.loadingSlider = new[] { Bar("LoadingBar", changer.loadingImage) };
        changer.mainListner = manager.playerCamera.AddComponent<AudioListener>();

        // Level_Manager.levels picks the environment that gets the farm objective chain; it must
        // lie between 0 and Total_Levels - 1 or the index throws.
        Farm(manager, manager.env_Objects[Level_Manager.levels].EnvObject);
    }

    static Level_Manager.UI_Banner Banner(string name, GameObject parent)
    {
        // The banner starts inactive, with its message Text as a child named name plus Text.
        var banner = Make(name, parent, false);
        return new Level_Manager.UI_Banner { banner = banner, msg = Add<Text>(name + "Text", banner) };
    }

    // The level's objective chain: harvest both fields, take the tractor with its trolley, collect, deliver.
    static void Farm(Level_Manager manager, GameObject env)
    {
        // Two HUD message lines under the environment.
        Add<vHUDController>("vHUD", env).messageTexts = new[] { Add<Text>("HUDLine0", env), Add<Text>("HUDLine1", env) };
        var chain = Add<L7_Script>("L7_Script", env);
        chain.parent = manager;
        // Four objective flags, one per Objectives_Text entry below, and two action flags.
        chain.Objectives = new bool[4];
        chain.actions = new bool[2];
        chain.checkWheat = chain.checkCorn = true;
        // Both fields are checked and start Ripe, the only status in which Field_Manager harvests.
        chain._wheatCropStatus = chain._cornCropStatus = CropStatus.Ripe;
        // Wheat crops line x -20 and corn x 20, the two lanes Program drives the harvester up.
        chain._wheatField = Field("WheatField", env, -20);
        chain._cornField = Field("CornField", env, 20);
        chain.Objectives_Text = new[] { "Harvest the wheat", "Harvest the corn, then hitch the trolley to the tractor", "Collect the crop at the silo", "Deliver the crop to the market" };
        chain.Messages = new string[0];
        // The trolley is a child of Tractor0, 4 units behind it, so it moves with the tractor.
        var trolley = Make("Trolley", manager.playerVehicles[0]);
        // The tag Trolly matches the one in each Point's tagtoDetect list.
        trolley.tag = "Trolly";
        trolley.transform.localPosition = new Vector3(0, 0, -4);
        trolley.AddComponent<FarmingMachinery>()._machineType = MachineType.Trolly;
        // A solid 2 by 2 by 3 box; a trigger contact needs only one side to be a trigger, which
        // the points provide.
        trolley.AddComponent<BoxCollider>().size = new Vector3(2, 2, 3);
        // Activity indices: 0 Intro, 1 HarvesterPrompt, 2 CornPrompt, 3 trolley, 4 TractorPrompt,
        // 5 Silo, 6 Market, 7 MarketSign (inactive).
        chain.Activities = new[] { Make("Intro", env), Prompt("HarvesterPrompt", env), Prompt("CornPrompt", env), trolley,
            Prompt("TractorPrompt", env), Point("Silo", env, 0), Point("Market", env, 100), Make("MarketSign", env, false) };
    }

    static GameObject Prompt(string name, GameObject env)
    {
        // An active prompt object with an Animator and a CutsceneActivity.
        var prompt = Make(name, env);
        prompt.AddComponent<Animator>();
        prompt.AddComponent<CutsceneActivity>();
        return prompt;
    }

    static GameObject Point(string name, GameObject env, float x)
    {
        // Points start inactive at (x, 0, 100); the 6 by 4 by 6 trigger spans x - 3 to x + 3 and z
        // 97 to 103, so the trolley at (0, 0, 100), spanning x -1 to 1 and z 98.5 to 101.5,
        // overlaps the Silo.
        var point = At(Make(name, env, false), x, 100);
        var detect = point.AddComponent<DetectTriggerTag>();
        detect.tagtoDetect = new List<string> { "Trolly" };
        detect.machineType = MachineType.Trolly;
        var box = point.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(6, 4, 6);
        return point;
    }

    static Field_Manager Field(string name, GameObject env, float x)
    {
        var field = Add<Field_Manager>(name, env);
        // Ten crops along the field's x at z 10 + 3i, that is 10, 13, up to 37.
        field.crops = Enumerable.Range(0, 10).Select(i => At(Make(name + "Crop" + i, field.gameObject), x, 10 + i * 3)).ToArray();
        return field;
    }
}
