/*
 * Runs a rewarded-ad revive flow. showAd spawns one reward ad cube and subscribes to its event
 * system, and adActive blocks another until the reward finishes. Finishing brings back the revive
 * object, menu and game. A failure, a skip or a back press saves gameOver to PlayerPrefs, mutes
 * audio and loads AdScene. In the editor the reward is granted at once without any ad.
 */
using UnityEngine;

/// <summary>
/// Sample script to handle reward and the options provided
/// </summary>
public class RewardScript : MonoBehaviour {

	public bool adStarted=false;
	public GameObject gameParent;
	bool adActive=false;
	public GameObject rewardAd;
	public  GameObject menu;
    private GameObject cloneAd;
	public GameObject reviveObj;
	public GameObject rewardedAd;
	GameObject VRSetup;
	public static RewardScript instance;

	// Use this for initialization
	void Start () {
		// Holds the most recently started instance.
		instance = this;
		adStarted = false;
		adActive = false;
		Time.timeScale = 1;

		// The spawned VR setup object stays hidden until the reward finishes.
		VRSetup = GameObject.Find ("VRSetup(Clone)");

		if (VRSetup != null) {
			VRSetup.SetActive (false);
		}
	}

	void OnAdFinished() {
		adActive = false;
		reviveObj.SetActive (true);
		rewardedAd.SetActive(false);
		menu.SetActive (true);
		gameParent.SetActive (true);

		if (VRSetup != null) {
			VRSetup.SetActive (true);
		}
	}
	void OnAdFailedToLoad() {
        adStarted = false;
		AudioListener.volume = 0;
		// adSceneManager reads this gameMode value when enabled to pick which panel to show.
		PlayerPrefs.SetString ("gameMode", "gameOver");
		Application.LoadLevel ("AdScene");
	}
	void OnSkip(long skipTime) {
		AudioListener.volume = 0;
		PlayerPrefs.SetString("gameMode","gameOver");
		Application.LoadLevel ("AdScene");
	}

	public void backBtn() {
		AudioListener.volume = 0;
		PlayerPrefs.SetString("gameMode","gameOver");
		Application.LoadLevel ("AdScene");
	}

	public void showAd() {
		if (!adActive) {
			if(Application.isEditor){
				adStarted = true;
				adActive = true;

				OnAdFinished();

			}else{
				adStarted = true;
				// Cancels the revive panel's 22-second timeout so it cannot end the round while
				// the ad plays. This needs revivePanelInstance to be set, which happens when that
				// panel is enabled.
				revivePanelScript.revivePanelInstance.canclInvokeFtn();
				adActive = true;
				// The flag is set on the prefab before Instantiate, so the clone's
				// VideoCubeMode.Awake already sees isReward as true.
				rewardAd.GetComponent<CubeSettings>().isReward = true;
				cloneAd = (GameObject)Instantiate(rewardAd,new Vector3(0,0.6f,1.627f),Quaternion.identity);
				// VideoCubeMode.Enter hides the objects in this list and Exit shows them again.
				cloneAd.GetComponent<CubeSettings>().objectsToHide.Add(menu);
				cloneAd.GetComponentInChildren<AdvrEventSystem>().OnAdFailed += OnAdFailedToLoad;
				cloneAd.GetComponentInChildren<AdvrEventSystem>().OnRewardFinished += OnAdFinished;
				cloneAd.GetComponentInChildren<AdvrEventSystem>().OnSkipClicked += OnSkip;
			}

    }
	}
}
