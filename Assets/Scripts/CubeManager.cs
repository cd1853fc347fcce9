using UnityEngine;

/// <summary>
/// Starts the cube's video mode when the cube is gazed at.
/// </summary>
public class CubeManager : MonoBehaviour {

	// The side panel that serves as the close, skip or install button.
	public GameObject rightPanel;
	public Animator myAnimator;

	void Awake () {
		myAnimator = GetComponent<Animator> ();
	}

	void Start () {
		GetComponent<GazeButton> ().SetClickCallback (OnGazed);
	}

	void OnGazed () {
		ICubeMode mode = GetComponent<ICubeMode> ();
		if (!mode.IsActive ()) {
			mode.Enter ();
		}
	}
}
