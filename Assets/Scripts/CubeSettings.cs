using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the cube's root: what kind of cube it is, and what it hides and mutes while its video plays.
/// </summary>
public class CubeSettings : MonoBehaviour {

	public bool isReward;
	public bool isDemo;
	public List<GameObject> objectsToHide = new List<GameObject> ();
	public List<AudioSource> audioSources = new List<AudioSource> ();
	// Where the cube's root moves to while its video plays.
	public Vector3 videoPosition = new Vector3 (0, 0.6f, 2.5f);

	public Vector3 GetTargetVideoPosition () {
		return videoPosition;
	}
}
