/*
 * Each time this object is enabled it shows a banner, a large native ad and one more AdsManager ad
 * call. Disabling it hides the banner and the native ad again.
 */
using UnityEngine;
using UnityEngine.UI;

public class gamePlayAds : MonoBehaviour {

	bool once;
	bool quitOnce;


	// Use this for initialization
	void Start () {
		once = true;
		quitOnce = true;
	}

	void OnEnable()
	{
		showNativeAds ();
		AdsManager.Instance.showOguryHeyzapUnity ();
	}

	void OnDisable()
	{
		hideNative ();
	}


	void showNativeAds()
	{
        AdsManager.Instance.showBanner();
        AdsManager.Instance.showNativeAds ("large");
	}

	public void hideNative()
	{
        AdsManager.Instance.hideBanner();
        AdsManager.Instance.hideLargeNativeAd ();
	}

}
