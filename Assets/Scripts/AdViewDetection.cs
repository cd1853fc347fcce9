using UnityEngine;

public class AdViewDetection : MonoBehaviour {

	/// <summary>
	/// Turns the cube about the vertical axis so that its front faces the main camera.
	/// </summary>
	public void FaceUser () {
		Vector3 away = transform.position - Camera.main.transform.position;
		transform.rotation = Quaternion.Euler (0, Mathf.Atan2 (away.x, away.z) * Mathf.Rad2Deg, 0);
	}
}
