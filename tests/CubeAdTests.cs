using System.Linq;
using UnityEngine;
using Xunit;

public class CubeAdTests : SceneTest
{
	/// <summary>
	/// The .invalid domain is reserved and never resolves. The first test expects this URL to be
	/// played as Dash, while the demo's default.mp4 is expected as Other.
	/// </summary>
	const string CubeVideo = "https://ads.invalid/cube.mpd";

	/// <summary>A cube in the scene, as the reward scripts spawn it: a clone of the cube prefab, in front of the camera.</summary>
	static GameObject SpawnCube (string videoUrl, bool autoSend = false)
	{
		// Marking the built cube as a prefab keeps it asleep and out of the scene, so only the
		// clone made below runs.
		var prefab = EngineHost.Prefab (Scenes.Cube (false, null, videoUrl));
		prefab.GetComponentInChildren<NotificationManager> ().autoSend = autoSend;
		// No scene is being built at this point, so Clone wakes the copy as soon as it has been
		// placed at (0, 0.6, 2).
		return (GameObject)Object.Instantiate (prefab, new Vector3 (0, 0.6f, 2), Quaternion.identity);
	}

	static GvrVideoPlayerTexture Player (GameObject cube) => cube.GetComponentInChildren<GvrVideoPlayerTexture> ();
	/// <summary>
	/// Transform.Find searches only direct children, so the path Cube, Right is walked one level at
	/// a time from the clone's root.
	/// </summary>
	static GameObject Right (GameObject cube) => cube.transform.Find ("Cube").Find ("Right").gameObject;
	/// <summary>
	/// Null when the panel's material has no main texture.
	/// </summary>
	static string Texture (GameObject panel) => panel.GetComponent<Renderer> ().material.mainTexture?.name;

	[Fact]
	public void GazeStartsTheVideoAndItsEndExitsAfter15SecondsToNotificationMode ()
	{
		EngineHost.Open ("RewardDemo");
		var cube = SpawnCube (CubeVideo);
		var settings = cube.GetComponent<CubeSettings> ();
		var mode = cube.GetComponentInChildren<VideoCubeMode> ();
		var hidden = new GameObject ("Hidden");
		var music = new GameObject ("Music").AddComponent<AudioSource> ();
		settings.objectsToHide.Add (hidden);
		settings.audioSources.Add (music);
		// The video is expected to start between 1.9 and 2.1 s after the spawn. Before that the
		// mode is inactive. After it the hidden object is off, the music is muted and the right
		// panel shows CloseAd.
		EngineHost.Run (1.9f);
		Assert.Equal (CubeVideo, Player (cube).videoURL);
		Assert.Equal (GvrVideoPlayerTexture.VideoType.Dash, Player (cube).videoType);
		Assert.False (mode.IsActive ());
		EngineHost.Run (0.2f);
		Assert.True (mode.IsActive ());
		Assert.False (hidden.activeSelf);
		Assert.True (music.mute);
		Assert.Equal ("CloseAd", Texture (Right (cube)));
		EngineHost.Run (1f);
		// While the video plays the cube stands at z 2.5, having been spawned at z 2. A second
		// after the mode exits it is back at 2.
		Assert.Equal (2.5f, cube.transform.position.z, 3);
		EngineHost.Run (4f);
		var bar = GameObject.Find ("GVRProgressBar").transform;
		Assert.InRange (bar.localScale.x, 0.45f, 0.55f);
		// The bar's x position is (scale - 1) / 2. For example, scale 0.5 gives -0.25, so the left
		// edge, position minus half the scale, stays at -0.5 for a unit-wide bar.
		Assert.Equal ((bar.localScale.x - 1) / 2, bar.localPosition.x, 4);

		// Once the video ends the mode must stay active for at least 14.9 s and be gone by 15.1 s.
		// It then restores hidden objects and sound, logs the reward and switches the right panel
		// to InstallButton.
		RunUntil (() => Player (cube).PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ended);
		EngineHost.Run (14.9f);
		Assert.True (mode.IsActive ());
		EngineHost.Run (0.2f);
		Assert.False (mode.IsActive ());
		Assert.True (hidden.activeSelf);
		Assert.False (music.mute);
		Assert.Contains ("Reward completed", EngineHost.Log);
		Assert.Equal ("InstallButton", Texture (Right (cube)));
		EngineHost.Run (1f);
		Assert.Equal (2, cube.transform.position.z, 3);

		// Gazing at the install panel for 2.1 s opens nothing by itself; the store URL is only
		// opened when the application pauses.
		Gaze (Right (cube), 2.1f);
		Assert.Empty (EngineHost.UrlsOpened);
		EngineHost.Pause (true);
		Assert.Equal (new[] { "https://store.invalid/sample-app" }, EngineHost.UrlsOpened);
	}

	[Theory, InlineData ("RewardDemo", 1), InlineData ("Interstitial", 0)]
	public void AutoSendNotifiesOnEnteringTheVideoAndClosesTwoSecondsAfterItsEndExceptInTheInterstitial (string scene, int sent)
	{
		EngineHost.Open (scene);
		var cube = SpawnCube (CubeVideo, autoSend: true);
		var mode = cube.GetComponentInChildren<VideoCubeMode> ();
		// With autoSend set, the reward demo opens one URL on the pause that follows entering the
		// video, and the interstitial opens none. 2.1 s after the end, the mode has closed except
		// in the interstitial.
		RunUntil (mode.IsActive);
		EngineHost.Pause (true);
		Assert.Equal (sent, EngineHost.UrlsOpened.Count);
		EngineHost.Pause (false);
		RunUntil (() => Player (cube).PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ended);
		EngineHost.Run (2.1f);
		Assert.Equal (sent == 0, mode.IsActive ());
	}

	[Fact]
	public void NotifyActsOnceOnThePauseOrOnTheCubesDestruction ()
	{
		EngineHost.Open ("RewardDemo");
		var notifications = SpawnCube (CubeVideo).GetComponentInChildren<NotificationManager> ();
		// The URL waits for a pause. A second pause opens nothing more, and destroying the cube
		// afterwards does not open it again.
		notifications.Notify ();
		Assert.Empty (EngineHost.UrlsOpened);
		EngineHost.Pause (true);
		EngineHost.Pause (true);
		Assert.Single (EngineHost.UrlsOpened);
		Object.Destroy (notifications.transform.parent.gameObject);
		EngineHost.Frame ();
		Assert.Single (EngineHost.UrlsOpened);

		var delayed = SpawnCube (CubeVideo).GetComponentInChildren<NotificationManager> ();
		// In delay mode destroying the cube sends one native notification with the app's name and
		// store link, instead of opening a URL.
		delayed.notificationMode = NotificationManager.NotificationMode.DELAY_NOTIFICATION;
		delayed.Notify ();
		Object.Destroy (delayed.transform.parent.gameObject);
		EngineHost.Frame ();
		Assert.Equal (new[] { ("Sample App", "https://store.invalid/sample-app") }, NativeUtils.SentNotifications);
		Assert.Single (EngineHost.UrlsOpened);
	}

	static RewardScript OpenRevivePanel ()
	{
		EngineHost.Open ("Game");
		EngineHost.Frame ();
		// The frame before this call lets the scene's components receive Start, which EngineHost
		// sends on a component's first frame. The frame after lets the revive panel run.
		PlayerRotation.instance.StartGameAgain ();
		EngineHost.Frame ();
		return Find ("RewardPanel").GetComponent<RewardScript> ();
	}

	static void AssertGameOver (string scene)
	{
		Assert.Equal (scene, LastScene);
		Assert.Equal ("gameOver", PlayerPrefs.GetString ("gameMode"));
		// A volume of 0 means the game-over path has muted all audio through AudioListener.
		Assert.Equal (0, AudioListener.volume);
	}

	[Fact]
	public void RevivePanelEndsTheGameAfter22SecondsUnlessAnAdStarted ()
	{
		OpenRevivePanel ();
		// 21.8 s is 1308 frames with nothing loaded. 0.2 s more crosses the 22 s limit and ends
		// the game in AdScene.
		EngineHost.Run (21.8f);
		Assert.Empty (EngineHost.ScenesLoaded);
		EngineHost.Run (0.2f);
		AssertGameOver ("AdScene");
	}

	[Fact]
	public void ShowAdSpawnsTheRewardCubeWhoseFinishedVideoBringsBackTheReviveOptionMenuGameAndVrSetup ()
	{
		var reward = OpenRevivePanel ();
		Assert.Null (Find ("VRSetup(Clone)"));
		reward.showAd ();
		var cube = Find ("AdvrCube(Clone)");
		EngineHost.Run (2.5f);
		Assert.False (reward.menu.activeSelf);
		Assert.Equal ("InstallButton", Texture (Right (cube)));
		Assert.False (Right (cube).activeSelf);
		RunUntil (() => Right (cube).activeSelf);
		// The right panel is expected to appear once the player's CurrentPosition has passed 3000,
		// within a window of 100.
		Assert.InRange (Player (cube).CurrentPosition, 3000, 3100);

		// The cube clone is expected to be destroyed once its finished video ends the ad. Its
		// panels then give way to the revive option, the menu, the game and a new VR setup.
		RunUntil (() => !cube, 15);
		Assert.True (reward.reviveObj.activeSelf && reward.menu.activeSelf && reward.gameParent.activeSelf);
		Assert.False (reward.rewardedAd.activeSelf);
		Assert.NotNull (Find ("VRSetup(Clone)"));
		EngineHost.Run (10f);
		Assert.Empty (EngineHost.ScenesLoaded);
	}

	[Theory, InlineData (false), InlineData (true)]
	public void AFailedAdOrASkipEndsTheGame (bool skip)
	{
		var reward = OpenRevivePanel ();
		// A null video URL makes the ad fail. The other case skips instead, by gazing at the right
		// panel as soon as it shows.
		if (!skip) reward.rewardAd.GetComponentInChildren<AdManager> ().videoAdUrl = null;
		reward.showAd ();
		if (skip) {
			var cube = Find ("AdvrCube(Clone)");
			RunUntil (() => Right (cube).activeSelf);
			Gaze (Right (cube), 2.1f);
		}
		EngineHost.Run (0.1f);
		AssertGameOver ("AdScene");
	}

	[Theory, InlineData (true), InlineData (false)]
	public void RewardDemoTapSpawnsOneCubeAtATimeAndAFailureAfterATapOrShowAdOpensTheAdSceneWithTheGameOverPanel (bool tap)
	{
		EngineHost.Open ("RewardDemo");
		var demo = Find ("RewardDemo").GetComponent<RewardDemoScript> ();
		EngineHost.Tap (10, 10);
		EngineHost.Frame ();
		EngineHost.Tap (10, 10);
		EngineHost.Frame ();
		// Two taps on successive frames leave a single cube root, so a tap while a cube is live
		// spawns no second one.
		Assert.Single (EngineHost.ActiveRoots (), g => g.name == "AdvrCube(Clone)");
		var cube = Find ("AdvrCube(Clone)");
		Assert.EndsWith ("default.mp4", Player (cube).videoURL);
		Assert.Equal (GvrVideoPlayerTexture.VideoType.Other, Player (cube).videoType);
		RunUntil (() => !cube);
		Assert.True (demo.menu.activeSelf && demo.gameParent.activeSelf);
		Assert.False (demo.rewardedAd.activeSelf);

		demo.rewardAd.GetComponent<CubeSettings> ().isDemo = false;
		if (tap) EngineHost.Tap (10, 10); else demo.showAd ();
		EngineHost.Run (0.1f);
		// The scene is asked for as "adScene" but opens as "AdScene", because EngineHost matches
		// builder names whatever their case.
		AssertGameOver ("adScene");
		Assert.Equal ("AdScene", EngineHost.Scene);
		Assert.True (Find ("AdSceneManager").GetComponent<adSceneManager> ().gameOverPanel.activeSelf);
	}

	static InterstitialConfig OpenInterstitial ()
	{
		EngineHost.Open ("Interstitial");
		EngineHost.Run (0.1f);
		return Find ("InterstitialConfig").GetComponent<InterstitialConfig> ();
	}

	[Fact]
	public void PanoAdPlaysInTheSphereAndTheReturnSceneLoadsSixSecondsAfterItEnds ()
	{
		// The flag is set before the scene opens. The test expects it to be false again once Menu
		// has loaded.
		InterstitialAdData.InInterstitial = true;
		var config = OpenInterstitial ();
		var pano = config.panoSphere.GetComponent<GvrVideoPlayerTexture> ();
		Assert.True (config.panoSphere.activeSelf);
		Assert.False (config.cubeRoom.activeSelf);
		// The cube, which goes unused in this flow, is expected to sit 100000 units up while the
		// pano plays.
		Assert.Equal (100000, config.advrCube.transform.position.y);
		Assert.Equal ("https://ads.invalid/pano.mpd", pano.videoURL);
		Assert.True (pano.Playing);
		RunUntil (() => pano.PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ended);
		EngineHost.Run (5.9f);
		Assert.Empty (EngineHost.ScenesLoaded);
		EngineHost.Run (0.2f);
		Assert.Equal ("Menu", LastScene);
		Assert.False (InterstitialAdData.InInterstitial);
	}

	[Theory, InlineData (true), InlineData (false)]
	public void AFinishedRewardOrAFailedAdLeavesTheInterstitialAtOnce (bool rewarded)
	{
		var config = OpenInterstitial ();
		if (rewarded) config.eventSystem.NotifyRewardCompleted (); else config.eventSystem.NotifyAdFailed ();
		Assert.Equal ("Menu", LastScene);
	}

	[Theory, InlineData (RuntimePlatform.Android, false), InlineData (RuntimePlatform.Android, true), InlineData (RuntimePlatform.IPhonePlayer, false)]
	public void OnAndroidPausePausesThePanoAndResumePlaysItOnlyIfItHadStarted (RuntimePlatform platform, bool beforeStart)
	{
		Application.platform = platform;
		EngineHost.Open ("Interstitial");
		var config = Find ("InterstitialConfig").GetComponent<InterstitialConfig> ();
		var pano = config.panoSphere.GetComponent<GvrVideoPlayerTexture> ();
		RunUntil (() => beforeStart ? pano.PlayerState == GvrVideoPlayerTexture.VideoPlayerState.Ready : pano.Playing);
		bool was = pano.Playing;
		EngineHost.Pause (true);
		// Pausing must stop the pano only on Android; on iPhone a playing pano keeps playing.
		Assert.Equal (was && platform != RuntimePlatform.Android, pano.Playing);
		EngineHost.Pause (false);
		// On resume the pano plays again only if it had started, so one paused while merely Ready
		// stays stopped.
		Assert.Equal (!beforeStart, pano.Playing);
	}
}
