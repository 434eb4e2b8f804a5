/*
 * Plays whole levels through Level_Manager and the Level_Changer singleton. Each test loads a
 * level with the inherited Level helper and usually presses OK on panels[8], the objective panel
 * that holds the level until it is acknowledged. It then moves vehicles by teleporting them and
 * stepping a frame, or advances time. Assertions cover which panels are active, Time.timeScale,
 * HUD and timer text, and the money and unlocked-level counts stored in PlayerPrefs. Assertions on
 * destroyed objects use == null because of the engine's null rules.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : Game
{
    Level_Manager manager;
    Level_Changer changer;

    /// <summary>
    /// The first test shows that time stays frozen until OK is pressed, so with ok false the level
    /// remains paused at the objective panel.
    /// </summary>
    void Start(int level, bool ok = true)
    {
        manager = Level(level);
        changer = Level_Changer.instance;
        if (ok) changer.OK_run(changer.panels[8]);
    }

    /// <summary>
    /// Teleports instead of simulating driving. The following frame lets trigger and area checks
    /// see the new position.
    /// </summary>
    static void Drive(GameObject vehicle, float x, float z)
    {
        vehicle.transform.position = new Vector3(x, 0, z);
        EngineLoop.Step();
    }

    [Fact]
    public void LevelStart_ShowsTheLevelGivesVehicleZeroControlAndWaitsForOk()
    {
        Start(3, false);
        // Of the ten environment roots, only the one for the chosen level is active.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i == 3), manager.env_Objects.Select(e => e.EnvObject.activeSelf));
        Assert.Equal(manager.playerVehicles[0], manager.playerCamera.GetComponent<RCC_Camera>().playerCar);
        // Only the first of the three vehicles is active and controllable, and the camera follows
        // it.
        Assert.Equal(new[] { true, false, false }, manager.playerVehicles.Select(v => v.GetComponent<RCC_CarControllerV3>().canControl));
        Assert.Equal(new[] { true, false, false }, manager.playerVehicles.Select(v => v.activeSelf));
        Assert.Equal(MissionDescription.Objective_Text[3], changer.objectiveText.text);
        Assert.True(changer.panels[8].activeSelf);
        EngineLoop.Run(1);
        // Without OK, a full second passes at timeScale 0 and the timer text is never filled in.
        Assert.Equal((0f, ""), (Time.timeScale, changer.timeText.text));
        changer.OK_run(changer.panels[8]);
        Assert.Equal((1f, false, false), (Time.timeScale, changer.panels[8].activeSelf, changer.mask.activeSelf));
    }

    [Fact]
    public void Countdown_ShowsMinutesAndSecondsAndFailsAtZero()
    {
        Start(0);
        EngineLoop.Run(5.5f);
        // 5.5 s into the level, the clock shows whole minutes and seconds as "04:54".
        Assert.Equal("04:54", changer.timeText.text);
        EngineLoop.Run(300, 1);
        Assert.Equal("00:00", changer.timeText.text);
        // When time runs out, panels 1 and 5 show, the success panel 2 stays hidden, and failure
        // scenario 1 is the one shown.
        Assert.Equal((true, true, false, true), (changer.panels[1].activeSelf, changer.panels[5].activeSelf, changer.panels[2].activeSelf, changer.LevelFailedScenerios[1].activeSelf));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseResumeAndHelpFreezeAndRestoreTimeAndMusic()
    {
        Start(0);
        var music = manager.audio.BGMusic.GetComponent<AudioSource>();
        changer.OnPauseClick();
        Assert.Equal((true, 0f, false), (changer.panels[0].activeSelf, Time.timeScale, music.isPlaying));
        changer.OnPauseClick();
        Assert.Equal((false, 1f, true), (changer.panels[0].activeSelf, Time.timeScale, music.isPlaying));
        changer.OnHelpClick();
        Assert.Equal((true, 0f), (changer.panels[4].activeSelf, Time.timeScale));
        // While help is open, two pause clicks must not restart time. The help freeze holds until
        // help itself is closed.
        changer.OnPauseClick();
        changer.OnPauseClick();
        Assert.Equal(0f, Time.timeScale);
        changer.OnHelpClick();
        Assert.Equal((false, 1f), (changer.panels[4].activeSelf, Time.timeScale));
        changer.OnPauseClick();
        changer.OnResumeClick();
        Assert.Equal((false, 1f, true), (changer.panels[0].activeSelf, Time.timeScale, music.isPlaying));
    }

    [Fact]
    public void LevelEnd_PaysScoreAndRewardUnlocksOnceAndShowsFailures()
    {
        PlayerPrefs.SetInt(Level_Manager.money, 10);
        PlayerPrefs.SetInt(UI_Handler.UnlockedLevels, 1);
        Start(0);
        // The payout is the score passed in plus the level's fixed reward. With 10 coins stored,
        // money becomes 10 + 50 + rewards[0], and the unlocked count rises from 1 to 2.
        int paid = 50 + MissionDescription.rewards[0];
        changer.LevelCompleted(50, true);
        Assert.Equal((10 + paid, 2), (PlayerPrefs.GetInt(Level_Manager.money), PlayerPrefs.GetInt(UI_Handler.UnlockedLevels)));
        // Score and coin totals are shown padded to four digits. For example, 65 shows as "0065".
        Assert.Equal((paid.ToString("0000"), (10 + paid).ToString("0000")), (changer.scoreText.text, changer.coinsText.text));
        Assert.Equal((true, true, true, false), (changer.panels[2].activeSelf, changer.panels[5].activeSelf, changer.panels[6].activeSelf, changer.panels[1].activeSelf));
        Assert.Equal(0, Time.timeScale);
        changer.LevelCompleted(0, true);
        // Completing the same level a second time must not unlock another level.
        Assert.Equal(2, PlayerPrefs.GetInt(UI_Handler.UnlockedLevels));
        int money = PlayerPrefs.GetInt(Level_Manager.money);
        // A failure shows panels 1 and 7, shows scenario 0, hides the success panel, and leaves
        // money as it was.
        changer.LevelCompleted(0, false, 0);
        Assert.Equal((true, true, false), (changer.panels[1].activeSelf, changer.panels[7].activeSelf, changer.panels[2].activeSelf));
        Assert.Equal((true, false, money), (changer.LevelFailedScenerios[0].activeSelf, changer.LevelFailedScenerios[1].activeSelf, PlayerPrefs.GetInt(Level_Manager.money)));
        changer.LevelFailed(1);
        Assert.True(changer.LevelFailedScenerios[1].activeSelf);
        changer.UpdateScore(5);
        // The expected score text is the stored money plus the 5 added by UpdateScore.
        Assert.Equal((money + 5).ToString("0000"), changer.scoreText.text);
    }

    [Fact]
    public void RestartMenuNextAndLevelLoadsReachTheirScenes()
    {
        Start(0);
        var first = changer;
        changer.OnRestartClick(false);
        EngineLoop.Step();
        // The old changer is gone after one frame, so the restart reloaded the scene instead of
        // reusing the old objects.
        Assert.True(first == null);
        EngineLoop.Step();
        Level_Changer.instance.OnNextCLilck();
        // Next raises the level index from 0 to 1 at once. The level's scene is only checked after
        // 6 s have passed.
        Assert.Equal(1, Level_Manager.levels);
        EngineLoop.Run(6);
        Assert.True(Level_Manager.instance.env_Objects[1].EnvObject.activeSelf);
        Level_Manager.instance.Load_level(3);
        EngineLoop.Step();
        Assert.True(Level_Manager.instance.env_Objects[3].EnvObject.activeSelf);
        Level_Manager.levels = 4;
        Level_Manager.instance.Next();
        EngineLoop.Step();
        // Calling Next with levels set to 4 must end with env_Objects[0] active.
        Assert.True(Level_Manager.instance.env_Objects[0].EnvObject.activeSelf);
        Start(2);
        Level_Manager.instance.Start_Manager();
        EngineLoop.Run(0.2f);
        Assert.True(manager != null);
        EngineLoop.Run(0.2f);
        // Start_Manager leaves the manager alive at 0.2 s but destroyed by 0.4 s.
        Assert.True(manager == null);
        Level_Changer.instance.LoadLevel(4);
        EngineLoop.Step();
        Assert.Equal(4, Level_Manager.levels);
        Level_Changer.instance.OnReview_Cick();
        // Rating stores "yes" under isRated and opens a URL.
        Assert.Equal("yes", PlayerPrefs.GetString(Level_Manager.isRated));
        Assert.NotNull(Application.openedURL);
        Level_Changer.instance.OnMainMenuClick(false);
        EngineLoop.Step();
        Assert.NotNull(Find<UI_Handler>());
    }

    [Fact]
    public void LevelSevenChain_HarvestTrolleyCollectDeliverThenWin()
    {
        Start(6, false);
        var chain = Find<L7_Script>();
        var hud = vHUDController.instance.messageTexts;
        // Before OK, the HUD already shows the first two objectives of the level-seven chain
        // (index 6).
        Assert.Equal((chain.Objectives_Text[0], chain.Objectives_Text[1]), (hud[0].text, hud[1].text));
        changer.OK_run(changer.panels[8]);
        EngineLoop.Run(0.6f);
        var harvester = manager.playerVehicles[2];
        manager.CycleVehicles();
        manager.CycleVehicles();
        manager.CycleVehicles(2);
        manager.ActivateMachine();
        // This is two passes through the corn field: 31 steps at x = -20 and 18 steps at x = 20.
        // Progress must read 70, with the first objective still open.
        for (int z = 10; z <= 40; z++) Drive(harvester, -20, z);
        for (int z = 10; z <= 27; z++) Drive(harvester, 20, z);
        Assert.Equal(70, chain._cornField.CurrentProgress);
        Assert.False(chain.Objectives[0]);
        Drive(harvester, 20, 30);
        EngineLoop.Run(0.05f);
        // One more step completes the field. It finishes objectives 0 and 1 together, the stored
        // money becomes 200, and the harvester's particle effect turns on.
        Assert.Equal((true, true, 200), (chain.Objectives[0], chain.Objectives[1], PlayerPrefs.GetInt(Level_Manager.money)));
        Assert.True(((FarmingMachinery)harvester.GetComponent<FarmingMachinery>()).particle.activeSelf);
        Assert.Equal((chain.Objectives_Text[2], true), (hud[0].text, chain.Activities[5].activeSelf));
        manager.CycleVehicles();
        manager.CycleVehicles(0);
        Drive(manager.playerVehicles[0], 0, 104);
        EngineLoop.Step();
        // Reaching (0, 0, 104) with vehicle 0 completes objective 2, adds 100, and advances the
        // HUD to the fourth objective text.
        Assert.Equal((true, 300, chain.Objectives_Text[3]), (chain.Objectives[2], PlayerPrefs.GetInt(Level_Manager.money), hud[0].text));
        Drive(manager.playerVehicles[0], 100, 104);
        EngineLoop.Step();
        Assert.Equal(400, PlayerPrefs.GetInt(Level_Manager.money));
        EngineLoop.Run(1.9f);
        Assert.False(changer.panels[2].activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(changer.panels[2].activeSelf);
        // Another 100 is paid at x = 100. The win panel then appears between 1.9 and 2.1 s later,
        // and money reaches 600 plus the level's reward.
        Assert.Equal(600 + MissionDescription.rewards[6], PlayerPrefs.GetInt(Level_Manager.money));
    }

    [Fact]
    public void DestinationTriggerWantsATaggedMachineOfItsType()
    {
        Start(0);
        var chain = Find<L7_Script>();
        var silo = chain.Activities[5].GetComponent<DetectTriggerTag>();
        silo.gameObject.SetActive(true);
        // Activating the silo moves the Elemental marker onto it and shows the first directional
        // arrow.
        Assert.Equal((true, silo.transform.position, true), (manager.Elemental.activeSelf, manager.Elemental.transform.position, manager.directionalArrow[0].gameObject.activeSelf));
        var harvester = manager.playerVehicles[2];
        harvester.SetActive(true);
        harvester.AddComponent<BoxCollider>();
        Drive(harvester, 0, 100);
        harvester.tag = "Trolly";
        Drive(harvester, 0, 50);
        // The harvester is tagged "Trolly" and leaves and re-enters the trigger, yet it still does
        // not complete the silo. That is the wrong kind of machine for this destination.
        Drive(harvester, 0, 100);
        Assert.False(silo.done);
        Drive(manager.playerVehicles[0], 0, 104);
        // Vehicle 0 at the trigger completes the silo. The silo hides itself and takes the marker
        // and the arrow with it.
        Assert.Equal((true, false, false, false), (silo.done, silo.gameObject.activeSelf, manager.Elemental.activeSelf, manager.directionalArrow[0].gameObject.activeSelf));
        var market = chain.Activities[6].GetComponent<DetectTriggerTag>();
        market.gameObject.SetActive(true);
        market.Check_Completed();
        // Check_Completed finishes a destination directly, without any vehicle.
        Assert.Equal((true, false), (market.done, market.gameObject.activeSelf));
    }

    [Fact]
    public void BannersTypeTheObjectiveThenShowTheTutorialThenTheMessage()
    {
        Start(0);
        manager.ShowUI_Banners("Go!", "Steer", "Done");
        // The objective text is typed out one character at a time with the "Typing" clip, and the
        // player UI is hidden meanwhile.
        Assert.Equal(("G", false, "Typing"), (manager.ObjBanner.msg.text, manager.playerUI[0].activeSelf, manager.audio.buttonSource.clip.name));
        EngineLoop.Run(1);
        Assert.Equal(("Go!", true), (manager.ObjBanner.msg.text, manager.ObjBanner.banner.activeSelf));
        EngineLoop.Run(2.5f);
        // 3.5 s in, the objective banner has given way to the tutorial banner.
        Assert.Equal((false, true, "Steer"), (manager.ObjBanner.banner.activeSelf, manager.TutorialBanner.banner.activeSelf, manager.TutorialBanner.msg.text));
        EngineLoop.Run(2);
        // 5.5 s in, the tutorial banner is gone, the player UI is back, and UI_updated is set.
        Assert.Equal((false, true, true), (manager.TutorialBanner.banner.activeSelf, manager.playerUI[0].activeSelf, manager.UI_updated));
        manager.ShowUI_Banners(message: "Next");
        // A call with only a message plays "TaskComplete" instead of the typing sound.
        Assert.Equal("TaskComplete", manager.audio.buttonSource.clip.name);
        manager.ShowObjective_Banner("A");
        manager.ShowTutorial_Banner("B");
        Assert.Equal(("A", "B", true), (manager.ObjBanner.msg.text, manager.TutorialBanner.msg.text, manager.TutorialBanner.banner.activeSelf));
    }

    [Fact]
    public void FadesRunInUnscaledTime()
    {
        // Without OK, Time.timeScale stays 0. Fades must still progress, which shows they run on
        // unscaled time.
        Start(0, false);
        var image = manager.FadeImg.GetComponent<Image>();
        manager.FadeIn();
        EngineLoop.Run(0.5f);
        // Halfway through a fade of about 1 s, alpha sits between 0.3 and 0.7. After 1.1 s it is
        // fully 1.
        Assert.InRange(image.color.a, 0.3f, 0.7f);
        EngineLoop.Run(0.6f);
        Assert.Equal(1, image.color.a);
        manager.FadeOut();
        EngineLoop.Run(1.1f);
        Assert.Equal(0, image.color.a);
        manager.FadeInOut();
        EngineLoop.Run(1);
        // FadeInOut reaches almost full alpha after 1 s and is back to 0 by 2.1 s.
        Assert.True(image.color.a > 0.9f);
        EngineLoop.Run(1.1f);
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void DamagePopupShowsTheDamageAtTheHitsScreenPoint()
    {
        Start(0);
        var hit = new Vector3(1, 2, 20);
        manager.ShowDamageOnCanvas(25, hit);
        var canvas = manager.playerUI[1].transform;
        var popup = canvas.GetChild(1);
        // The popup is added after the canvas's existing child. It is placed at the screen point
        // of the hit, as given by the player camera's WorldToScreenPoint.
        Assert.Equal(("25", manager._playerCamera.WorldToScreenPoint(hit)), (popup.GetComponentInChildren<Text>().text, popup.position));
        EngineLoop.Run(1.1f);
        // After 1.1 s the popup is removed, leaving only the original child.
        Assert.Equal(1, canvas.childCount);
    }

    [Fact]
    public void KillsAreCountedByKind()
    {
        Start(0);
        foreach (EnemyType kind in System.Enum.GetValues(typeof(EnemyType))) manager.Add_Kill(kind);
        // Recording one kill of every EnemyType gives 2 ships, 2 tanks, 1 carrier and 1 oil
        // tanker.
        Assert.Equal((2, 2, 1, 1), (manager.ShipsDestroyed, manager.TanksDestroyed, manager.AircraftCarrierDestroyed, manager.OilTankersDestroyed));
    }

    [Fact]
    public void VehiclesCycleTakeCameraAndControlAndStartTheirMachine()
    {
        Start(0);
        var vehicles = manager.playerVehicles;
        manager.CycleVehicles();
        Assert.Equal(new[] { false, true, false }, vehicles.Select(v => v.activeSelf));
        manager.CycleVehicles();
        manager.CycleVehicles(2);
        EngineLoop.Step();
        Assert.Equal(new[] { false, false, true }, vehicles.Select(v => v.GetComponent<RCC_CarControllerV3>().canControl));
        // After a frame, the camera sits 3 units above and 8 units behind the chosen vehicle.
        Assert.Equal(vehicles[2].transform.position + new Vector3(0, 3, -8), manager.playerCamera.transform.position);
        manager.ActivateMachine();
        Assert.True(vehicles[2].GetComponent<FarmingMachinery>().isWorking);
        // ActivateMachine toggles the machine, so a second call stops it.
        manager.ActivateMachine();
        Assert.False(vehicles[2].GetComponent<FarmingMachinery>().isWorking);
        manager.CycleVehicles();
        // Cycling past the last vehicle wraps back to the first one.
        Assert.Equal(new[] { true, false, false }, vehicles.Select(v => v.activeSelf));
    }

    [Fact]
    public void DirectionalArrowsPointAtTheTargetUntilDisabled()
    {
        Start(0);
        var arrow = manager.directionalArrow[0];
        var target = new GameObject("Target");
        target.transform.position = arrow.transform.position + new Vector3(10, 0, 0);
        manager.UpdateDirectionalArrow(target.transform);
        EngineLoop.Step();
        // A target 10 units along +x must turn the arrow so it faces exactly +x.
        Assert.Equal(new Vector3(1, 0, 0), arrow.transform.forward);
        manager.DisableDirectionalArrow();
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void TargetPodLooksAtItsTargetAndSetsArrowsPerLevel()
    {
        Start(0);
        var pod = new GameObject("Pod").AddComponent<TargetPod>();
        (pod.arrowTarget, pod.previousTarget, pod.arrowTractor, pod.arrowHarvester, pod.arrowCornHarvest, pod.changeTarget) =
            (new GameObject("Target"), new GameObject("Previous"), new GameObject("Tractor"), new GameObject("Harvester"), new GameObject("Corn"), new GameObject("Change"));
        pod.checkLevels = manager;
        pod.arrowTarget.transform.position = new Vector3(0, 0, -5);
        EngineLoop.Step();
        // The target lies 5 units behind the pod, so the pod faces -z. The tractor arrow stays off
        // while the previous target is still active.
        Assert.Equal((new Vector3(0, 0, -1), false), (pod.transform.forward, pod.arrowTractor.activeSelf));
        pod.previousTarget.SetActive(false);
        EngineLoop.Step();
        Assert.True(pod.arrowTractor.activeSelf);
        manager.LevelNo = 5;
        EngineLoop.Step();
        // On level 5, only the harvester arrow is shown.
        Assert.Equal((true, false, false), (pod.arrowHarvester.activeSelf, pod.arrowTractor.activeSelf, pod.arrowCornHarvest.activeSelf));
        manager.LevelNo = 8;
        EngineLoop.Step();
        // On level 8, the pod switches its target to changeTarget and shows the tractor arrow.
        Assert.Equal((pod.changeTarget, true), (pod.arrowTarget, pod.arrowTractor.activeSelf));
        pod.setarowtarget(pod.previousTarget);
        Assert.Equal(pod.previousTarget, pod.arrowTarget);
    }
}
