using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdNetworkTests : SceneTest
{
	[Fact]
	public void StartUpSetsEveryNetworkUpOnceThenShowsTheInterstitialAndLoadsMenu ()
	{
		EngineHost.Open ("Start");
		// Sorting ordinally makes the comparison independent of the order in which the units were
		// added and of the current culture.
		Assert.Equal (new[] { "AdMob banner", "AdMob interstitial", "AppLovin", "Heyzap", "Ogury", "Unity Ads", "large", "medium", "small" },
			Ads.units.Keys.OrderBy (k => k, System.StringComparer.Ordinal));
		Assert.Equal ((320, 150, AdPosition.Bottom), Ads.nativeLayouts["medium"]);
		// Run rounds seconds to whole 60 Hz frames, so this is 174 frames. Nothing may be shown
		// yet; the next 12 frames cross the wait, and one interstitial shows and Menu loads.
		EngineHost.Run (2.9f);
		Assert.Empty (Ads.shown);
		EngineHost.Run (0.2f);
		Assert.Equal (new[] { "Ogury" }, Ads.shown);
		Assert.Equal ("Menu", EngineHost.Scene);

		// With timeScale 0 every frame adds no time, so no wait counted in Time.time can elapse
		// during the 3.1 s of frames below. The test expects no unit to be set up again and the
		// scene to stay Menu.
		Ads.units.Clear ();
		Time.timeScale = 0;
		Application.LoadLevel (0);
		EngineHost.Run (3.1f);
		Assert.Empty (Ads.units);
		Assert.Equal ("Menu", EngineHost.Scene);
	}

	[Fact]
	public void TestButtonsReachTheirNetworksAndScenes ()
	{
		EngineHost.Open ("Start");
		var buttons = Find ("AdInitialize").GetComponent<adInitialize> ();
		buttons.showAdmobBanner ();
		Assert.True (Ads.bannerShown);
		buttons.hideAdmobBanner ();
		Assert.False (Ads.bannerShown);
		buttons.showSmallNativeAd ();
		buttons.showmediumNativeAd ();
		buttons.showlargeNativeAd ();
		Assert.Equal (3, Ads.nativesShown.Count);
		buttons.hideSmallNativeAd ();
		buttons.hideMediumNativeAd ();
		buttons.hideLargeAd ();
		Assert.Empty (Ads.nativesShown);

		// showAdmobRewarded is called both before and after requestAdmobRewarded, yet "AdMob
		// rewarded" appears once in the expected list. So only the call after the request is
		// expected to show an ad.
		buttons.showAdmobInterstitial ();
		buttons.showAdmobRewarded ();
		buttons.requestAdmobRewarded ();
		buttons.showAdmobRewarded ();
		buttons.showUnityAD ();
		buttons.loadApplovin ();
		buttons.showApplovin ();
		buttons.showRewardedApplovin ();
		buttons.showHeyzap ();
		buttons.showTestSuite ();
		buttons.enableOguryInterstitial ();
		Assert.Equal (new[] { "AdMob interstitial", "AdMob rewarded", "Unity Ads", "AppLovin", "AppLovin rewarded", "Heyzap", "test suite", "Ogury" }, Ads.shown);

		buttons.gvrFtn ();
		Assert.Equal ("Menu", LastScene);
		buttons.VSAds ();
		Assert.Equal ("AdScene", LastScene);
	}

	[Fact]
	public void MenuShowsBannerAndLargeNativeUntilPlayAndTheQuitInterstitialOncePerDialog ()
	{
		OpenWithAds ("Menu");
		Assert.True (Ads.bannerShown);
		Assert.Equal (new[] { "large" }, Ads.nativesShown);
		menu.isPlay = true;
		EngineHost.Frame ();
		Assert.False (Ads.bannerShown);
		Assert.Empty (Ads.nativesShown);

		// Keeping isQuit set for 0.5 s (30 frames) must show the quit interstitial once, not once
		// per frame. Clearing it for a frame and setting it again counts as a new dialog, which
		// shows a second one.
		menu.isQuit = true;
		EngineHost.Run (0.5f);
		Assert.Equal (new[] { "Ogury" }, Ads.shown);
		menu.isQuit = false;
		EngineHost.Frame ();
		menu.isQuit = true;
		EngineHost.Frame ();
		Assert.Equal (2, Ads.shown.Count);
	}

	[Fact]
	public void PausePanelShowsItsAdsAndHidesBannerAndNativeWhenItCloses ()
	{
		OpenWithAds ("Game");
		// With the Ogury unit removed, the pause panel is expected to show Heyzap and nothing
		// else.
		Ads.units.Remove ("Ogury");
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		Assert.True (Ads.bannerShown);
		Assert.Equal (new[] { "large" }, Ads.nativesShown);
		Assert.Equal (new[] { "Heyzap" }, Ads.shown);
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		Assert.False (Ads.bannerShown);
		Assert.Empty (Ads.nativesShown);
	}

	static withInScene OpenAdScene () => Find ("AdsShow").GetComponent<withInScene> ();

	[Fact]
	public void CachedVrAdShowsThenTheGameAndBothScreensAreDestroyed ()
	{
		EngineHost.Open ("AdScene");
		var ad = OpenAdScene ();
		// 14.9 s and then 0.2 s more places the hand-over from the cached ad to the game between
		// 14.9 and 15.1 s after the scene opens. By then both the screen and its clone must be
		// gone.
		EngineHost.Run (14.9f);
		Assert.True (ad.adsShow.activeSelf);
		Assert.False (ad.game.activeSelf);
		Assert.NotNull (Find ("Video360Screen(Clone)"));
		EngineHost.Run (0.2f);
		Assert.True (ad.game.activeSelf);
		Assert.False (ad.adsShow.activeSelf);
		Assert.Null (Find ("Video360Screen"));
		Assert.Null (Find ("Video360Screen(Clone)"));
	}

	[Theory, InlineData (true), InlineData (false)]
	public void AnErrorAfterReEnablingHandsOverToGvrAdsOnceOrGoesOnToTheGame (bool switchToGVRAds)
	{
		EngineHost.Open ("AdScene");
		var ad = OpenAdScene ();
		ad.switchToGVRAds = switchToGVRAds;
		// Switching adsShow off and on again goes through OnDisable and OnEnable. Within the next
		// 0.1 s (6 frames) the scene either switches once to the GVR ads, or drops the ads and
		// activates the game.
		ad.adsShow.SetActive (false);
		ad.adsShow.SetActive (true);
		EngineHost.Run (0.1f);
		Assert.Equal (switchToGVRAds ? 1 : 0, ad.AdsSwitchScript.switchesToGVR);
		Assert.Equal (!switchToGVRAds, ad.game.activeSelf);
		Assert.Equal (switchToGVRAds, ad.adsShow.activeSelf);
	}

	[Fact]
	public void BackGoesToTheGame ()
	{
		EngineHost.Open ("AdScene");
		var ad = OpenAdScene ();
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		Assert.True (ad.game.activeSelf);
		Assert.False (ad.adsShow.activeSelf);
	}
}
