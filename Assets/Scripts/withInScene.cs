using UnityEngine;
using AirpushSDK;

public class withInScene : MonoBehaviour {

	/// <summary>
	/// adsShow : this GameObject will contain the ad to be shown i.e. at the start of the game for demonstration purpose.
	/// game : this components of the game will be shown to the user as soon as the play button is pressed.
	/// switchToGVRAds : if this bool is true and gvrAds are allowsd in the publication section of dashboard then on failing to load VSAds , you will see GVRAds.
	/// AdsSwitchScript : this script will switch the rendering screen to GVRAds
	/// </summary>
	/// 
	public GameObject adsShow;
	public GameObject game;
	public bool switchToGVRAds;
	public SwitchAds AdsSwitchScript;

	/// <summary>
	/// m_AdListener : this ADmanger object will listen for all the callback methods registered for the different events of an ad i.e. ad loaded , failed to load , ad started to finished to clicked.
	/// m_adManager : this ADmanager object will allow us to manage our ads in webview,VSads, and GVRads by exposing many methods 
	/// ad360Obj : this gameObject is used to store the VR/360 rendering screen in which the ad video is played
	/// ad360ObjClone : this object is used to store the copy of this VR/360 rendering screen , as we may need to delete both of them depending on the order they are instantiated and the ad closeed
	/// </summary>
	/// 
	public AdListenerManager m_AdListener;
	public CallAdManager m_adManager;

	private GameObject ad360Obj;
	private GameObject ad360ObjClone;

	void Start(){
	}

	void OnEnable () {
		m_adManager.call_ShowCachedAd();
		m_AdListener.OnAdDestroyed += LoadNextLevel;
		m_AdListener.OnAdStarted += AdStarted;
		m_AdListener.OnErrorOccurred += AdError;
	}

	void OnDisable () {
		// Removes the same three handlers added in OnEnable, so re-enabling this object does not
		// run each callback twice.
		m_AdListener.OnAdDestroyed -= LoadNextLevel;
		m_AdListener.OnAdStarted -= AdStarted;
		m_AdListener.OnErrorOccurred -= AdError;
	}

	void LoadNextLevel(){
		//Here VS Ad is closed and you load the other scene
		game.SetActive (true);
		adsShow.SetActive (false);
		// Either the original 360 screen or its "(Clone)" copy may be present, so both are looked
		// up by name; Find returns null when no active object matches, which the checks below
		// handle.
		ad360Obj = GameObject.Find ("Video360Screen");
		ad360ObjClone = GameObject.Find ("Video360Screen(Clone)");

		if(ad360Obj != null){
			Destroy(ad360Obj);
		}

		if(ad360ObjClone != null){
			Destroy(ad360ObjClone);
		}
			

	}

	void AdStarted(){
		//Here Ad is stated
	}

	void Update(){
		// Android's Back key is reported as KeyCode.Escape.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			game.SetActive (true);
			adsShow.SetActive (false);
		}
	}
	void AdError(){
		Debug.Log ("virtual failed to load in demo ad show");
		// With switchToGVRAds set, the failure hands over to GVR ads instead of showing the game.
		if(switchToGVRAds)
			AdsSwitchScript.VSToGVRAds();
		else
			LoadNextLevel();
	}
}
