/*
 * Drives the main menu through Game helpers: each test builds a menu with Menu(), calls its button
 * handlers directly and advances frames with EngineLoop.Step or Run before checking active panels,
 * sprites, PlayerPrefs keys and static Level_Manager fields. PlayerPrefs and static selection
 * state link the menu to the assertions, so tests that depend on startup behaviour set preferences
 * before calling Menu(). Scene changes are observed by finding a UI_Handler or Level_Changer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void MenuStart_StoresDefaultsAppliesSettingsAndFliesToTheShip()
    {
        // Sound-disabled and control mode 1 are stored before the menu exists, so startup must
        // read them: volume 0, the sound-off icon shown and the tilt sprite selected.
        PlayerPrefs.SetInt(Level_Manager.isSound_Disable, 1);
        PlayerPrefs.SetInt(UI_Handler.controlUsed, 1);
        var ui = Menu();
        // With no money key saved, startup writes a zero balance, one unlocked level and "c1" set
        // to 1. The -1 default tells a missing key apart from a stored zero.
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt(Level_Manager.money, -1), PlayerPrefs.GetInt(UI_Handler.UnlockedLevels), PlayerPrefs.GetInt("c1")));
        Assert.Equal("0000", ui.moneyText[0].text);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(ui.soundOff.activeSelf);
        Assert.Equal(ui.TiltOn, ui.Tilt.sprite);
        // The orbit camera stays disabled during the intro flight. Two frames later it is enabled,
        // aimed at the first ship and 10 units from it, to two decimals.
        var orbit = ui.cameraTransform.GetComponent<CameraController>();
        Assert.False(orbit.enabled);
        EngineLoop.Run(2);
        Assert.True(orbit.enabled);
        Assert.Equal(ui.shipsPositions[0], orbit.target);
        Assert.Equal(10, Vector3.Distance(ui.cameraTransform.position, ui.shipsPositions[0].position), 2);
        // The money text refreshes from PlayerPrefs every frame and is padded to four digits, so
        // 37 shows as "0037".
        PlayerPrefs.SetInt(Level_Manager.money, 37);
        EngineLoop.Step();
        Assert.Equal("0037", ui.moneyText[0].text);
    }

    [Fact]
    public void MenuStart_KeepsASavedZeroBalanceAndOpensTheLevelPanelOnRequest()
    {
        // A saved zero balance must survive startup instead of being reset. The levelslection flag
        // opens the level panel UI[1] once and is then cleared.
        PlayerPrefs.SetInt(Level_Manager.money, 0);
        PlayerPrefs.SetInt(UI_Handler.UnlockedLevels, 3);
        Level_Manager.levelslection = true;
        var ui = Menu();
        Assert.Equal((0, 3), (PlayerPrefs.GetInt(Level_Manager.money, -1), PlayerPrefs.GetInt(UI_Handler.UnlockedLevels)));
        Assert.True(ui.UI[1].activeSelf);
        Assert.False(Level_Manager.levelslection);
    }

    [Fact]
    public void PlayOpensTheLevelPanelAndBackReturns()
    {
        var ui = Menu();
        // Play hides the main panel UI[0] and the privacy button and shows the level panel. Back
        // reverses all three.
        ui.OnPlayClicked(false);
        Assert.Equal((false, true, false), (ui.UI[0].activeSelf, ui.UI[1].activeSelf, ui.privacyBTN.activeSelf));
        ui.OnBackLevelClicked();
        Assert.Equal((true, false, true), (ui.UI[0].activeSelf, ui.UI[1].activeSelf, ui.privacyBTN.activeSelf));
    }

    [Fact]
    public void LevelBrowsingWrapsOverFiveLevels()
    {
        var ui = Menu();
        // The level index wraps over five levels. Stepping back from 0 gives 4 and marks only the
        // fifth pressed and level images. Stepping forward from 4 gives 0.
        ui.Level_Next(-1);
        Assert.Equal(4, Level_Manager.levels);
        Assert.Equal(new[] { false, false, false, false, true }, ui.pressedImages.Select(p => p.activeSelf));
        Assert.Equal(new[] { false, false, false, false, true }, ui.LevelImages.Select(p => p.activeSelf));
        ui.Level_Next(1);
        Assert.Equal(0, Level_Manager.levels);
        ui.Onlevel_click(2);
        Assert.True(ui.pressedImages[2].activeSelf);
    }

    [Fact]
    public void LevelSelectLoadsGameplayThroughTheLoadingBarOnlyWhenUnlocked()
    {
        var ui = Menu();
        // With one unlocked level, level 1 is locked, so selecting it shows the lock panel and no
        // loading image. Level 0 is unlocked and starts loading.
        ui.Onlevel_click(1);
        ui.Onlevel_select();
        Assert.True(ui.lockPanel.activeSelf);
        Assert.False(ui.loadingImage.activeSelf);
        ui.Onlevel_click(0);
        ui.Onlevel_select();
        Assert.True(ui.loadingImage.activeSelf);
        // After three frames the menu's UI_Handler still exists and the slider has moved. After
        // five more frames it is gone and a Level_Changer exists.
        EngineLoop.Run(3);
        Assert.NotNull(Find<UI_Handler>());
        Assert.True(ui.loadingSlider[0].value > 0);
        EngineLoop.Run(5);
        Assert.Null(Find<UI_Handler>());
        Assert.NotNull(Find<Level_Changer>());
    }

    [Fact]
    public void ShipBrowsingWrapsAndOnlyUnlockedShipsGoOn()
    {
        var ui = Menu();
        // The ship index wraps over four ships: back from 0 gives 3, and forward from 3 gives 0.
        ui.PrevShip();
        Assert.Equal(3, Level_Manager.vehicle);
        ui.NextShip();
        Assert.Equal(0, Level_Manager.vehicle);
        // Selecting ship 1 shows the character lock panel. Back from there restores ship 0 and the
        // main panel. Selecting ship 0 moves from the ship panel UI[2] to UI[1].
        ui.OnShipNavigation();
        ui.NextShip();
        ui.OnShipSelect();
        Assert.True(ui.characterLockPanel.activeSelf);
        ui.OnBack_Character_Clicked();
        Assert.Equal(0, Level_Manager.vehicle);
        Assert.True(ui.UI[0].activeSelf);
        ui.OnShipNavigation();
        ui.OnShipSelect();
        Assert.Equal((false, true), (ui.UI[2].activeSelf, ui.UI[1].activeSelf));
    }

    [Fact]
    public void CharacterAndWeaponSelectOpenLockPanelsThatOkCloses()
    {
        var ui = Menu();
        ui.OnShipNavigation();
        // Character select opens UI[3] with the soldier weapon shown. In this state weapon select
        // shows the weapon lock panel and hides the weapon instead of loading. OK brings the
        // weapon back.
        ui.OnCharacterSelect();
        Assert.Equal((true, true), (ui.UI[3].activeSelf, ui.soldierWeapon.activeSelf));
        ui.OnWeaponSelect();
        Assert.Equal((true, false), (ui.weaponlockPanel.activeSelf, ui.soldierWeapon.activeSelf));
        Assert.False(ui.loadingImage.activeSelf);
        ui.OnOk_Click(ui.weaponlockPanel);
        Assert.Equal((false, true), (ui.weaponlockPanel.activeSelf, ui.soldierWeapon.activeSelf));
        // Back from weapons returns to the ship panel with the soldier shown. With character 1
        // chosen, character select shows the lock panel and hides the soldier, and OnOk_Click_Car
        // closes that panel.
        ui.OnBack_Weapon_Clicked();
        Assert.Equal((true, true), (ui.UI[2].activeSelf, ui.soldierCharacter.activeSelf));
        Level_Manager.character = 1;
        ui.OnCharacterSelect();
        Assert.Equal((true, false), (ui.characterLockPanel.activeSelf, ui.soldierCharacter.activeSelf));
        ui.OnOk_Click_Car(ui.characterLockPanel);
        Assert.False(ui.characterLockPanel.activeSelf);
    }

    [Fact]
    public void StoreOpensOverAPanelAndPurchasesUnlockNothing()
    {
        var ui = Menu();
        ui.OnShipNavigation();
        // Opening the store with 2 hides panel UI[2] and the soldier. Store_Close shows both
        // again.
        ui.Store_Open(2);
        Assert.Equal((false, true, false), (ui.UI[2].activeSelf, ui.UI[4].activeSelf, ui.soldierCharacter.activeSelf));
        // None of the purchase or restore calls changes the unlocked-level count, which stays at
        // 1.
        ui.Buy_UnlockAll();
        ui.Buy_UnlockLevels();
        ui.Restore();
        Assert.Equal(1, PlayerPrefs.GetInt(UI_Handler.UnlockedLevels));
        ui.Store_Close();
        Assert.Equal((true, false, true), (ui.UI[2].activeSelf, ui.UI[4].activeSelf, ui.soldierCharacter.activeSelf));
    }

    [Fact]
    public void SettingsToggleAndSaveSoundAndControls()
    {
        var ui = Menu();
        ui.OnSettingOpen();
        Assert.True(ui.UI[5].activeSelf);
        // Turning sound off takes effect after one frame: volume 0, flag 1 and slider 0. Turning
        // it on again restores volume 1 and flag 0 at once.
        ui.ToggleSound();
        EngineLoop.Step();
        Assert.Equal((0f, 1, 0f), (AudioListener.volume, PlayerPrefs.GetInt(Level_Manager.isSound_Disable), ui.soundSlider.value));
        ui.ToggleSound();
        Assert.Equal((1f, 0), (AudioListener.volume, PlayerPrefs.GetInt(Level_Manager.isSound_Disable)));
        // Tilt saves control mode 1 and shows Drag off and Tilt on. Drag saves mode 0 and shows
        // Drag on. Each change shows after one frame.
        ui.ToggleTilt();
        EngineLoop.Step();
        Assert.Equal((1, ui.DragOff, ui.TiltOn), (PlayerPrefs.GetInt(UI_Handler.controlUsed), ui.Drag.sprite, ui.Tilt.sprite));
        ui.ToggleDrag();
        EngineLoop.Step();
        Assert.Equal((0, ui.DragOn), (PlayerPrefs.GetInt(UI_Handler.controlUsed), ui.Drag.sprite));
        ui.OnSettingBack();
        Assert.Equal((true, false), (ui.UI[0].activeSelf, ui.UI[5].activeSelf));
    }

    [Fact]
    public void ExitQuitsAndNoClosesTheDialog()
    {
        var ui = Menu();
        // No closes the exit dialog without quitting. Both the exit button and Yes request a quit,
        // so the flag is cleared between the two checks.
        ui.exitDialog.SetActive(true);
        ui.OnNo();
        Assert.False(ui.exitDialog.activeSelf);
        Assert.False(Application.quitRequested);
        ui.OnExitClick();
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        ui.OnYes();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void WelcomeThenRateStepThenDailyReward()
    {
        // The first menu shows the welcome panel. The second sets RatePanal to 1 and shows the
        // rate panel but not the daily reward. With RatePanal reset to 0, a reward claim returns
        // to the rate step, and a second claim opens the daily reward panel.
        Menu();
        var reward = WelcomeReward.Welcome_ins;
        Assert.True(reward.Welcome.activeSelf);
        Menu();
        reward = WelcomeReward.Welcome_ins;
        Assert.Equal((1, true, false), (PlayerPrefs.GetInt("RatePanal"), reward.Rate.activeSelf, reward.DailyRewardPanel.activeSelf));
        reward.Rate.SetActive(false);
        PlayerPrefs.SetInt("RatePanal", 0);
        reward.GetReward(100);
        Assert.Equal((1, true, false), (PlayerPrefs.GetInt("RatePanal"), reward.Rate.activeSelf, reward.DailyRewardPanel.activeSelf));
        reward.GetReward(100);
        Assert.True(reward.DailyRewardPanel.activeSelf);
        // The next menu shows the daily reward button. Choosing to rate later brings up the daily
        // reward panel.
        Menu();
        Assert.True(WelcomeReward.Welcome_ins.DailyRewardButton.activeSelf);
        WelcomeReward.Welcome_ins.DailyRewardPanel.SetActive(false);
        Find<RateMe>().RateLater();
        Assert.True(WelcomeReward.Welcome_ins.DailyRewardPanel.activeSelf);
    }

    [Fact]
    public void WeaponStatsEaseToTheChosenWeaponAndSlotsRotate()
    {
        var ui = Menu();
        ui.OnShipNavigation();
        ui.OnCharacterSelect();
        var stats = Find<WeaponSelection>();
        // NextCharacter rotates the four slots right: [0,1,2,3] becomes [3,0,1,2], then [2,3,0,1].
        // Three PrevCharacter calls rotate left to [1,2,3,0]. The weapon index goes 2, 1, 0 and
        // then wraps to 3.
        var slots = stats.points.ToArray();
        stats.NextCharacter();
        Assert.Equal(new[] { slots[3], slots[0], slots[1], slots[2] }, stats.points);
        EngineLoop.Step();
        stats.NextCharacter();
        // The stat bars ease over frames. After five more frames, weapon 2's bars reach 80 and 50
        // to the nearest whole number.
        EngineLoop.Run(5);
        Assert.Equal(2, Level_Manager.weapons);
        Assert.Equal(80, stats.details[0].value, 0);
        Assert.Equal(50, stats.details[1].value, 0);
        for (int i = 0; i < 3; i++) stats.PrevCharacter();
        Assert.Equal(new[] { slots[1], slots[2], slots[3], slots[0] }, stats.points);
        Assert.Equal(3, Level_Manager.weapons);
    }

    [Fact]
    public void LoadingRunnerShowsOneSpriteAFrameAndWraps()
    {
        var ui = Menu();
        ui.loadingImage.SetActive(true);
        var runner = ui.loadingImage.GetComponentInChildren<RunnerAnimation>();
        var image = runner.GetComponent<UnityEngine.UI.Image>();
        // The runner shows one sprite per frame over four sprites, so five frames show 0, 1, 2, 3
        // and then 0 again.
        var seen = Enumerable.Range(0, 5).Select(_ => { EngineLoop.Step(); return image.sprite; }).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }.Select(i => runner.animaionSprites[i]), seen);
    }

    [Fact]
    public void WindowYawsByItsViewportXOnTheCameraThatDrawsItsLayer()
    {
        // Only the camera at the origin draws layer 5, where the window sits, so WindowAutoYaw
        // must pick it and not the one at x=50.
        CameraAt(new Vector3(50, 0, 0), 1 << 2);
        CameraAt(Vector3.zero, 1 << 5);
        var window = new GameObject("Window") { layer = 5 };
        // At depth 10, x is tan(π/6)·16/9·10/2, about 5.13. The expected local yaw is 10 degrees
        // within one decimal, and disabling the window resets it to face forward.
        window.transform.position = new Vector3((float)System.Math.Tan(System.Math.PI / 6) * 16 / 9 * 10 / 2, 0, 10);
        var yaw = window.AddComponent<WindowAutoYaw>();
        EngineLoop.Step();
        Assert.Equal(Vector3.zero, yaw.uiCamera.transform.position);
        var forward = window.transform.localRotation * Vector3.forward;
        Assert.Equal(10, System.Math.Atan2(forward.x, forward.z) * 180 / System.Math.PI, 1);
        window.SetActive(false);
        Assert.Equal(Vector3.forward, window.transform.localRotation * Vector3.forward);
    }
}
