/*
 * Drives the game scripts through Game the way the console does: rebuild the scene, issue
 * commands, step frames, then assert on statics, panels, live objects, weapons and stored prefs.
 * Shared state is static (start.pos, start.score, move.speed, PlayerPrefs, Input.touches,
 * Engine.objects), so each test first calls New or Game.Load and sets any pref or static it relies
 * on. Named and Targets count only objects active in the hierarchy, so prefabs and the hidden
 * round are left out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	static start S => Game.S;
	/// <summary>
	/// One frame after loading, so every script's Start has run.
	/// </summary>
	static void New() { Game.Load(); Game.Frames(Game.Step); }
	/// <summary>
	/// Play plus 26 frames in all, just past the half second after which the opening targets
	/// appear.
	/// </summary>
	static void Play() { New(); Game.Run("play"); Game.Run("wait 0.5"); }
	static GameObject[] Named(string prefix) => Engine.objects.Where(g => g.activeInHierarchy && g.name.StartsWith(prefix)).ToArray();
	static GameObject[] Targets() => Engine.objects.Where(g => g.activeInHierarchy && g.GetComponent<move>() != null).ToArray();
	static string Panels() => $"{S.homescreen.activeSelf} {S.gameover.activeSelf} {S.scoret.gameObject.activeSelf} {S.nhs.activeSelf}";
	static string Shown() => string.Join(" ", Game.W.weapons.Select(w => w.weaponScript.gameObject.activeSelf));

	[Fact]
	public void LoadShowsHomeWithFreshScore()
	{
		(start.score, move.speed) = (3, 1);
		New();
		Assert.Equal((0, 0, "0", 8f, "True False False False"), (start.pos, start.score, S.scoret.text, move.speed, Panels()));
	}

	[Fact]
	public void PlayDropsTheOpeningTargetsHalfASecondLater()
	{
		New();
		Game.Run("play");
		Assert.Equal(0, start.pos);
		Game.Run("wait 0.6");
		Assert.Equal((1, "False False True False"), (start.pos, Panels()));
		// Truncated y 19: the clones began at y 20 and have fallen less than one unit.
		Assert.Equal(new[] { "blue(Clone) 3 19", "black(Clone) -3 19" }, Targets().Select(g => $"{g.name} {g.transform.position.x} {(int)g.transform.position.y}"));
	}

	[Fact]
	public void OnlyTouchesThatBeginFireTheirLanesGun()
	{
		Play();
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
		Game.Frames(Game.Step);
		Game.Run("left");
		Game.Run("right");
		// Default touches have phase Began, the enum's first value, and x 0 is the left lane while
		// Screen.width is the right, so both fire; the Moved touch above fired nothing.
		Input.touches = new[] { new Touch(), new Touch { position = new Vector2 { x = Screen.width } } };
		Game.Frames(Game.Step);
		// Four markers at y -5: one each from the left and right commands, then one per lane from
		// the pair.
		Assert.Equal(new[] { "-3 -5", "3 -5", "-3 -5", "3 -5" }, Named("miss").Select(g => g.transform.position.x + " " + g.transform.position.y));
	}

	[Fact]
	public void TargetsTurnHittableAtTheNewLineSpawnTheNextAndExpire()
	{
		Play();
		var first = Targets()[0];
		Object.Instantiate(S.mred, first.transform.position, default);
		Game.Run("wait 2.5");
		Assert.Equal((0, 1, 1), (start.score, first.GetComponent<move>().visible, Named("miss").Length));
		// After 2.5 s the next pair has spawned above y 18, right lane then left.
		Assert.Equal(new[] { 3f, -3 }, Targets().Where(g => g.transform.position.y > 18).Select(g => g.transform.position.x));
		Game.Run("wait 7.6");
		Assert.DoesNotContain(first, Engine.objects);
	}

	[Theory]
	[InlineData(0, 8f, 8f)]
	[InlineData(19, 8f, 8.5f)]
	[InlineData(19, 15f, 15f)]
	public void RightColourScoresInBothLanesAndRaisesTheSpeed(int score, float speed, float raised)
	{
		Play();
		var opening = Targets();
		(start.score, move.speed) = (score, speed);
		Game.Run("right");
		Game.Run("left");
		Game.Run("wait 3");
		Assert.Equal((score + 2, "" + (score + 2), raised), (start.score, S.scoret.text, move.speed));
		Assert.Empty(Engine.objects.Intersect(opening.Concat(Named("miss"))));
	}

	// The opening targets swap lanes, so the shot meets the wrong colour.
	static void LoseIn(string lane, int best)
	{
		Play();
		// Stored before losing, so the check can tell whether 5 beats it.
		PlayerPrefs.SetInt("hs", best);
		foreach (var g in Targets()) g.transform.position.x *= -1;
		start.score = 5;
		Game.Run(lane);
		Game.Run("wait 3.2");
	}

	[Theory]
	[InlineData("right", 0)]
	[InlineData("left", 9)]
	public void WrongColourEndsTheRoundAndKeepsTheBest(string lane, int best)
	{
		LoseIn(lane, best);
		// Best 0 gives 5 and the new-best badge; best 9 stays 9 with no badge.
		int kept = System.Math.Max(5, best);
		Assert.Equal((2, 2, "5", "" + kept, kept, best < 5), (start.pos, Named("boom").Length + Named("smoke").Length,
			S.goscore.text, S.highscore.text, PlayerPrefs.GetInt("hs"), S.nhs.activeSelf));
		Game.Run("wait 2.1");
		Assert.Equal(($"False True False {best < 5}", 0), (Panels(), Targets().Length));
	}

	[Fact]
	public void RetryStartsAFreshRound()
	{
		LoseIn("right", 0);
		Game.Run("wait 2.1");
		// Set away from the default so the check proves retry resets it to 8.
		move.speed = 9;
		Game.Run("retry");
		Game.Run("wait 0.5");
		Assert.Equal((1, 0, "0", 8f, "False False True False", 2), (start.pos, start.score, S.scoret.text, move.speed, Panels(), Targets().Length));
	}

	[Fact]
	public void RateAndMoreOpenTheStorePages()
	{
		New();
		PlayerPrefs.SetInt("rated", 0);
		Game.Run("rate");
		Assert.Equal((1, "market://details?id=YOUR_APP_ID"), (PlayerPrefs.GetInt("rated"), Application.url));
		Game.Run("more");
		Assert.Equal("market://details?id=YOUR_OTHER_APP_ID", Application.url);
	}

	[Fact]
	public void LeaderboardLoadsHalfASecondLater()
	{
		New();
		Game.Run("lboard");
		Assert.Equal("", Application.loadedLevelName);
		Game.Run("wait 0.5");
		Assert.Equal("lboard", Application.loadedLevelName);
	}

	[Fact]
	public void HomeReloadsTheGameKeepingTheBest()
	{
		Play();
		var before = S;
		PlayerPrefs.SetInt("hs", 7);
		Game.Run("home");
		// Home loads level game, so the next frame's Load builds a new start script.
		Assert.Equal((false, 0, "True False False False", 7, 0), (before == S, start.pos, Panels(), PlayerPrefs.GetInt("hs"), Targets().Length));
	}

	[Fact]
	public void StartParentsAndHidesTheWeaponsAndLocksTheCursor()
	{
		Cursor.lockState = CursorLockMode.None;
		New();
		Assert.All(Game.W.weapons, w => Assert.Same(Game.W.transform, w.weaponScript.transform.parent));
		Assert.Equal(("True False False", CursorLockMode.Locked, false), (Shown(), Cursor.lockState, Cursor.visible));
	}

	[Fact]
	public void StartHidesADisabledActiveWeaponAndLogsWhenThereAreNone()
	{
		Game.Load();
		Game.W.weapons[0].enabled = false;
		new GameObject("bare").AddComponent<WeaponManager>().weapons = new WeaponClass[0];
		var log = new System.IO.StringWriter();
		// Debug.Log writes to the console here, so redirecting it captures the manager's message.
		System.Console.SetOut(log);
		Game.Frames(Game.Step);
		Assert.Equal("False False False", Shown());
		Assert.Contains("check object: bare", log.ToString());
	}

	[Theory]
	[InlineData("enable 1;weapon 1", "False True False")]
	[InlineData("weapon 1", "True False False")]
	[InlineData("enable 2;weapon 2", "True False False")]
	[InlineData("weapon 0", "True False False")]
	public void ChangeWeaponOnlyToAnEnabledHiddenOneWithAmmo(string commands, string shown)
	{
		New();
		foreach (var command in commands.Split(';')) Game.Run(command);
		Assert.Equal(shown, Shown());
	}

	[Theory]
	[InlineData(75, 30, 1)]
	[InlineData(5, 15, 0)]
	public void AmmoFillsTheHolderThenAddsWholeSpareHolders(int given, int inHolder, int holders)
	{
		New();
		Game.Run("ammo " + given);
		var ammo = Game.W.weapons[0].weaponScript.ammo;
		Assert.Equal((inHolder, holders), (ammo.currentAmmoInHolder, ammo.holders));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(3, false)]
	public void EnableMarksAWeaponAndIgnoresOnesPastTheList(int weapon, bool pistolEnabled)
	{
		New();
		Game.Run("enable " + weapon);
		Assert.Equal(new[] { true, pistolEnabled, false }, Game.W.weapons.Select(w => w.enabled));
	}
}
