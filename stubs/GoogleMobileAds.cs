// Stand-in for the Google Mobile Ads SDK: the ad position that the native ads are set up with.
namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
}

// Stand-in for the Unity Ads SDK's namespace, which adInitialize imports; AdsManager stands in for its calls.
namespace UnityEngine.Advertisements { }
