// Does the engine's part: registers the scenes, loads the main menu and plays through the way a
// player's buttons and machines do, printing what the player sees.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Silences Debug.Log so the console holds only the Show lines, though Debug.LogError still writes
// to standard error.
Debug.enabled = false;
Scenes.Register();
// LoadScene only queues the scene; EngineLoop.Step builds it at the end of the first frame and
// sends Start on the next, so Run(2) leaves the menu loaded and started.
SceneManager.LoadScene("MainMenu");
EngineLoop.Run(2);
var menu = Object.FindObjectOfType<UI_Handler>();
Show("Main menu");
menu.OnPlayClicked(false);
menu.Level_Next(1);
menu.Onlevel_select();
Show("Level 2 chosen");
menu.OnOk_Click_Car(menu.lockPanel);
menu.Level_Next(-1);
menu.Onlevel_select();
Show("Level 1 chosen");
while (Object.FindObjectOfType<Level_Changer>() == null) EngineLoop.Step();
// Level_Changer exists only in the scenes that Scenes.Gameplay builds, so once the loop above
// finds one, loading is over and gameplay is in place.
Console.WriteLine($"Loading bar finished at {menu.loadingSlider[0].value}");
// One more frame sends Start to the new scene's behaviours before their instances are used.
EngineLoop.Step();
var manager = Level_Manager.instance;
var changer = Level_Changer.instance;
Show("Gameplay");
changer.OK_run(changer.panels[8]);
EngineLoop.Run(1);
Show("Objective dialog closed");
manager.CycleVehicles();
manager.CycleVehicles();
manager.CycleVehicles(2);
manager.ActivateMachine();
// Vehicle 2 is the harvester, moved one unit per frame up the wheat lane at x -20 and then the
// corn lane at x 20; crops sit at z 10 to 37, so each comes within reach 3, e.g. the crop at 37
// when the harvester reaches 40.
foreach (var x in new[] { -20, 20 })
    for (float z = 10; z <= 40; z += 1) Drive(2, x, z);
Show("Fields harvested");
manager.CycleVehicles();
manager.CycleVehicles(0);
EngineLoop.Step();
Show("Tractor with trolley taken");
// The trolley rides 4 units behind the tractor, so z 104 puts it at z 100 inside the Silo trigger
// at x 0; x 100 next puts it at the Market.
Drive(0, 0, 104);
Show("Crop collected");
Drive(0, 100, 104);
EngineLoop.Run(3);
Show("Crop delivered");
changer.OnMainMenuClick(false);
EngineLoop.Run(1);
Show("Back in the main menu");

// Moving the vehicle directly and stepping one frame lets triggers and Field_Manager.Update see
// the new position.
void Drive(int vehicle, float x, float z)
{
    manager.playerVehicles[vehicle].transform.position = new Vector3(x, 0, z);
    EngineLoop.Step();
}

// Lists the direct children of objects named Canvas or HUD that FindObjectsOfType finds, every
// non-empty Text, and the saved money and unlocked-levels prefs.
void Show(string step)
{
    Console.WriteLine($"== {step}");
    var shown = Object.FindObjectsOfType<Transform>().Where(t => t.parent && t.parent.name is "Canvas" or "HUD").Select(t => t.name);
    Console.WriteLine("   shown: " + string.Join(", ", shown));
    var texts = Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.text != "").Select(t => $"{t.name}: {t.text}");
    Console.WriteLine("   texts: " + string.Join(" | ", texts));
    Console.WriteLine($"   money {PlayerPrefs.GetInt(Level_Manager.money)}, levels unlocked {PlayerPrefs.GetInt(UI_Handler.UnlockedLevels)}");
}
