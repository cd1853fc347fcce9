/*
 * Plays a video ad on a cube and handles the stages around it. Awake gathers sibling components
 * and, for reward cubes, hides four faces; Start wires the right panel as the side button. Enter
 * hides the listed objects, mutes audio, starts a stopwatch and the video, and moves the cube's
 * parent to the video position. Exit undoes this, reports the elapsed time and sets
 * videoFinishTrigger. Update then waits for the animator to reach Idle before it reports a
 * completed reward and either destroys the cube or hands over to NotificationCubeMode.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class VideoCubeMode : MonoBehaviour, ICubeMode {

	public Texture closeTexture;
	Texture originalSideButtonTexture;
	public Texture installTexture;
	public GameObject videoObject;
	public GameObject progressBar;

	public GvrVideoPlayerTexture videoTexturePlayer;

	const float DEMO_VIDEO_LENGTH = 22f;
	CubeSettings cubeSettings;
	CubeManager cubeManager;

	AdvrEventSystem eventSystem;

	bool isCubeVideoModeActive = false;
	Stopwatch videoStopWatch;

	const string localPath = "jar:file://${Application.dataPath}!/assets/";
	const string localVideoName = "default.mp4";
	/// <summary>
	/// The trigger hashes are computed once, and Enter and Exit reuse them.
	/// </summary>
	int startVideoHash = Animator.StringToHash("gazeTrigger");
	int endVideoHash = Animator.StringToHash("EndTrigger");
	Vector3 originalPosition;

	bool didFinishVideo;
	bool didClickVideoButton;
	bool videoFinishTrigger = false;

	/// <summary>
	/// Share of playback after which a reward cube's side button appears; for example, 0.31 passes
	/// and 0.29 does not.
	/// </summary>
	const float INSTALL_BUTTON_PROGRESS = 0.3f;
	bool didClickInstall = false;


	GameObject videoSideButton;

	void Start() {
		// cubeManager is set in Awake, which runs before Start.
		videoSideButton = cubeManager.rightPanel;
		videoSideButton.GetComponent<GazeButton>().SetClickCallback(OnVideoButtonClicked);

		closeTexture = (Texture2D)Resources.Load("CloseAd");
		installTexture = (Texture2D)Resources.Load("InstallButton");

		// A demo cube loads a bundled local file as a non-DASH video right away instead of waiting
		// for InitAdData.
		if (cubeSettings.isDemo)
		{
			SetVideoType (GvrVideoPlayerTexture.VideoType.Other);
			SetVideoName (localPath + localVideoName);
			SetVideoContentId (localPath + localVideoName);
			videoObject.GetComponent<GvrVideoPlayerTexture> ().Init ();
		}

		// Exit moves the parent back to this recorded position.
		originalPosition = transform.position;
	}

	void Awake() {
		cubeSettings = GetComponentInParent<CubeSettings>();
		cubeManager = GetComponent<CubeManager>();
		videoObject = GetComponentInChildren<PlayVideo>().gameObject;
		eventSystem = GetComponent<AdvrEventSystem>();

		progressBar = GameObject.Find("GVRProgressBar");

		videoTexturePlayer = videoObject.GetComponent<GvrVideoPlayerTexture>();

		// Reward cubes lose these four child faces, and Update reveals the side button later.
		if(cubeSettings.isReward == true) {
			transform.Find ("Right").gameObject.SetActive (false);
			transform.Find ("Left").gameObject.SetActive (false);
			transform.Find ("Bottom").gameObject.SetActive (false);
			transform.Find ("Back").gameObject.SetActive (false);
		}
	}

	void LateUpdate() {
		// video progress
		if (isCubeVideoModeActive) {
			// LateUpdate runs after Update, so the bar shows this frame's position.
			SetProgress(GetProgress());
		}
	}

	bool adLoadTrigger = true;
	void Update() {
		bool isDemoCube = cubeSettings.isDemo;

		isDemoCube = false;

		// The activeSelf check means the side button is revealed at most once, the first frame
		// progress passes 0.3.
		if (cubeSettings.isReward && videoSideButton.activeSelf == false) {
			float progress = GetProgress ();

			if (progress > INSTALL_BUTTON_PROGRESS) {
				videoSideButton.SetActive (true);
			}
		}

		// when video is ready, play the video
		if (isDemoCube || (videoTexturePlayer.PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ready)) {
			// adLoadTrigger lets NotifyAdLoaded fire only on the first Ready frame.
			if (adLoadTrigger) {
				GetComponent<AdvrEventSystem> ().NotifyAdLoaded ();
				adLoadTrigger = false;
			}
		}

		// finished playing the video
		if (videoObject.GetComponent<GvrVideoPlayerTexture> ().PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ended
			&& didFinishVideo == false &&
			isCubeVideoModeActive)
		{
			OnVideoFinish ();
		}

		// Teardown waits until the animator's base layer is back in Idle, so the closing animation
		// has finished first.
		if (isCubeVideoModeActive == false && videoFinishTrigger) {
			if (cubeManager.myAnimator.GetCurrentAnimatorStateInfo (0).IsName ("Idle")) {
				videoSideButton.GetComponent<Renderer>().material.mainTexture = originalSideButtonTexture;
				videoObject.GetComponent<PlayVideo> ().StopVideo ();

				// Reward completion is reported only if the video reached Ended, not when the side
				// button closed it early.
				if (didFinishVideo == true) {
					GetComponent<AdvrEventSystem> ().NotifyRewardCompleted ();
				}

				// A reward cube closed without its side button being clicked destroys its whole
				// parent; any other cube moves on to notification mode.
				if (cubeSettings.isReward == true && didClickVideoButton == false) {
					Destroy (transform.parent.gameObject);
				} else {
					GetComponent<NotificationCubeMode> ().Enter ();
				}

				// Clearing the trigger keeps the teardown from running more than once.
				videoFinishTrigger = false;
			}
		}
	}

	void OnVideoFinish() {
		didFinishVideo = true;

		// After the video ends, cubes with an install click or reward cubes close after 2 s and
		// report an auto close; other cubes wait 15 s. Exit cancels the pending call, so a manual
		// close comes first.
		if (didClickInstall || cubeSettings.isReward) {
			Invoke ("Exit", 2.0f); // This is a safeguard in case the user downloaded the app in the background (not sure if android will suspend it in real cardboard)
			eventSystem.NotifyVideoAutoClose ();
		} else {
			Invoke ("Exit", 15); // This is a safeguard in case the user downloaded the app in the background (not sure if android will suspend it in real cardboard)
		}
	}

	/// <summary>
	/// Moves the transform linearly over timeToMove seconds, stepping once per frame and turning
	/// the cube to face the user. With timeToMove 1 at 60 fps, t grows by about 1/60 per frame. On
	/// the final step t passes 1, and Lerp clamps it to the target.
	/// </summary>
	public IEnumerator MoveToPosition(Transform transform, Vector3 position, float timeToMove)
	{
		var currentPos = transform.position;
		var t = 0f;
		while(t < 1)
		{
			t += Time.deltaTime / timeToMove;
			transform.position = Vector3.Lerp(currentPos, position, t);
			GetComponent<AdViewDetection>().FaceUser();
			yield return null;
		}
	}

	void OnVideoButtonClicked() {
		didClickVideoButton = true;
		// The skip is reported with time 0 before the cube closes.
		eventSystem.NotifySkipClicked(0);
		Exit();
	}

	void SendInstallNotification() {
		didClickInstall = true;

		// If the video has already ended, an install click closes the cube after 2 s.
		if (didFinishVideo) {
			Invoke ("Exit", 2.0f);
		}

		GetComponent<NotificationManager>().Notify();
		eventSystem.NotifyInstallClick(videoObject.GetComponent<GvrVideoPlayerTexture>().CurrentPosition, 0);
	}

    public bool IsActive() {
        return isCubeVideoModeActive;
    }

	/// <summary>
	/// Ad videos stream as DASH, with the URL used as both the URL and the content id. Init comes
	/// after these settings are in place.
	/// </summary>
	public void InitAdData(string videoUrl) {
		SetVideoType (GvrVideoPlayerTexture.VideoType.Dash);
		SetVideoName (videoUrl);
		SetVideoContentId (videoUrl);
		videoObject.GetComponent<GvrVideoPlayerTexture> ().Init ();
	}

	void SetVideoName(string videoName) {
		videoObject.GetComponent<GvrVideoPlayerTexture>().videoURL = videoName;
	}

	void SetVideoType(GvrVideoPlayerTexture.VideoType videoType) {
		videoObject.GetComponent<GvrVideoPlayerTexture>().videoType = videoType;
	}		

	void SetVideoContentId(string videoContentId) {
		videoObject.GetComponent<GvrVideoPlayerTexture>().videoContentID = videoContentId;
	}		

	public void PlayVideo() {
		videoObject.GetComponent<PlayVideo>().StartVideo();
	}

	public void Enter() {

        // These flags are reset on every entry, so the same cube can play again.
        isCubeVideoModeActive = true;
        didFinishVideo = false;
        didClickVideoButton = false;
        didClickInstall = false;

		GetComponent<AdvrEventSystem>().NotifyVideoStarted();
		GetComponent<RotateAd>().stopRotation();

		if (GetComponent<GazeButton>() != null) {
			GetComponent<GazeButton> ().SetLoadingBar (false);
		}

		videoSideButton.GetComponent<GazeButton>().SetCollider (true);

		// The side button's texture is saved here so Update can restore it after exit.
		originalSideButtonTexture = videoSideButton.GetComponent<Renderer>().material.mainTexture;
		videoSideButton.GetComponent<Renderer>().material.mainTexture = cubeSettings.isReward?installTexture:closeTexture;
		videoStopWatch = new Stopwatch();
		videoStopWatch.Start();
		GetComponent<Animator>().SetTrigger(startVideoHash);
		videoObject.GetComponent<PlayVideo>().StartVideo();
		StartCoroutine(MoveToPosition (transform.parent, cubeSettings.GetTargetVideoPosition (), 1f));

		foreach (GameObject obj in cubeSettings.objectsToHide) {
			if (obj != null) {
				obj.SetActive (false);
			}
		}

		foreach (AudioSource source in cubeSettings.audioSources) {
			if (source != null) {
				source.mute = true;
			}
		}

        // autoSend starts the install step at once, unless an object named InterstitialConfig is
        // in the scene.
        bool isInterstitial = GameObject.Find("InterstitialConfig") != null;
		if (GetComponent<NotificationManager> ().autoSend && !isInterstitial) {
			SendInstallNotification ();
		}
	}

	/// <summary>
	/// Returns 0 before the first Enter, when no stopwatch exists. On Android it is position
	/// divided by duration, so 5000 of 20000 gives 0.25; on other platforms it stays at the 0.00001
	/// floor. The floor keeps the bar's scale above zero.
	/// </summary>
	float GetProgress() {
		float progressPercentage = 0.0f;

		if (videoStopWatch == null) {
			return 0.0f;
		}

		if (Application.platform == RuntimePlatform.Android) {
			if (videoTexturePlayer.VideoDuration != 0) {
				progressPercentage = videoTexturePlayer.CurrentPosition / (float)(videoTexturePlayer.VideoDuration);
			}
		}
			
		progressPercentage = Mathf.Clamp(progressPercentage, 0.00001f, 1.0f);
		return progressPercentage;
	}

	void SetProgress(float percentage) {
		var pScale = progressBar.transform.localScale;
		var pPosition = progressBar.transform.localPosition;

		pScale.x = percentage;
		// The center is shifted to (p - 1) / 2 so a unit-wide bar stays pinned at its left edge.
		// For p = 0.25, scale is 0.25 and x is -0.375, which keeps the left edge at -0.5.
		pPosition.x = (percentage - 1) / 2;

		progressBar.transform.localScale = pScale;
		progressBar.transform.localPosition = pPosition;
	}

	public void Exit()
	{
        // Cancels any timed Exit still pending, so Exit does not run twice.
        CancelInvoke("Exit");
        isCubeVideoModeActive = false;
		GetComponent<Animator>().SetTrigger(endVideoHash);
		StartCoroutine(MoveToPosition (transform.parent, originalPosition , 1f));
		videoStopWatch.Stop();
		// The stopwatch is stopped before it is read, so the reported milliseconds cover exactly
		// the video session.
		eventSystem.NotifyVideoEnded(videoStopWatch.ElapsedMilliseconds);
		videoStopWatch.Reset();

		if (GetComponent<GazeButton>() != null) {
			GetComponent<GazeButton> ().SetLoadingBar (false);
		}

		videoSideButton.GetComponent<GazeButton>().SetCollider (false);

		GetComponent<RotateAd>().startRotation();

		foreach (GameObject obj in cubeSettings.objectsToHide) {
			if (obj != null) {
				obj.SetActive (true);
			}
		}

		foreach (AudioSource source in cubeSettings.audioSources) {
			if (source != null) {
				source.mute = false;
			}
		}

		// Update acts on this flag once the animator reaches Idle.
		videoFinishTrigger = true;
	}

	void OnApplicationPause(bool paused)
	{
		if (Application.platform == RuntimePlatform.Android) {
			GvrVideoPlayerTexture player = videoObject.GetComponent<GvrVideoPlayerTexture> ();

			if (player == null) {
				return;
			}

			if (paused) {
				player.Pause ();
			} else {
				// Playback resumes only while the video mode is still active.
				if (isCubeVideoModeActive) {
					player.Play();
				}
			}
		}
	}
}
