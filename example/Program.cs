// The start: dotnet run --project example -- SCENE [SECONDS]
// Builds SCENE (Start, Menu, Game, AdScene, Interstitial, RewardDemo), runs it in frames of 1/60 s and prints
// what happened. Its only input is a player's saved settings and, in the reward demo, one tap.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

string scene = args.Length > 0 ? args[0] : "Start";
float seconds = args.Length > 1 ? float.Parse (args[1], CultureInfo.InvariantCulture) : 10;
EngineHost.Reset ();
Scenes.Register ();
PlayerPrefs.SetString ("DualMode", "False");
PlayerPrefs.SetString ("SoundOn", "True");
EngineHost.Open (scene);
if (scene == "RewardDemo") EngineHost.Tap (Screen.width / 2f, Screen.height / 2f);
for (int frame = 0; frame < Math.Round (seconds * 60); frame++) {
	int loads = EngineHost.ScenesLoaded.Count;
	EngineHost.Frame ();
	foreach (var name in EngineHost.ScenesLoaded.Skip (loads)) Console.WriteLine ($"[{Time.time:0.00}s] scene loaded: {name}");
}
Console.WriteLine ($"--- after {Time.time:0.00}s in {EngineHost.Scene}; active: {string.Join (", ", EngineHost.ActiveRoots ().Select (g => g.name))}");
var ads = GameObject.Find ("AdsManager")?.GetComponent<AdsManager> ();
if (ads != null) {
	Console.WriteLine ($"ads shown: {string.Join (", ", ads.shown)}");
	Console.WriteLine ($"on screen: banner {(ads.bannerShown ? "shown" : "hidden")}, natives [{string.Join (", ", ads.nativesShown)}]");
}
Console.WriteLine ($"sounds played: {EngineHost.ClipsPlayed.Count} ({string.Join (", ", EngineHost.ClipsPlayed.GroupBy (c => c.name).Select (g => $"{g.Key} x{g.Count ()}"))})");
Console.WriteLine ($"urls opened: {string.Join (", ", EngineHost.UrlsOpened)}; notifications: {string.Join (", ", NativeUtils.SentNotifications)}");
Console.WriteLine ("drawn in the last frame:");
foreach (var (rect, content) in EngineHost.Drawn) Console.WriteLine ($"  {rect} {(content as UnityEngine.Object)?.name ?? content}");
