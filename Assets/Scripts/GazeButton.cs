using System;
using UnityEngine;

/// <summary>
/// A gaze click: when the main camera's centre ray stays on this collider for dwellTime seconds, the callback
/// runs once; looking away re-arms it.
/// </summary>
public class GazeButton : MonoBehaviour {

	public float dwellTime = 2f;
	public GameObject loadingBar;

	Action clickCallback;
	float gazeStart = -1;
	bool clicked;

	public void SetClickCallback (Action callback) {
		clickCallback = callback;
	}

	public void SetLoadingBar (bool show) {
		if (loadingBar != null) {
			loadingBar.SetActive (show);
		}
	}

	public void SetCollider (bool enable) {
		GetComponent<Collider> ().enabled = enable;
	}

	void Update () {
		RaycastHit hit;
		Camera cam = Camera.main;
		bool gazed = cam != null && Physics.Raycast (cam.ViewportPointToRay (new Vector3 (0.5f, 0.5f, 0)), out hit) && hit.transform == transform;

		if (!gazed) {
			if (gazeStart >= 0 && !clicked) {
				SetLoadingBar (false);
			}
			gazeStart = -1;
			clicked = false;
			return;
		}
		if (gazeStart < 0) {
			gazeStart = Time.time;
			SetLoadingBar (true);
		}
		if (!clicked && Time.time - gazeStart >= dwellTime) {
			clicked = true;
			SetLoadingBar (false);
			if (clickCallback != null) {
				clickCallback ();
			}
		}
	}
}
