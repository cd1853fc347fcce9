/*
 * Holds back an install action until the ad cube is destroyed or the app is paused. Notify only
 * raises a flag. TakeNotifyAction then picks by notificationMode: it either sends an Android
 * notification with the AdManager's product name and URL, or opens the product URL. It then clears
 * the flag.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour {
	public enum NotificationMode
	{
		CONVERT_ON_PAUSE,
		DELAY_NOTIFICATION
	};

	private bool shouldSendNotificationLater = false;
	private const string KEY_IOS_URL = "KEY_APP_URL";
	private CubeSettings cubeSettings;

	// Options for how the ad behaves
	private bool oculusPresence;
	public NotificationMode notificationMode = NotificationMode.CONVERT_ON_PAUSE;

	public bool autoSend = false;

	void Awake() {
		cubeSettings = GetComponentInParent<CubeSettings>();
	}

	// Use this for initialization
	void Start () {
		// On iPhone, this expects an object named PlayBadge in the scene and gives it iOSTexture.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameObject badgeObject = GameObject.Find ("PlayBadge");
			badgeObject.GetComponent<Renderer>().material.mainTexture = iOSTexture;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Notify() {
		shouldSendNotificationLater = true;
	}

	void SendNotificationAndroid() {
		NativeUtils.SendNotification(
			GetComponent<AdManager>().productName,
			GetComponent<AdManager>().productUrl);
	}

	void SendNotificationIos() {

	}

	void OnDestroy() {
		Debug.Log("Sending notification on cube destroy");
		TakeNotifyAction();
	}

	void TakeNotifyAction() {
		if (shouldSendNotificationLater) {
			if (notificationMode == NotificationMode.DELAY_NOTIFICATION) {
				SendNotificationAndroid ();
			} else if (notificationMode == NotificationMode.CONVERT_ON_PAUSE) {
				Application.OpenURL(GetComponent<AdManager>().productUrl);
			}

			// Clearing the flag means a pause followed by destroy acts only once.
			shouldSendNotificationLater = false;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only the pausing edge acts, and resuming does nothing.
		if (pauseStatus)
		{
			TakeNotifyAction();
		}
	}

	public Texture iOSTexture;
}
