/// <summary>
/// Shared between the game and the interstitial scene: whether the interstitial is showing, and the scene to
/// go back to after it.
/// </summary>
public static class InterstitialAdData {

	public static bool InInterstitial;
	public static string ReturnScene = "Menu";
}
