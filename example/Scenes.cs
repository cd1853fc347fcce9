// The engine's part: builds each scene's objects as the scene would hold them, with the fields wired as in
// the inspector and blank placeholders for the art. Build indices: 0 Start, 1 Menu, 2 Game.
using System.Reflection;
using AirpushSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Length of every video player built here; it is turned into milliseconds for mediaDuration,
	/// so 10 s gives 10000.
	/// </summary>
	public const float VideoSeconds = 10;

	public static void Register ()
	{
		// Start, Menu and Game get build indices 0, 1 and 2; the other three scenes are registered
		// with -1.
		EngineHost.Register ("Start", 0, StartScene);
		// The Menu scene holds only a main camera carrying adshow.
		EngineHost.Register ("Menu", 1, () => Add<adshow> (Camera ()));
		EngineHost.Register ("Game", 2, Game);
		EngineHost.Register ("AdScene", -1, AdScene);
		EngineHost.Register ("Interstitial", -1, Interstitial);
		EngineHost.Register ("RewardDemo", -1, RewardDemo);
	}

	static void StartScene ()
	{
		var ads = Add<adInitialize> (new GameObject ("AdInitialize"));
		// These five ids are private instance fields of adInitialize, so they are set by name
		// through reflection; if a field is renamed, GetField returns null and the SetValue call
		// throws.
		foreach (var (field, id) in new[] { ("BannerId", "banner-unit"), ("InterstitialId", "interstitial-unit"),
			("unityid", "unity-game"), ("heyzappid", "heyzap-publisher"), ("admobRewardedVideo", "rewarded-unit") })
			typeof (adInitialize).GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (ads, id);
		(ads.smallNativeID, ads.smallwidth, ads.smallheight, ads.smallNativePosition) = ("native-small", 320, 80, AdPosition.Bottom);
		(ads.mediumNativeID, ads.mediumwidth, ads.mediumheight, ads.mediumNativePosition) = ("native-medium", 320, 150, AdPosition.Bottom);
		(ads.largeNativeID, ads.largewidth, ads.largeheight, ads.largeNativePosition) = ("native-large", 320, 250, AdPosition.Top);
	}

	static void Game ()
	{
		var vrSetup = new GameObject ("VRSetup");
		Add<VRCamera> (vrSetup);
		Camera (vrSetup, new Vector3 (0, 1, 0));
		Add<Camera> (Obj ("Camera2", vrSetup, new Vector3 (0, 1, 0)));
		// The rig built above becomes a prefab, and its instantiated copy is the one the player's
		// camera fields point to.
		vrSetup = (GameObject)Object.Instantiate (EngineHost.Prefab (vrSetup));
		var apache = EngineHost.Prefab (new GameObject ("Apache"));
		Add<AudioSource> (apache);
		// The Apache sound object is made only if no copy exists and survives scene loads, so
		// loading Game again keeps a single one.
		if (GameObject.Find ("Apache(Clone)") == null) Object.DontDestroyOnLoad (Object.Instantiate (apache));

		var game = new GameObject ("Game");
		var player = Obj ("Player", game, null, new Vector3 (1, 2, 1));
		var p = Add<PlayerRotation> (player);
		p.character = Add<CharacterController> (player);
		p.myvrcam = vrSetup;
		// Found by the name that Camera () gives its object.
		p.cameraPos = vrSetup.transform.Find ("Main Camera").gameObject;
		p.cam1 = p.cameraPos.GetComponent<Camera> ();
		p.cam2 = vrSetup.transform.Find ("Camera2").GetComponent<Camera> ();
		var props = p.SPlayerProperties = Add<PlayerProperties> (player);
		props.GunMachine = Animated (Obj ("GunMachine", player), ("Fire", 0.1f), ("Reload", 2f));
		props.GunTT = Animated (Obj ("GunTT", player), ("TTFire", 0.2f), ("TTReload", 1.5f));
		props.RL = Obj ("RL", player);
		// The muzzle flame sits one unit ahead of the machine gun.
		p.gunFireFlamePos = Obj ("FlamePos", props.GunMachine, new Vector3 (0, 0, 1));
		p.gunFireFlame = EngineHost.Prefab (new GameObject ("GunFireFlame"));
		p.prefebFireEffect = EngineHost.Prefab (new GameObject ("FireEffect"));
		p.prefabExplosion = EngineHost.Prefab (new GameObject ("Explosion"));
		p.rlRocket = Obj ("Rocket", props.RL);
		Add<Rigidbody> (p.rlRocket);
		p.prefebRLPartical = Obj ("RocketParticles", props.RL);
		p.prefebRLPartical.SetActive (false);
		(p.FireSound, p.TTFireSound, p.ReloadSound, p.EmptyBurstSound, p.RLFireSound, p.deathSound, p.metalSound, p.explosionSound)
			= (Clip ("Fire"), Clip ("TTFire"), Clip ("Reload"), Clip ("EmptyBurst"), Clip ("RLFire"), Clip ("Death"), Clip ("Metal"), Clip ("Explosion"));
		(p.targetPointer, p.clockBG, p.clockFG, p.texBG, p.texmissionfail, p.snipper, p.fullsnipper)
			= (Tex ("targetPointer"), Tex ("clockBG"), Tex ("clockFG"), Tex ("texBG"), Tex ("texmissionfail"), Tex ("snipper"), Tex ("fullsnipper"));
		p.guiSkin = new GUISkin { customStyles = new[] { new GUIStyle (), new GUIStyle (), new GUIStyle (), new GUIStyle (), new GUIStyle (), new GUIStyle () } };
		p.playerSpawn = Obj ("PlayerSpawn", game);
		// Targets stand along +z at the given distances, so a ray straight down the z axis meets
		// the Enemy at 10 before the health pickup, tower or tank.
		Target ("Enemy", "Enemy1", game, 10);
		Target ("HealthPickup", "Health", game, 14);
		Target ("Tower", "Tower", game, 20);
		Target ("MiniTank", "MiniTank", game, 30);
		// A 400 by 100 by 1 box at z 100, spanning z 99.5 to 100.5, which catches rays that miss
		// every target.
		Add<Collider> (Obj ("Terrain", game, new Vector3 (0, 0, 100), new Vector3 (400, 100, 1)));

		p.pauseAdObj = new GameObject ("PauseAds");
		Add<gamePlayAds> (p.pauseAdObj);
		p.pauseAdObj.SetActive (false);

		p.game = game;
		p.reward = new GameObject ("RewardPanel");
		var rewardScript = Add<RewardScript> (p.reward);
		Add<revivePanelScript> (p.reward).rewardedScript = rewardScript;
		// The reward panel carries its own main camera; while the panel is inactive Camera.main
		// skips it, since that lookup needs a live object.
		Camera (p.reward, new Vector3 (0, 0.6f, 0));
		rewardScript.gameParent = game;
		// This cube has only a video URL, so its AdManager passes it to VideoCubeMode instead of
		// the event system.
		rewardScript.rewardAd = EngineHost.Prefab (Cube (false, null, "https://ads.invalid/reward.mpd"));
		rewardScript.menu = Obj ("Menu", p.reward);
		rewardScript.rewardedAd = Obj ("WatchAd", p.reward);
		rewardScript.reviveObj = Obj ("Revive", p.reward);
		rewardScript.reviveObj.SetActive (false);
		p.reward.SetActive (false);
	}

	static void AdScene ()
	{
		Camera ();
		var game = new GameObject ("Game");
		var manager = Add<adSceneManager> (new GameObject ("AdSceneManager"));
		manager.gameOverPanel = Obj ("GameOverPanel", game);
		manager.image = Add<Image> (manager.gameOverPanel);
		manager.levelCLearPanel = Obj ("LevelClearPanel", game);
		Add<clickmanager> (manager.levelCLearPanel);
		(manager.levelFail, manager.levelCLear) = (new Sprite { name = "levelFail" }, new Sprite { name = "levelClear" });
		// The game panels start hidden.
		game.SetActive (false);

		var sdk = new GameObject ("AirpushAds");
		Add<AdListenerManager> (sdk);
		// With adCached set, the first call_ShowCachedAd starts the ad; the stub clears the flag,
		// so a second call reports an error.
		Add<CallAdManager> (sdk).adCached = true;
		Object.Instantiate (new GameObject ("Video360Screen"));
		var ads = new GameObject ("AdsShow");
		var show = Add<withInScene> (ads);
		(show.m_AdListener, show.m_adManager, show.AdsSwitchScript) = (sdk.GetComponent<AdListenerManager> (), sdk.GetComponent<CallAdManager> (), Add<SwitchAds> (sdk));
		(manager.adsShow, manager.game, show.adsShow, show.game) = (ads, game, ads, game);
	}

	static void Interstitial ()
	{
		Camera ();
		var config = Add<InterstitialConfig> (new GameObject ("InterstitialConfig"));
		config.panoSphere = new GameObject ("PanoSphere");
		// Ten seconds gives a pano video of 10000 ms.
		Add<GvrVideoPlayerTexture> (config.panoSphere).mediaDuration = (long)(VideoSeconds * 1000);
		config.panoSphere.SetActive (false);
		config.cubeRoom = new GameObject ("CubeRoom");
		// With a pano URL, this cube's AdManager calls NotifyPanoAdLoaded one frame after its
		// Start.
		config.advrCube = Cube (false, "https://ads.invalid/pano.mpd", null);
		// With the camera at (0, 0.6, 0) in its default orientation, the centre ray meets the
		// cube's box, which spans z 1.5 to 2.5.
		config.advrCube.transform.position = new Vector3 (0, 0.6f, 2);
		// The event system sits on the child named Cube, not on the root, hence the search in
		// children.
		config.eventSystem = config.advrCube.GetComponentInChildren<AdvrEventSystem> ();
	}

	static void RewardDemo ()
	{
		Camera ();
		var demo = Add<RewardDemoScript> (new GameObject ("RewardDemo"));
		demo.gameParent = new GameObject ("Game");
		demo.menu = new GameObject ("Menu");
		demo.rewardedAd = new GameObject ("RewardedAd");
		demo.rewardAd = EngineHost.Prefab (Cube (false, null, null));
		// AdManager reads isDemo one frame after its Start, so setting it here is in time for the
		// demo cube to be served nothing.
		demo.rewardAd.GetComponent<CubeSettings> ().isDemo = true;
	}

	/// <summary>The VR ad cube: its root holds the settings, the cube the ad scripts, its side panels and video.</summary>
	public static GameObject Cube (bool reward, string panoUrl, string videoUrl)
	{
		// The root carries CubeSettings; scripts on the child Cube reach it with
		// GetComponentInParent.
		var root = new GameObject ("AdvrCube");
		Add<CubeSettings> (root).isReward = reward;
		var cube = Obj ("Cube", root);
		Add<Collider> (cube);
		Add<Renderer> (cube);
		Add<Animator> (cube);
		Add<GazeButton> (cube).loadingBar = Obj ("LoadingBar", cube);
		// The loading bar starts hidden; GazeButton shows it only while a gaze dwell is under way.
		cube.GetComponent<GazeButton> ().loadingBar.SetActive (false);
		var right = Obj ("Right", cube, new Vector3 (0.8f, 0, 0), new Vector3 (0.5f, 0.5f, 0.1f));
		// The side panel's collider starts disabled, so gaze rays pass it until
		// NotificationCubeMode enables it.
		Add<Collider> (right).enabled = false;
		Add<Renderer> (right).material.mainTexture = Tex ("RightPanel");
		Add<GazeButton> (right);
		foreach (var side in new[] { "Left", "Bottom", "Back", "GVRProgressBar" }) Obj (side, cube);
		Add<Renderer> (Obj ("PlayBadge", root));
		var video = Obj ("Video", cube);
		Add<PlayVideo> (video);
		Add<GvrVideoPlayerTexture> (video).mediaDuration = (long)(VideoSeconds * 1000);
		// CubeManager and NotificationCubeMode reach the side panel through this field.
		Add<CubeManager> (cube).rightPanel = right;
		Add<VideoCubeMode> (cube);
		Add<AdvrEventSystem> (cube);
		Add<RotateAd> (cube);
		Add<AdViewDetection> (cube);
		Add<NotificationCubeMode> (cube);
		Add<NotificationManager> (cube);
		var ad = Add<AdManager> (cube);
		(ad.productName, ad.productUrl, ad.panoAdUrl, ad.videoAdUrl) = ("Sample App", "https://store.invalid/sample-app", panoUrl, videoUrl);
		return root;
	}

	static T Add<T> (GameObject g) where T : Component => g.AddComponent<T> ();

	static GameObject Obj (string name, GameObject parent = null, Vector3? position = null, Vector3? scale = null)
	{
		var g = new GameObject (name);
		// Parenting comes before the local position and scale so that both are taken relative to
		// the parent; a null parent leaves the object at the root.
		g.transform.parent = parent?.transform;
		g.transform.localPosition = position ?? new Vector3 ();
		// Physics.Raycast sizes each collider's box from lossyScale, so the default of one
		// matters; a zero scale would give an empty box.
		g.transform.localScale = scale ?? new Vector3 (1, 1, 1);
		return g;
	}

	static GameObject Camera (GameObject parent = null, Vector3? position = null)
	{
		var g = Obj ("Main Camera", parent, position ?? new Vector3 (0, 0.6f, 0));
		// Camera.main finds cameras only on objects with this tag.
		g.tag = "MainCamera";
		Add<Camera> (g).fieldOfView = 40;
		return g;
	}

	static void Target (string name, string tag, GameObject parent, float distance)
	{
		// Scale (1, 2, 1) at height 1 gives a box from the ground to a height of 2.
		var g = Obj (name, parent, new Vector3 (0, 1, distance), new Vector3 (1, 2, 1));
		g.tag = tag;
		Add<Collider> (g);
		// Each target gets two death animations, of 1.5 s and 1 s.
		Animated (g, ("Dayingonbelt", 1.5f), ("Dayingonback", 1f));
	}

	static GameObject Animated (GameObject g, params (string name, float length)[] clips)
	{
		var animation = Add<Animation> (g);
		// Each clip is stored under its own name, the name Animation.Play and the indexer look it
		// up by.
		foreach (var (name, length) in clips) animation.AddClip (new AnimationClip { name = name, length = length }, name);
		return g;
	}

	/// <summary>
	/// Every texture is a blank 256 by 256 placeholder that carries only its name.
	/// </summary>
	static Texture Tex (string name) => new Texture2D { name = name, width = 256, height = 256 };
	static AudioClip Clip (string name) => new AudioClip { name = name };
}
