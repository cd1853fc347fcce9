// Stand-in for the VR cube's ad service: not its code, and it calls no server. The host sets what it serves:
// one frame after Start, as a network answer would come, a pano ad (panoAdUrl) goes to the event system, a cube
// video (videoAdUrl) to VideoCubeMode, and with neither the ad fails; a demo cube is served nothing.
using System.Collections;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public string productName;
	public string productUrl;
	public string panoAdUrl;
	public string videoAdUrl;

	void Start () {
		StartCoroutine (Serve ());
	}

	IEnumerator Serve () {
		yield return null;
		if (GetComponentInParent<CubeSettings> ().isDemo)
			yield break;
		if (!string.IsNullOrEmpty (panoAdUrl))
			GetComponent<AdvrEventSystem> ().NotifyPanoAdLoaded (panoAdUrl);
		else if (!string.IsNullOrEmpty (videoAdUrl))
			GetComponent<VideoCubeMode> ().InitAdData (videoAdUrl);
		else
			GetComponent<AdvrEventSystem> ().NotifyAdFailed ();
	}
}
