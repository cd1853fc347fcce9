using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, with the example's scenes and a player's saved settings.</summary>
public abstract class SceneTest
{
	protected SceneTest ()
	{
		EngineHost.Reset ();
		Scenes.Register ();
		PlayerPrefs.SetString ("DualMode", "False");
		PlayerPrefs.SetString ("SoundOn", "True");
		adInitialize.initializeOnce = true;
		menu.isPlay = menu.isQuit = false;
		PlayerRotation.isPause = PlayerRotation.isSnipper = PlayerRotation.stopraycast = false;
		PlayerRotation.reviveCounter = 0;
		InterstitialAdData.InInterstitial = false;
		NativeUtils.SentNotifications.Clear ();
	}

	protected static GameObject Find (string name) => GameObject.Find (name);
	protected static AdsManager Ads => AdsManager.Instance;
	protected static string LastScene => EngineHost.ScenesLoaded.LastOrDefault ();
	protected static bool Drew (string name) => EngineHost.Drawn.Any (d => (d.content as UnityEngine.Object)?.name == name || d.content as string == name);
	/// <summary>Opens the start-up scene, which sets the ad networks up, and goes straight on to another.</summary>
	protected static void OpenWithAds (string scene)
	{
		EngineHost.Open ("Start");
		Application.LoadLevel (scene);
		EngineHost.Run (2 / 60f);
	}

	protected static void RunUntil (Func<bool> done, float seconds = 30)
	{
		for (float end = Time.time + seconds; !done (); EngineHost.Frame ()) Assert.True (Time.time < end, "timed out");
	}

	/// <summary>A tap on the IMGUI, in its coordinates (origin top left).</summary>
	protected static void TapGui (float x, float y) => EngineHost.Tap (x, Screen.height - y);

	/// <summary>Keeps the main camera's centre ray on an object, frame by frame, as a head following it would.</summary>
	protected static void Gaze (GameObject target, float seconds)
	{
		for (float end = Time.time + seconds; Time.time < end; EngineHost.Frame ()) {
			var cam = Camera.main.transform;
			var p = target.transform.position;
			cam.rotation = Quaternion.identity;
			cam.position = new Vector3 (p.x, p.y, p.z - 1.2f);
		}
	}
}
