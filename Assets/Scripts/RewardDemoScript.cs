using UnityEngine;

/// <summary>
/// A tap or showAd spawns one reward cube; adActive blocks a second one until the reward finishes,
/// and a failure or skip ends the round in adScene.
/// </summary>
public class RewardDemoScript : MonoBehaviour {

	public bool adStarted=false;
	public GameObject gameParent;
	bool adActive=false;
	public GameObject rewardAd;
	public  GameObject menu;
    private GameObject cloneAd;
    public GameObject rewardedAd;

	// Use this for initialization
	void Start () {
		adStarted = false;
		adActive = false;
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			if (!adActive) {

				adActive = true;
				rewardAd.GetComponent<CubeSettings>().isReward = true;
				// The flag is set on the template before cloning so the clone copies it;
				// VideoCubeMode reads it in Awake, which runs during Instantiate.
				cloneAd = (GameObject)Instantiate(rewardAd,new Vector3(0,0.6f,1.627f),Quaternion.identity);
				cloneAd.GetComponent<CubeSettings>().objectsToHide.Add(menu);
				// As in showAd, a failure or skip ends the round in adScene.
				cloneAd.GetComponentInChildren<AdvrEventSystem>().OnAdFailed += OnAdFailedToLoad;
				cloneAd.GetComponentInChildren<AdvrEventSystem>().OnRewardFinished += OnAdFinished;
				cloneAd.GetComponentInChildren<AdvrEventSystem>().OnSkipClicked += OnSkip;
			}
		}
	
	}
	void OnAdFinished() {
		adActive = false;
		rewardedAd.SetActive(false);
		menu.SetActive (true);
		gameParent.SetActive (true);
	}
	void OnAdFailedToLoad() {
        adStarted = false;
		AudioListener.volume = 0;
		PlayerPrefs.SetString ("gameMode", "gameOver");
		// Failure, skip and back all mute audio and store "gameOver", which adSceneManager reads
		// to pick its panel.
		Application.LoadLevel ("adScene");
	}
	void OnSkip(long skipTime) {
		AudioListener.volume = 0;
		PlayerPrefs.SetString("gameMode","gameOver");
		Application.LoadLevel ("adScene");
	}

	public void backBtn() {
		AudioListener.volume = 0;
		PlayerPrefs.SetString("gameMode","gameOver");
		Application.LoadLevel ("adScene");
	}

	public void showAd() {
		if (!adActive) {
            adStarted = true;
            adActive = true;
			rewardAd.GetComponent<CubeSettings>().isReward = true;
			cloneAd = (GameObject)Instantiate(rewardAd,new Vector3(0,0.6f,1.627f),Quaternion.identity);
            cloneAd.GetComponent<CubeSettings>().objectsToHide.Add(menu);
            cloneAd.GetComponentInChildren<AdvrEventSystem>().OnAdFailed += OnAdFailedToLoad;
            cloneAd.GetComponentInChildren<AdvrEventSystem>().OnRewardFinished += OnAdFinished;
            cloneAd.GetComponentInChildren<AdvrEventSystem>().OnSkipClicked += OnSkip;
        }
	}
}
