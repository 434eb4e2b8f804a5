/*
 * Hides the rating panel on start; rating later reveals the daily reward button and panel through
 * WelcomeReward.Welcome_ins.
 */
using UnityEngine;

public class RateMe : MonoBehaviour {
	public GameObject RatePanel;

	void Start () {
         RatePanel.SetActive(false);


    }
	
    public void RateNow(){
    }
    public void RateLater(){
		
        WelcomeReward.Welcome_ins.DailyRewardButton.SetActive(true);
        WelcomeReward.Welcome_ins.DailyRewardPanel.SetActive(true);
        
    }
}
