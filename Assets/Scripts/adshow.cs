/*
 * Shows the banner and large native ad when the scene starts, and hides both the first time
 * menu.isPlay is true. Calls showOguryUnityApplovin once each time menu.isQuit goes from false to
 * true.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class adshow : MonoBehaviour
{
	bool once;
	bool quitOnce;
	// Use this for initialization
	void Start ()
	{
		once=true;
		quitOnce = true;
		showNativeAds ();
		
	}
	// Update is called once per frame
	void Update ()
	{
	
		if (menu.isPlay && once) {
			once=false;
			hideNative ();
			
		}
		if (menu.isQuit && quitOnce) {
			quitOnce = false;
			AdsManager.Instance.showOguryUnityApplovin();
		} else if(menu.isQuit == false) {
			// Re-arming here lets a later quit show the ad again.
			quitOnce = true;
		}
	}
	void showNativeAds(){
		AdsManager.Instance.showBanner();
		AdsManager.Instance.showNativeAds ("large");
	}
	public void hideNative()
	{
		AdsManager.Instance.hideBanner();
		AdsManager.Instance.hideLargeNativeAd();

	}
}
