using UnityEngine;

public class clickmanager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Scenes are picked by build index, so reordering the build list changes these targets.
	/// </summary>
	public void restartFtn()
	{
		Application.LoadLevel (2);
	}

	public void menuFtn()
	{
		Application.LoadLevel (1);
	}
}
