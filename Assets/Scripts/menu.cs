using UnityEngine;

public class menu : MonoBehaviour {

	// Set by the menu's Play button and quit dialog; adshow reads them.
	public static bool isPlay;
	public static bool isQuit;
}
