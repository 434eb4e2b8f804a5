/*
 * Chooses one popup per launch from flags saved in PlayerPrefs: the welcome panel on first run,
 * then the rate panel once, and after that the daily reward button and panel. GetReward repeats
 * the last two steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeReward : MonoBehaviour
{
  public static WelcomeReward Welcome_ins;
  public Text cointext;
  public GameObject Welcome;
  public GameObject Rate ;
  public GameObject DailyRewardButton;
  public GameObject DailyRewardPanel;

  void Start()
  {
    Welcome_ins = this;
    // GetInt returns 0 for a missing key, so a fresh install takes this branch. Setting the key to
    // 1 keeps the panel from showing again.
    if (PlayerPrefs.GetInt("WellcomeReward") == 0)
    {
      Debug.Log(" AD_WellcomeRewardFlag true");
      PlayerPrefs.SetInt("WellcomeReward", 1);
      Welcome.SetActive(true);
    }
    else if (PlayerPrefs.GetInt("RatePanal") == 0)
    {
      PlayerPrefs.SetInt("RatePanal", 1);
      Rate.SetActive(true);
    }
    else
    {
      print("Daily bonus");
      DailyRewardButton.SetActive(true);
      DailyRewardPanel.SetActive(true);
    }
  }

  public void GetReward(int reward)
  {
    // Uses the same order as Start without the welcome step, so the rate panel is shown at most
    // once before the daily reward UI.
    if (PlayerPrefs.GetInt("RatePanal") == 0)
    {
      PlayerPrefs.SetInt("RatePanal", 1);
      Rate.SetActive(true);
      print("RatePanelMainD true");
    }
    else
    {
      DailyRewardButton.SetActive(true);
      DailyRewardPanel.SetActive(true);
    }
  }
}
