using UnityEngine;

/// <summary>
/// After the video: the right panel becomes the install offer, and gazing at it asks for the notification.
/// </summary>
public class NotificationCubeMode : MonoBehaviour {

	public void Enter () {
		GameObject rightPanel = GetComponent<CubeManager> ().rightPanel;
		GazeButton button = rightPanel.GetComponent<GazeButton> ();

		rightPanel.SetActive (true);
		rightPanel.GetComponent<Renderer> ().material.mainTexture = GetComponent<VideoCubeMode> ().installTexture;
		button.SetCollider (true);
		button.SetClickCallback (GetComponent<NotificationManager> ().Notify);
	}
}
