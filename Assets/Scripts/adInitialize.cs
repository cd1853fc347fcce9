/*
 * Sets up the ad networks once per app run from inspector-set IDs and sizes, then opens the Menu
 * scene three seconds later. Setup happens only in Awake, guarded by a static flag, so reloading
 * this scene skips setup but still schedules the menu load. The other public methods are one-line
 * hooks that forward to the shared AdsManager.Instance.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class adInitialize : MonoBehaviour
{
	/// <summary>
	/// Static, so it stays false across scene loads until the process ends.
	/// </summary>
	public static bool initializeOnce = true;

	[SerializeField]
	private string BannerId;
	[SerializeField]
	private string InterstitialId;
	[SerializeField]
	private string unityid;
	[SerializeField]
	private string heyzappid;
	[SerializeField]
	private string admobRewardedVideo;
	
	public string smallNativeID;
	public int smallheight;
	public int smallwidth;

	public string mediumNativeID;
	public int mediumheight;
	public int mediumwidth;

	public string largeNativeID;
	public int largeheight;
	public int largewidth;

	public AdPosition smallNativePosition;
	public AdPosition mediumNativePosition;
	public AdPosition largeNativePosition;

	[SerializeField]
	private string AppLovin_sdk_Key = "YOUR_APPLOVIN_SDK_KEY";

	private void Awake ()
	{
		// Invoke runs on scaled time, so a timeScale left at 0 by an earlier scene would stop
		// loadMenu from ever firing.
		Time.timeScale = 1.0f;
		AdsManager objAdMgr = AdsManager.Instance;

		if (initializeOnce) {
			AdsManager.Instance.initOguryAd ();
			AdsManager.BannerAtTop = true;
			AdsManager.Instance.initAdmobBanner (BannerId);
			AdsManager.Instance.initAdmobInterstitial (InterstitialId);
			AdsManager.Instance.initSmallNativeAd (smallNativeID, smallwidth, smallheight, smallNativePosition);
			AdsManager.Instance.initMediumNativeAd (mediumNativeID, mediumwidth, mediumheight, mediumNativePosition);
			AdsManager.Instance.initLargeNativeAd (largeNativeID, largewidth, largeheight, largeNativePosition);
			AdsManager.Instance.InitUnityadd (unityid);
			AdsManager.Instance.InitHeyzap (heyzappid);
			AdsManager.Instance.InitAppLovin (AppLovin_sdk_Key);
			AdsManager.Instance.LoadAppLovin ();

			initializeOnce = false;
		}

		// This is outside the if, so every Awake of this scene leaves for Menu after three
		// seconds, even when setup already ran.
		Invoke("loadMenu", 3);
	}
	/// <summary>
	/// Loading by name needs a scene called Menu in the build settings.
	/// </summary>
	void loadMenu() {
		AdsManager.Instance.showOguryadmob();
		Application.LoadLevel("Menu");
	}
	void Start()
	{
	}

	//***************************************
	public void requestAdmobRewarded(){
		// The rewarded ID is passed on each request rather than during setup in Awake.
		AdsManager.Instance.RequestRewardBasedVideo (admobRewardedVideo);
	}
	public void showAdmobRewarded(){
		AdsManager.Instance.ShowRewardBasedVideo ();
	}
	#region Test Module - Ogury
	public void enableOguryInterstitial()
	{
		AdsManager.Instance.showOguryInterstitial();
	}

	#region Test Module - Native
	public void hideNativeAd()
	{
	}

	public void hideLargeAd()
	{
		AdsManager.Instance.hideLargeNativeAd();
	}

	public void hideSmallNativeAd()
	{
		AdsManager.Instance.hideSmallNativeAd();
	}

	public void hideMediumNativeAd()
	{

		AdsManager.Instance.hideMediumNativeAd();

	}
	//small native
	public void showSmallNativeAd()
	{
		// Only "small", "medium" and "large" are passed in this class, matching the three native
		// sizes set up in Awake.
		AdsManager.Instance.showNativeAds("small");
	}
	//medium native
	public void showmediumNativeAd()
	{			
		AdsManager.Instance.showNativeAds("medium");
	}
	//large native
	public void showlargeNativeAd()
	{
		AdsManager.Instance.showNativeAds("large");
	}
	#endregion

	#region Test Moduels - Admob
	public void showAdmobBanner()
	{
		AdsManager.Instance.showBanner();
	}
	public void gvrFtn()
	{
		// Loads by build index, so reordering the build settings changes which scene opens.
		Application.LoadLevel (1);
	}
	public void hideAdmobBanner()
	{
		AdsManager.Instance.hideBanner();
	}

	public void loadAdmobInterstitial()
	{
	}

	public void showAdmobInterstitial()
	{
		AdsManager.Instance.ShowInterstitail();
	}
	#endregion

	//unity ad
	public void showUnityAD ()
	{
		AdsManager.Instance.ShowRewardedUnityADS ();
	}

	public void showStartApp ()
	{

	}
	//applovin
	public void showApplovin ()
	{
		AdsManager.Instance.ShowAppLovin();
	}
	public void loadApplovin ()
	{
		AdsManager.Instance.LoadAppLovin();
	}

	public void showRewardedApplovin ()
	{
		AdsManager.Instance.ShowApLovinRewardedVideo ();
	}
	public void showHeyzap ()
	{
		AdsManager.Instance.heyzapShow ();
	}
	public void showTestSuite ()
	{
		AdsManager.Instance.showTestSuite ();
	}
	public void VSAds() {
		Application.LoadLevel ("AdScene");
	}
	#endregion

	#region Airpush
	//init
	public void initAirpush()
	{
	}
	//smart wall AD
	public void airpushsmartWallAD()
	{
	}
	//while showing AD
	public void airpushShowAD()
	{
	}


	#endregion
}
