using UnityEngine;

/// <summary>
/// The cube's idle spin about the vertical axis.
/// </summary>
public class RotateAd : MonoBehaviour {

	public float degreesPerSecond = 30f;
	bool rotating = true;

	public void startRotation () {
		rotating = true;
	}

	public void stopRotation () {
		rotating = false;
	}

	void Update () {
		if (rotating) {
			transform.rotation = Quaternion.Euler (0, degreesPerSecond * Time.deltaTime, 0) * transform.rotation;
		}
	}
}
