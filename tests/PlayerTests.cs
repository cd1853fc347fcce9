/*
 * Drives the game scene through the test engine host and checks what the player component does in
 * response. OpenGame is the shared setup: it opens "Game", hides every target except the named
 * ones, runs one frame and returns the player. Each test then runs frames or polls with RunUntil.
 * It asserts on player fields, on the static PlayerRotation flags, on clips and drawings the host
 * recorded, and on the scenes loaded. The SceneTest constructor resets those static flags and
 * PlayerPrefs before each test, so no test depends on another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	/// <summary>The game scene with only the named targets left in the line of sight.</summary>
	static PlayerRotation OpenGame (params string[] targets)
	{
		EngineHost.Open ("Game");
		// Except keeps only the targets not asked for, so OpenGame("Enemy") hides HealthPickup,
		// Tower and MiniTank, and OpenGame() hides all four. The hidden ones can later be reached
		// only through the Game transform, because GameObject.Find skips inactive objects.
		foreach (var other in new[] { "Enemy", "HealthPickup", "Tower", "MiniTank" }.Except (targets)) Find (other).SetActive (false);
		// One frame runs after the hiding and before PlayerRotation.instance is read.
		EngineHost.Frame ();
		return PlayerRotation.instance;
	}

	/// <summary>
	/// Matches any clip the host has recorded since the last Reset or Clear, so checking that a
	/// clip was absent needs the list cleared first.
	/// </summary>
	static bool Played (string clip) => EngineHost.ClipsPlayed.Any (c => c.name == clip);
	static bool VrCameraOn (PlayerRotation player) => player.myvrcam.GetComponent<VRCamera> ().enabled;
	/// <summary>
	/// The health bar's width is that of the first drawn item whose content is the player's clockFG
	/// object, compared by reference. First throws if nothing was drawn with it.
	/// </summary>
	static float Bar (PlayerRotation player) => EngineHost.Drawn.First (d => ReferenceEquals (d.content, player.clockFG)).rect.width;
	/// <summary>Turns the player's aim to the terrain beside the targets (x 50) or to the empty sky (y 500).</summary>
	static void AimAway (PlayerRotation player, float x, float y) => player.cameraPos.transform.position = new Vector3 (x, y, 0);

	[Theory, InlineData ("False"), InlineData ("True")]
	public void CentreRayOnAnEnemyFiresTheGunAndKillsIt (string dualMode)
	{
		PlayerPrefs.SetString ("DualMode", dualMode);
		var player = OpenGame ("Enemy");
		var enemy = Find ("Enemy");
		float sighted = Time.time;
		// The magazine starts at 30, so the first shot is the first moment it drops below 30.
		RunUntil (() => player.playerGunBurst < 30);
		// The shot must come 0.55 to 0.65 seconds after the enemy first comes into sight.
		Assert.InRange (Time.time - sighted, 0.55f, 0.65f);
		Assert.NotNull (Find ("GunFireFlame(Clone)"));
		Assert.True (Played ("Fire") && Played ("Death"));
		Assert.True (enemy.GetComponent<Animation> ().isPlaying);
		EngineHost.Run (1.6f);
		// Unity's bool conversion is false for a destroyed object, so this checks that the enemy
		// was removed within the extra 1.6 seconds. After that, only one round has been spent.
		Assert.False (enemy);
		Assert.Equal (29, player.playerGunBurst);
	}

	[Fact]
	public void HealthPickupIsTakenBackToAFullHealthBar ()
	{
		var player = OpenGame ("HealthPickup");
		float full = Bar (player);
		player.SPlayerProperties.playerHealth = 400;
		EngineHost.Run (0.7f);
		Assert.Equal (1000, player.SPlayerProperties.playerHealth);
		Assert.Null (Find ("HealthPickup"));
		Assert.Equal (full, Bar (player), 2);
	}

	[Fact]
	public void EmptyMagazineReloadsLocksFiringAndWithNoSpareRoundsOnlyClicks ()
	{
		var player = OpenGame ("Enemy");
		// With one round left, the next shot empties the magazine. The loop then waits for it to
		// refill to 30.
		player.playerGunBurst = 1;
		RunUntil (() => player.playerGunBurst == 30);
		Assert.Equal (60, player.countReload);
		Assert.True (Played ("Reload"));
		// Once the reload has started, the pickup is shown and health is dropped to 400. The
		// health checks then show that the pickup is not taken until the reload ends.
		Find ("Game").transform.Find ("HealthPickup").gameObject.SetActive (true);
		player.SPlayerProperties.playerHealth = 400;
		// The loop stops 0.1 s before timeReload. Health is still 400 at that point, and is back
		// to 1000 after 0.8 s more.
		RunUntil (() => Time.time > player.timeReload - 0.1f);
		Assert.Equal (400, player.SPlayerProperties.playerHealth);
		EngineHost.Run (0.8f);
		Assert.Equal (1000, player.SPlayerProperties.playerHealth);

		(player.playerGunBurst, player.countReload) = (0, 0);
		EngineHost.ClipsPlayed.Clear ();
		Find ("Game").transform.Find ("Tower").gameObject.SetActive (true);
		EngineHost.Run (1.5f);
		Assert.True (Played ("EmptyBurst"));
		Assert.False (Played ("Fire"));
		Assert.Equal (0, player.playerGunBurst);
	}

	[Fact]
	public void TowerZoomsBothCamerasIsFiredAtAndTheZoomEasesBackTwoSecondsAfterItWasLastSeen ()
	{
		var player = OpenGame ("Tower");
		var tower = Find ("Tower");
		EngineHost.Run (0.8f);
		Assert.True (PlayerRotation.isSnipper);
		// While zoomed, both cameras narrow to a field of view between 12 and 30.
		Assert.InRange (player.cam1.fieldOfView, 12, 30);
		Assert.InRange (player.cam2.fieldOfView, 12, 30);
		Assert.True (Drew ("fullsnipper"));
		EngineHost.Run (0.2f);
		Assert.Equal (29, player.playerGunBurst);
		// At 2.6 s the tower is gone but the zoom is still on. The zoom is off 0.5 s later, and
		// after 2 s more the field of view has eased back into 38 to 40.
		EngineHost.Run (1.6f);
		Assert.False (tower);
		Assert.True (PlayerRotation.isSnipper);
		EngineHost.Run (0.5f);
		Assert.False (PlayerRotation.isSnipper);
		Assert.False (Drew ("fullsnipper"));
		EngineHost.Run (2f);
		Assert.InRange (player.cam1.fieldOfView, 38, 40);
	}

	/// <summary>
	/// The data are the three aims from AimAway: staying on the tower at (0, 1), terrain at x 50,
	/// and sky at y 500.
	/// </summary>
	[Theory, InlineData (0, 1), InlineData (50, 1), InlineData (0, 500)]
	public void ZoomTowerZoomsWithoutFiringAndTurnsOffItsColliderWhereverTheAimTurnsNext (float x, float y)
	{
		var player = OpenGame ("Tower");
		var tower = Find ("Tower");
		tower.tag = "zoomTower";
		EngineHost.Run (0.3f);
		// The aim moves after 0.3 s. Every case must still end zoomed, with the tower's collider
		// off, the terrain's collider on and no round fired.
		AimAway (player, x, y);
		EngineHost.Run (0.5f);
		Assert.True (PlayerRotation.isSnipper);
		Assert.False (tower.GetComponent<Collider> ().enabled);
		Assert.True (Find ("Terrain").GetComponent<Collider> ().enabled);
		Assert.Equal (30, player.playerGunBurst);
	}

	[Theory, InlineData (0, 1), InlineData (50, 1), InlineData (0, 500)]
	public void MiniTankSwitchesToTheLauncherFiresARocketThatBlowsUpTheTankWhereverTheAimTurnsAndTheGunComesBack (float x, float y)
	{
		var player = OpenGame ("MiniTank");
		var tank = Find ("MiniTank");
		RunUntil (() => Find ("Rocket(Clone)") != null);
		AimAway (player, x, y);
		Assert.Equal (player.WEAPON_RL, player.SelWeapon);
		Assert.True (player.SPlayerProperties.RL.activeSelf && !player.SPlayerProperties.GunMachine.activeSelf);
		// The rocket's force points forward along z.
		Assert.True (Find ("Rocket(Clone)").GetComponent<Rigidbody> ().force.z > 0);
		float fired = Time.time;
		RunUntil (() => Find ("Explosion(Clone)") != null);
		// The explosion must come 0.18 to 0.22 s after the rocket, at z 29.5 to two decimals,
		// whatever the aim. After it, the gun is selected again.
		Assert.InRange (Time.time - fired, 0.18f, 0.22f);
		Assert.Equal (29.5f, Find ("Explosion(Clone)").transform.position.z, 2);
		Assert.False (tank);
		Assert.Equal (player.WEAPON_GUN, player.SelWeapon);
		Assert.True (player.SPlayerProperties.GunMachine.activeSelf && !player.SPlayerProperties.RL.activeSelf);
	}

	[Fact]
	public void EscapePausesAndThePauseMenuResumesOrLoadsLevels ()
	{
		EngineHost.Open ("Game");
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Run (1f);
		var player = PlayerRotation.instance;
		Assert.True (PlayerRotation.isPause && player.pauseAdObj.activeSelf);
		Assert.False (VrCameraOn (player));
		Assert.True (Drew ("Paused"));
		Assert.Equal (30, player.playerGunBurst);
		// TapGui takes IMGUI coordinates, so these points land 5 px inside buttons at 3%, 17% and
		// 30% of the width and 40% of the height. They resume the game, load Game and load Menu,
		// in that order.
		TapGui (Screen.width * 0.03f + 5, Screen.height * 0.4f + 5);
		EngineHost.Frame ();
		Assert.False (PlayerRotation.isPause || player.pauseAdObj.activeSelf);
		Assert.True (VrCameraOn (player));
		// Two Escape presses, one frame apart, pause and unpause, leaving the VR camera on.
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		Assert.False (PlayerRotation.isPause);
		Assert.True (VrCameraOn (player));

		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		TapGui (Screen.width * 0.17f + 5, Screen.height * 0.4f + 5);
		EngineHost.Frame ();
		Assert.Equal ("Game", LastScene);
		EngineHost.Run (0.1f);
		EngineHost.Press (KeyCode.Escape);
		EngineHost.Frame ();
		TapGui (Screen.width * 0.3f + 5, Screen.height * 0.4f + 5);
		EngineHost.Frame ();
		Assert.Equal ("Menu", LastScene);
	}

	[Theory, InlineData ("False", 1, "fullsnipper"), InlineData ("True", 2, "snipper")]
	public void HudDrawsTheCrosshairsTheHealthBarAndTheScopeWhileZoomed (string dualMode, int crosshairs, string scope)
	{
		PlayerPrefs.SetString ("DualMode", dualMode);
		var player = OpenGame ();
		// DualMode "False" draws one crosshair and "True" draws two. The same count of scope
		// textures replaces them once the tower zooms the view.
		Assert.Equal (crosshairs, EngineHost.Drawn.Count (d => ReferenceEquals (d.content, player.targetPointer)));
		float full = Bar (player);
		player.SPlayerProperties.playerHealth = 500;
		EngineHost.Frame ();
		// Health 500 out of a full 1000 must halve the bar, to two decimals.
		Assert.Equal (full / 2, Bar (player), 2);
		Find ("Game").transform.Find ("Tower").gameObject.SetActive (true);
		EngineHost.Run (0.8f);
		Assert.Equal (crosshairs, EngineHost.Drawn.Count (d => (d.content as Object)?.name == scope));
		Assert.DoesNotContain (EngineHost.Drawn, d => ReferenceEquals (d.content, player.targetPointer));
	}

	[Fact]
	public void DeathOffersTheRewardOnOddDeathsFailsTheLevelOnEvenOnesAndReviveResumes ()
	{
		var player = OpenGame ();
		player.SPlayerProperties.playerHealth = 0;
		EngineHost.Frame ();
		Assert.True (Drew ("texmissionfail"));
		Assert.False (VrCameraOn (player));
		// After death the game object is still active at 2.9 s and is switched to the reward by
		// 3.1 s.
		EngineHost.Run (2.9f);
		Assert.True (player.game.activeSelf);
		EngineHost.Run (0.2f);
		Assert.False (player.game.activeSelf);
		Assert.True (player.reward.activeSelf);

		// isEditor is set before showAd runs.
		Application.isEditor = true;
		player.reward.GetComponent<RewardScript> ().showAd ();
		player.revive ();
		Assert.Equal (1000, player.SPlayerProperties.playerHealth);
		Assert.True (player.game.activeSelf && VrCameraOn (player));
		EngineHost.Run (1f);
		Assert.False (PlayerRotation.isPause);
		Assert.False (Drew ("texmissionfail"));

		// The constructor resets reviveCounter to 0, so this second death is the even one. It sets
		// gameMode to "gameOver" and loads AdScene.
		player.SPlayerProperties.playerHealth = 0;
		EngineHost.Run (3.1f);
		Assert.Equal ("gameOver", PlayerPrefs.GetString ("gameMode"));
		Assert.Equal ("AdScene", LastScene);
	}

	[Fact]
	public void RaycastFtnRunsTheSameDispatchOnAHitGivenToIt ()
	{
		// stopraycast is set before the scene opens, and the player's own ray does not zoom, as
		// the first isSnipper check shows. The zoom therefore comes from the hit handed to
		// raycastFtn.
		PlayerRotation.stopraycast = true;
		var player = OpenGame ("Tower");
		// The ray starts at (0, 1, 0) and points along +z.
		Physics.Raycast (new Ray (new Vector3 (0, 1, 0), new Vector3 (0, 0, 1)), out var hit);
		Assert.False (PlayerRotation.isSnipper);
		player.raycastFtn (hit);
		Assert.True (PlayerRotation.isSnipper);
		EngineHost.Run (1f);
		Assert.Equal (29, player.playerGunBurst);
	}

	[Theory, InlineData ("missionClear", true, "levelClear"), InlineData ("gameOver", true, null), InlineData ("", false, null)]
	public void AdScenePicksThePanelFromGameModeAndNextBringsTheApacheBack (string gameMode, bool gameOverPanel, string sprite)
	{
		EngineHost.Open ("Game");
		// The Apache is found while the game scene is loaded. In AdScene it is inactive until
		// NextFtn activates it.
		var apache = Find ("Apache(Clone)");
		PlayerPrefs.SetString ("gameMode", gameMode);
		Application.LoadLevel ("AdScene");
		EngineHost.Frame ();
		var manager = Find ("AdSceneManager").GetComponent<adSceneManager> ();
		Assert.Equal (gameOverPanel, manager.gameOverPanel.activeSelf);
		Assert.Equal (!gameOverPanel, manager.levelCLearPanel.activeSelf);
		Assert.Equal (sprite, manager.image.sprite?.name);
		Assert.False (apache.activeSelf);
		manager.NextFtn ();
		Assert.True (manager.game.activeSelf && apache.activeSelf);
		Assert.False (manager.adsShow.activeSelf);
	}

	[Fact]
	public void SceneButtonsLoadByBuildIndexAndBringTheApacheBack ()
	{
		EngineHost.Open ("Game");
		var apache = Find ("Apache(Clone)");
		Application.LoadLevel ("AdScene");
		EngineHost.Frame ();
		var manager = Find ("AdSceneManager").GetComponent<adSceneManager> ();
		// MenuFtn loads "Start" and restartFtn loads "Menu". The levelCLearPanel's clickmanager
		// loads "Game" on restart and "Menu" on menu.
		manager.MenuFtn ();
		Assert.Equal ("Start", LastScene);
		Assert.True (apache.activeSelf);
		apache.SetActive (false);
		manager.restartFtn ();
		Assert.Equal ("Menu", LastScene);
		Assert.True (apache.activeSelf);
		var click = manager.levelCLearPanel.GetComponent<clickmanager> ();
		click.restartFtn ();
		Assert.Equal ("Game", LastScene);
		click.menuFtn ();
		Assert.Equal ("Menu", LastScene);
	}
}
