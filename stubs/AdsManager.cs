// Stand-in for the game's wrapper of its ad networks (AdMob banner, interstitial, native and rewarded video;
// Unity Ads; Heyzap; AppLovin; Ogury; the mediation test suite). Not any network's code: no ad is fetched or
// drawn. It keeps what was set up and what is on screen, and records each full-screen ad that it shows.
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	static AdsManager instance;
	public static bool BannerAtTop;

	/// <summary>Lives on its own object that survives scene loads.</summary>
	public static AdsManager Instance {
		get {
			if (instance == null) {
				GameObject holder = new GameObject ("AdsManager");
				DontDestroyOnLoad (holder);
				instance = holder.AddComponent<AdsManager> ();
			}
			return instance;
		}
	}

	/// <summary>Each unit set up, with its id: "AdMob banner", "AdMob interstitial", "AdMob rewarded",
	/// "small", "medium", "large" (natives), "Unity Ads", "Heyzap", "AppLovin", "Ogury".</summary>
	public readonly Dictionary<string, string> units = new Dictionary<string, string> ();
	public readonly Dictionary<string, (int width, int height, AdPosition position)> nativeLayouts = new Dictionary<string, (int, int, AdPosition)> ();
	public readonly HashSet<string> nativesShown = new HashSet<string> ();
	/// <summary>The full-screen ads shown, by the unit that showed each.</summary>
	public readonly List<string> shown = new List<string> ();
	public bool bannerShown;
	bool appLovinLoaded;

	void SetUp (string unit, string id) { if (!string.IsNullOrEmpty (id)) units[unit] = id; }
	bool Show (string unit)
	{
		if (!units.ContainsKey (unit)) return false;
		shown.Add (unit);
		return true;
	}
	void SetUpNative (string size, string id, int width, int height, AdPosition position)
	{
		SetUp (size, id);
		nativeLayouts[size] = (width, height, position);
	}

	public void initOguryAd () { units["Ogury"] = ""; }
	public void initAdmobBanner (string id) { SetUp ("AdMob banner", id); }
	public void initAdmobInterstitial (string id) { SetUp ("AdMob interstitial", id); }
	public void initSmallNativeAd (string id, int width, int height, AdPosition position) { SetUpNative ("small", id, width, height, position); }
	public void initMediumNativeAd (string id, int width, int height, AdPosition position) { SetUpNative ("medium", id, width, height, position); }
	public void initLargeNativeAd (string id, int width, int height, AdPosition position) { SetUpNative ("large", id, width, height, position); }
	public void InitUnityadd (string id) { SetUp ("Unity Ads", id); }
	public void InitHeyzap (string id) { SetUp ("Heyzap", id); }
	public void InitAppLovin (string sdkKey) { SetUp ("AppLovin", sdkKey); }
	public void LoadAppLovin () { appLovinLoaded = units.ContainsKey ("AppLovin"); }
	public void RequestRewardBasedVideo (string id) { SetUp ("AdMob rewarded", id); }

	public void showBanner () { bannerShown = units.ContainsKey ("AdMob banner"); }
	public void hideBanner () { bannerShown = false; }
	public void showNativeAds (string size) { if (units.ContainsKey (size)) nativesShown.Add (size); }
	public void hideSmallNativeAd () { nativesShown.Remove ("small"); }
	public void hideMediumNativeAd () { nativesShown.Remove ("medium"); }
	public void hideLargeNativeAd () { nativesShown.Remove ("large"); }

	public void showOguryInterstitial () { Show ("Ogury"); }
	public void ShowInterstitail () { Show ("AdMob interstitial"); }
	public void ShowRewardBasedVideo () { Show ("AdMob rewarded"); }
	public void ShowRewardedUnityADS () { Show ("Unity Ads"); }
	public void heyzapShow () { Show ("Heyzap"); }
	public void ShowAppLovin () { if (appLovinLoaded) Show ("AppLovin"); }
	public void ShowApLovinRewardedVideo () { if (units.ContainsKey ("AppLovin")) shown.Add ("AppLovin rewarded"); }
	public void showTestSuite () { shown.Add ("test suite"); }

	/// <summary>The first of the named networks that is set up shows.</summary>
	public void showOguryadmob () { if (!Show ("Ogury")) Show ("AdMob interstitial"); }
	public void showOguryUnityApplovin () { if (!Show ("Ogury") && !Show ("Unity Ads") && appLovinLoaded) Show ("AppLovin"); }
	public void showOguryHeyzapUnity () { if (!Show ("Ogury") && !Show ("Heyzap")) Show ("Unity Ads"); }
}
