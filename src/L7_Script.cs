/*
 * Drives a four-stage farming objective sequence for one level. Update checks it once per frame,
 * and an else-if chain advances it strictly in order, so only the first unfinished stage is
 * evaluated. Stage results come from other components: crop progress on one or two Field_Manager
 * fields, the machine type of a FarmingMachinery, and the done flags of two DetectTriggerTag
 * triggers. Each finished stage adds 100 to the saved score through Level_Changer, shows the next
 * objective text on the HUD and activates the next activity objects. The last stage asks
 * Level_Manager to end the level as completed.
 */
using UnityEngine;
using System.Collections;

//Constant Monitor Level TASK And Activate New TASK Objectives
public class L7_Script : MonoBehaviour {

    public Level_Manager parent;
    /// <summary>
    /// Guards the final stage so LevelEnd is requested only once while Update keeps running.
    /// </summary>
    bool levelComplete;

    //Objective Status
    public bool[] Objectives;
    public bool[] actions;

    //disable after objective is complete
    public GameObject[] Activities;
    public bool checkWheat;
    public CropStatus _wheatCropStatus;
    public Field_Manager _wheatField;

    [Space]
    public bool checkCorn;
    public CropStatus _cornCropStatus;
    public Field_Manager _cornField;

    //Objectives Text
    public string[] Objectives_Text;

    //For Floating Text UI
    public string[] Messages;

    bool coRoutine;
    bool coRoutineDone;

    MobileControlsUI mobileControls;

    public GameObject NextCheck;

    int count;
    int _score;

    void Start() {
        Invoke("InitializeFields", 0.5f);

        Activities[1].GetComponent<CutsceneActivity>().SetBool("ScaleInOut");

        if (checkWheat) {
            // The post-increment passes index 0 and leaves count at 1, so when both crops are
            // checked the corn line below shows Objectives_Text[1] in HUD slot 1.
            vHUDController.instance.SetMessage(Objectives_Text[count], count++);
        }

        if (checkCorn) {
            vHUDController.instance.SetMessage(Objectives_Text[count], count);
        }
    }

    /// <summary>
    /// Runs half a second after Start and applies the configured crop statuses to both fields.
    /// </summary>
    void InitializeFields() {
        _wheatField.SetStatus(_wheatCropStatus);
        _cornField.SetStatus(_cornCropStatus);
    }

    void Update() {
        // Objectives are not evaluated while time is stopped; Level_Changer starts the scene with
        // timeScale 0 until a dialog is dismissed.
        if (Time.timeScale <= 0)
            return;

        if (!Objectives[0]) {

            if (checkWheat) {
                Objectives[0] = _wheatField.CurrentProgress >= 71.2f;
            }

            if (checkCorn) {
                // With both flags set, the corn check also needs the wheat result. For example,
                // wheat at 80 and corn at 50 leaves the objective false.
                Objectives[0] = ((checkWheat && Objectives[0]) || !checkWheat) && _cornField.CurrentProgress >= 71.2f;
                Activities[2].GetComponent<CutsceneActivity>().SetBool("ScaleInOut");
                // Mirrors whether Level_Manager has handed control to vehicle 2; once it has, the
                // hint animations below are reset.
                actions[0] = parent.playerVehicles[2].GetComponent<RCC_CarControllerV3>().canControl;
            }

            if (actions[0]) {
                Activities[2].GetComponent<CutsceneActivity>().ResetBool("ScaleInOut");
                Activities[1].GetComponent<CutsceneActivity>().ResetBool("ScaleInOut");
            }

            // Runs in the frame the objective turns true; the next frame moves on to the following
            // else-if stage, so the reward is given once.
            if (Objectives[0]) {
                _score += 100;
                Level_Changer.instance.UpdateScore(100);
                vHUDController.instance.SetMessage(Objectives_Text[1], 0);
                parent.playerTools[5].SendMessage("EnableParticle");
            }
        }
        else if (!Objectives[1]) {
            // Becomes true once the machinery in Activities[3] reports the trolly machine type.
            Objectives[1] = Activities[3].GetComponent<FarmingMachinery>()._machineType.Equals(MachineType.Trolly);
            Activities[1].GetComponent<CutsceneActivity>().SetBool("ScaleInOut");
            Activities[4].GetComponent<CutsceneActivity>().SetBool("ScaleInOut");

            actions[1] = parent.playerVehicles[0].GetComponent<RCC_CarControllerV3>().canControl;
            if (actions[1]) {
                Activities[1].GetComponent<CutsceneActivity>().ResetBool("ScaleInOut");
                Activities[4].GetComponent<CutsceneActivity>().ResetBool("ScaleInOut");
            }

            if (Objectives[1]) {
                _score += 100;
                Level_Changer.instance.UpdateScore(100);
                vHUDController.instance.SetMessage(Objectives_Text[2], 0);
                Activities[5].SetActive(true);
            }
        }

        //Collect Material Check
        else if (!Objectives[2]) {
            Objectives[2] = Activities[5].GetComponent<DetectTriggerTag>().done;

            if (Objectives[2]) {
                _score += 100;
                Level_Changer.instance.UpdateScore(100);

                vHUDController.instance.SetMessage(Objectives_Text[3], 0);
                Activities[6].SetActive(true);
                Activities[7].SetActive(true);
            }
        }
        else if (!Objectives[3]) {
            Objectives[3] = Activities[6].GetComponent<DetectTriggerTag>().done;
            if (Objectives[3] && !levelComplete) {
                Debug.Log("Level Complete Called", this);

                _score += 100;
                Level_Changer.instance.UpdateScore(100);
                // Level_Manager waits two seconds before the complete panel appears with a score
                // of 200.
                Level_Manager.instance.LevelEnd(200, true, -1);
                levelComplete = true;
            }
        }
    }
    /// <summary>
    /// Sets coRoutineDone after the given delay in scaled time.
    /// </summary>
    IEnumerator Delayed_Objective(float time) {
        yield return new WaitForSeconds(time);
        coRoutineDone = true;
    }
}
