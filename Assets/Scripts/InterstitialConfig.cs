/*
 * Runs an interstitial scene that plays a panorama video ad and then returns to an earlier scene.
 * The event-system callbacks only set flags or leave the scene, and Update does the player work on
 * the next frame. A panorama ad URL switches the view from the cube room to the video sphere and
 * streams the URL there. The scene is left when the reward finishes, when the ad fails, or about
 * six seconds after the panorama video stops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InterstitialConfig : MonoBehaviour
{
	public AdvrEventSystem eventSystem;
	public GameObject panoSphere;
	public GameObject cubeRoom;
	public GameObject advrCube;

	private GvrVideoPlayerTexture panoVideoPlayer;
	private bool triggerPanoVideo;
	private bool isPanoVideoPlaying;
	private string panoVideoURL;

	void Start()
	{
		eventSystem.OnRewardFinished += ExitInterstitial;
		eventSystem.OnAdFailed += ExitInterstitial;
		// The URL is only stored here, and Update hands it to LoadPanoVideo, so player setup
		// happens in the frame loop.
		eventSystem.OnPanoAdLoaded += (URL) => { triggerPanoVideo = true; panoVideoURL = URL; };

		panoVideoPlayer = panoSphere.GetComponent<GvrVideoPlayerTexture>();
	}

	void Update()
	{
		if (panoVideoPlayer == null) { return; }

		if (triggerPanoVideo)
		{
			LoadPanoVideo(panoVideoURL);
			triggerPanoVideo = false;
		}

		// Once set, isPanoVideoPlaying lets a later Idle state count as stopped instead of not yet
		// started.
		if (panoVideoPlayer.PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ready)
		{
			panoVideoPlayer.Play();
			isPanoVideoPlaying = true;
		}

		if (panoVideoPlayer.PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ended ||
			isPanoVideoPlaying && panoVideoPlayer.PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Idle)
		{
			// Each frame that meets this condition schedules another exit call six seconds out.
			Invoke("ExitInterstitial", 6f);
		}
	}

	private void LoadPanoVideo(string URL)
	{
		panoSphere.SetActive(true);
		cubeRoom.SetActive(false);
		// Parks the ad cube at y = 100000, far out of view, while the sphere is shown.
		advrCube.transform.position = new Vector3(0, 100000, 0);

		panoVideoPlayer.videoURL = URL;
		panoVideoPlayer.videoContentID = URL;
		panoVideoPlayer.videoType = GvrVideoPlayerTexture.VideoType.Dash;
		panoVideoPlayer.Init();
	}

	public void ExitInterstitial()
	{
		InterstitialAdData.InInterstitial = false;
		// The flag is cleared before the load, so the return scene sees the interstitial as over.
		SceneManager.LoadScene(InterstitialAdData.ReturnScene);
	}

	void OnApplicationPause(bool paused)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (panoVideoPlayer == null) { return; }

			if (paused)
			{
				panoVideoPlayer.Pause();
			}
			else
			{
				// Playback resumes only if it had already begun, so a pause before Ready does not
				// start the video early.
				if (isPanoVideoPlaying)
				{
					panoVideoPlayer.Play();
				}
			}
		}
	}
}
