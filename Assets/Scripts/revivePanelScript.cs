/*
 * Gives the revive panel a 22-second limit. Each enable registers the panel as the static instance
 * and schedules gameOver. RewardScript.showAd cancels that timer.
 */
using UnityEngine;

public class revivePanelScript : MonoBehaviour {

	public RewardScript rewardedScript;
	public static revivePanelScript revivePanelInstance;

	// Use this for initialization
	void Start () {
	
	}
	void OnEnable()
	{
		revivePanelInstance = this;
		Invoke ("gameOver", 22f);
	}

	void gameOver()
	{
		// The round ends through backBtn only if no rewarded ad has started.
		if (!rewardedScript.adStarted)
		{
			rewardedScript.backBtn();
		}
	}

	public void canclInvokeFtn()
	{
		CancelInvoke ("gameOver");
	}
}
