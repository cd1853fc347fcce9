using UnityEngine;

/// <summary>
/// Starts and stops the video player on this object.
/// </summary>
public class PlayVideo : MonoBehaviour {

	public void StartVideo () {
		GetComponent<GvrVideoPlayerTexture> ().Play ();
	}

	public void StopVideo () {
		GetComponent<GvrVideoPlayerTexture> ().Pause ();
	}
}
