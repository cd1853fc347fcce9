/*
 * Logs each ad notification from the cube and raises an event for four of them: reward finished,
 * ad failed, skip clicked with its time, and pano ad loaded with its URL. AdManager calls
 * NotifyPanoAdLoaded or NotifyAdFailed one frame after its Start; the other Notify methods only
 * log.
 */
using System;
using UnityEngine;

/// <summary>
/// The cube's ad events: the game subscribes to the first four, the rest are reported in the log.
/// </summary>
public class AdvrEventSystem : MonoBehaviour {

	public event Action OnRewardFinished;
	public event Action OnAdFailed;
	public event Action<long> OnSkipClicked;
	public event Action<string> OnPanoAdLoaded;

	public void NotifyRewardCompleted () {
		Debug.Log ("Reward completed");
		// The null check keeps a notification that has no subscriber from throwing a
		// NullReferenceException.
		if (OnRewardFinished != null) OnRewardFinished ();
	}

	public void NotifySkipClicked (long skipTime) {
		Debug.Log ("Skip clicked at " + skipTime);
		if (OnSkipClicked != null) OnSkipClicked (skipTime);
	}

	public void NotifyAdFailed () {
		Debug.Log ("Ad failed to load");
		if (OnAdFailed != null) OnAdFailed ();
	}

	public void NotifyPanoAdLoaded (string url) {
		Debug.Log ("Pano ad loaded: " + url);
		if (OnPanoAdLoaded != null) OnPanoAdLoaded (url);
	}

	public void NotifyAdLoaded () {
		Debug.Log ("Ad loaded");
	}

	public void NotifyVideoStarted () {
		Debug.Log ("Video started");
	}

	public void NotifyVideoEnded (long watchedMilliseconds) {
		Debug.Log ("Video ended after " + watchedMilliseconds + " ms");
	}

	public void NotifyVideoAutoClose () {
		Debug.Log ("Video closes by itself");
	}

	public void NotifyInstallClick (long videoPosition, int clickType) {
		Debug.Log ("Install clicked at " + videoPosition + " ms");
	}
}
