/*
 * Loads whole levels and drives them through the Play and Host helpers: Play.Start and Host.Frame
 * load a level and step frames, Host.Enter, Leave and Hit fake trigger visits and collisions of a
 * given strength, and key, touch, tilt and tap calls feed input. Results are read back from object
 * state, static fields, PlayerPrefs, drawn textures and the text lines Host records, such as
 * "[sound] ..." and "[scene] ..." entries. xUnit builds a new instance of the class for every test
 * and disposes it afterwards, so Dispose runs Play.NoExceptions once at the end of each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J8-J13 and J15: the ball, zones, rocks and webs, checkpoints, stars, level end, pause menu, creature sounds.</summary>
public class LevelTests : System.IDisposable
{
	/// <summary>
	/// xUnit disposes the instance after every test, including one whose assertion failed, so this
	/// check follows each test.
	/// </summary>
	public void Dispose() { Play.NoExceptions(); }

	/// <summary>
	/// Resolved again on every use rather than cached, which matters in the tests that reload the
	/// scene.
	/// </summary>
	private static Transform Ball { get { return Play.Obj("Player").transform; } }
	private static Rigidbody Body { get { return Play.Get<Rigidbody>("Player"); } }

	/// <summary>
	/// Starts the level and steps two frames before any input or check, on the level most tests
	/// use. Tests that must change state between the start and those two frames, such as setting a
	/// field or a PlayerPrefs value, call Play.Start and Host.Frame themselves.
	/// </summary>
	private static void StartLevel(string level = "world_1_level_2", Options options = null)
	{
		Play.Start(level, options);
		Host.Frame(2);
	}

	/// <summary>
	/// A short visit: enter, two frames inside, then leave. Zone forms given this way outlast the
	/// stay, as the form test shows.
	/// </summary>
	private static void Touch(string name)
	{
		Host.Enter(Play.Obj(name));
		Host.Frame(2);
		Host.Leave(Play.Obj(name));
	}

	[Fact]
	public void BallHoversUntilWThenTheKeysPushIt()
	{
		StartLevel();
		// Twenty frames without W: the ball must not move along x and may drift only within half a
		// unit above y = 0.
		Host.Frame(20);
		Assert.Equal(0f, Ball.position.x);
		Assert.InRange(Ball.position.y, 0f, 0.5f);
		// W starts play. D and UpArrow are held rather than tapped, so they act on each of the
		// next 50 frames.
		Play.Key(KeyCode.W);
		Host.KeyDown(KeyCode.D);
		Host.KeyDown(KeyCode.UpArrow);
		Host.Frame(50);
		Assert.InRange(Ball.position.x, 0.3f, 0.7f);
		Assert.True(Body.velocity.y > 0f);
		// D is released before A is held; 100 frames of A must turn the sideways velocity
		// negative.
		Host.KeyUp(KeyCode.D);
		Host.KeyDown(KeyCode.A);
		Host.Frame(100);
		Assert.True(Body.velocity.x < 0f);
	}

	[Fact]
	public void SteeringFollowsTheTouchPointOrTheTilt()
	{
		StartLevel();
		// No W is pressed here, yet a press at x 400, right of the x 240 used below, must give a
		// rightward push within 50 frames.
		Host.Press(400, 400);
		Host.Frame(50);
		Assert.True(Body.velocity.x > 0.5f);
		Assert.True(Ball.position.x > 0f);

		// Restarted without StartLevel so the steering mode can be set to Tilt before the two
		// start frames run.
		Play.Start("world_1_level_2");
		Play.Get<BallHandler>("Player").mPhoneMovement = PhoneMovement.Tilt;
		Host.Frame(2);
		Play.Key(KeyCode.W);
		Host.Tilt(new Vector3(0f, -0.5f, 0f));
		Host.Frame(50);
		Assert.True(Body.velocity.x > 0.5f);
		// The vertical speed is saved before the press so the test can show that the press raises
		// it.
		float fall = Body.velocity.y;
		Host.Press(240, 400);
		Host.Frame(50);
		Assert.True(Body.velocity.y > fall);
	}

	[Fact]
	public void FormsChangeLookMassAndBarAndEndWhenTheirTimeRunsOut()
	{
		StartLevel();
		Play.Key(KeyCode.W);
		// Touching EarthZone gives form 3 and mass 0.04, twice the 0.02 checked once the form
		// ends.
		Touch("EarthZone");
		Assert.Equal(3, BallHandler.PlayerAspect);
		Assert.Equal(0.04f, Body.mass, 4);
		Assert.True(Play.Obj("EarthBalls").active && !Play.Obj("Plane").active && !Play.Obj("NormalParticles").active);
		Assert.True(Play.Get<Renderer>("ElementalBar").enabled);
		// Counting from the touch: 2 frames inside Touch plus 125 makes 127, when the bar's x
		// scale must still lie between 0.9 and 1.1. Another 126 makes 253, by which the form must
		// have ended.
		Host.Frame(125);
		Assert.InRange(Play.Obj("ElementalBar").transform.localScale.x, 0.9f, 1.1f);
		Host.Frame(126);
		Assert.Equal(0, BallHandler.PlayerAspect);
		Assert.Equal(0.02f, Body.mass, 4);
		Assert.True(Play.Obj("Plane").active && !Play.Obj("EarthBalls").active);
		Assert.False(Play.Get<Renderer>("ElementalBar").enabled);
	}

	[Fact]
	public void IceShattersOnAHardWallHitOnlyAfterItsGraceAndTheLevelReloadsASecondLater()
	{
		StartLevel();
		Play.Key(KeyCode.W);
		GameObject wall = Play.Obj("WallLong");
		Touch("IceZone");
		// A 5-strength hit just after the ice form is taken, then 80 frames, then a 1.5 hit:
		// neither may shatter, the first because the grace has not passed and the second because
		// it is too soft.
		Host.Hit(wall, 5f);
		Host.Frame(80);
		Host.Hit(wall, 1.5f);
		Assert.DoesNotContain("[sound] mShatterSFX", Host.Lines);
		// The same 5-strength hit after the grace shatters the ball and records ShatterDeath. The
		// ball is then already dying, so a further Die(0) returns false.
		Host.Hit(wall, 5f);
		Assert.Contains("[sound] mShatterSFX", Host.Lines);
		Assert.Equal(1, PlayerPrefs.GetInt("ShatterDeath"));
		Assert.False(Play.Get<BallHandler>("Player").Die(0));
		Host.Frame();
		Assert.False(Play.Get<MeshRenderer>("Mesh").enabled);
		// 1 + 47 = 48 frames after the shatter, only the first load of the level is logged. Three
		// more (51) must bring the reload, which makes two scene lines.
		Host.Frame(47);
		Assert.Single(Host.Lines, l => l == "[scene] world_1_level_2");
		Host.Frame(3);
		Assert.Equal(2, Host.Lines.Count(l => l == "[scene] world_1_level_2"));
	}

	[Fact]
	public void EarthShakesTheCameraAndPlaysItsSoundOnAHardWallHit()
	{
		StartLevel();
		Play.Key(KeyCode.W);
		Touch("EarthZone");
		// 0.5 is too soft for the earth sound and 3 is hard enough. mShakeTime is a static of
		// CappedFollow2D, read by name through Play.Static.
		Host.Hit(Play.Obj("WallLong"), 0.5f);
		Assert.DoesNotContain("[sound] mEarthShake", Host.Lines);
		Host.Hit(Play.Obj("WallLong"), 3f);
		Assert.Contains("[sound] mEarthShake", Host.Lines);
		Assert.Equal(0.5f, Play.Static<float>(typeof(CappedFollow2D), "mShakeTime"));
	}

	[Fact]
	public void ModifierZoneGivesItsFormWhileTheBallStaysInside()
	{
		StartLevel();
		// Atlas UVs are pixels over 1024, with v counted from the bottom as 1 - 385/1024.
		Sprite ice = Play.Field<Sprite>(Play.Get<SpriteAnimation>("IceZoneSprite"), "mSprite");
		Assert.Equal(new[] { 383f / 1024f, 1f - 385f / 1024f }, new[] { ice.lowerLeftUV.x, ice.lowerLeftUV.y });
		Play.Key(KeyCode.W);
		// Entered but not left: the fire form must hold through 300 frames inside, and 251 frames
		// after leaving must end it.
		Host.Enter(Play.Obj("FireZone"));
		Assert.Contains("[sound] mSFX0", Host.Lines);
		Assert.Equal(1, PlayerPrefs.GetInt("AspectTake"));
		Host.Frame(300);
		Assert.Equal(1, BallHandler.PlayerAspect);
		Host.Leave(Play.Obj("FireZone"));
		Host.Frame(251);
		Assert.Equal(0, BallHandler.PlayerAspect);
	}

	[Fact]
	public void GravityZoneTurnsGravityAndUpUntilTheBallLeaves()
	{
		StartLevel();
		// Works without W. While the ball is inside, the gravity keeps its strength of 2 and only
		// its sign turns; leaving restores it and disables the zone's renderer.
		Host.Enter(Play.Obj("GravityZone"));
		Assert.Equal(new Vector3(0f, 2f, 0f), Physics.gravity);
		Assert.Equal(Vector3.down, GravityZone.CurrentUp);
		Host.Leave(Play.Obj("GravityZone"));
		Assert.Equal(new Vector3(0f, -2f, 0f), Physics.gravity);
		Assert.Equal(Vector3.up, GravityZone.CurrentUp);
		Assert.False(Play.Get<Renderer>("GravityZone").enabled);
	}

	[Fact]
	public void WindPushesTheBallWhileInsideAndItsLoopingSoundEndsAfterItLeaves()
	{
		StartLevel();
		Play.Key(KeyCode.W);
		Host.Enter(Play.Obj("WindZone"));
		Host.Frame(50);
		Assert.InRange(Body.velocity.x, 0.4f, 0.6f);
		AudioSource sound = Play.Get<AudioSource>("WindZone");
		Assert.True(sound.isPlaying && sound.loop);
		Host.Leave(Play.Obj("WindZone"));
		Host.Frame(50);
		// Speed is read 50 frames after leaving, by when the loop must have stopped. Ten more
		// frames must leave it unchanged, so no push lingers, and the sound line appears once, not
		// once per frame.
		float speed = Body.velocity.x;
		Assert.False(sound.isPlaying);
		Host.Frame(10);
		Assert.Equal(speed, Body.velocity.x);
		Assert.Equal(1, Host.Lines.Count(l => l == "[sound] WindSound"));
	}

	[Fact]
	public void RocksWebsAndStarsStayAsTheCheckpointLeftThemAfterADeath()
	{
		StartLevel();
		Play.Key(KeyCode.W);
		Touch("EarthZone");
		// The rock needs the earth form and a hard hit, the web the fire form. Each breaks into a
		// clone effect and is counted in PlayerPrefs.
		Host.Hit(Play.Obj("Rock1"), 5f);
		Touch("FireZone");
		Host.Hit(Play.Obj("Web1"), 1f);
		Assert.False(Play.Obj("Rock1").active || Play.Obj("Web1").active);
		Assert.True(Play.Obj("RockDust(Clone)").active && Play.Obj("WebBurnEffect(Clone)").active);
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("RockCrush"), PlayerPrefs.GetInt("WebBurn") });
		// After 76 frames the burn effect must be gone from Host.Objects entirely, not just
		// inactive.
		Host.Frame(76);
		Assert.DoesNotContain(Host.Objects, g => g.name == "WebBurnEffect(Clone)");
		// Star1 is taken before CheckPoint1 and Star2 after it, so after the death only Star1
		// stays taken.
		Host.Enter(Play.Obj("Star1"));
		Host.Enter(Play.Obj("CheckPoint1"));
		Assert.Contains("[sound] CheckPointSound", Host.Lines);
		Assert.Equal(1, PlayerPrefs.GetInt("CheckpointTake"));
		Host.Enter(Play.Obj("Star2"));
		// Die(0) and 52 frames bring the reload, which makes the second scene line. One more frame
		// lets the saved state apply, with the ball at x 6.
		Play.Get<BallHandler>("Player").Die(0);
		Host.Frame(52);
		Assert.Equal(2, Host.Lines.Count(l => l == "[scene] world_1_level_2"));
		Host.Frame();
		Assert.False(Play.Obj("Rock1").active || Play.Obj("Web1").active || Play.Obj("Star1").active);
		Assert.True(Play.Obj("Star2").active);
		Assert.Equal(1, StarHandler.mStarsTaken);
		Assert.Equal(6f, Ball.position.x);
	}

	[Fact]
	public void RocksAndWebsHoldAgainstTheWrongFormOrAWeakHit()
	{
		StartLevel();
		Play.Key(KeyCode.W);
		// Without a form, 5-strength hits break neither object. With earth, 2.9 is too soft for
		// the rock, and the web still needs fire.
		Host.Hit(Play.Obj("Rock1"), 5f);
		Host.Hit(Play.Obj("Web1"), 5f);
		Touch("EarthZone");
		Host.Hit(Play.Obj("Rock1"), 2.9f);
		Host.Hit(Play.Obj("Web1"), 5f);
		Assert.True(Play.Obj("Rock1").active && Play.Obj("Web1").active);
	}

	[Fact]
	public void CheckpointLightsItselfAndUnlightsTheOthers()
	{
		StartLevel();
		Host.Enter(Play.Obj("CheckPoint1"));
		Host.Enter(Play.Obj("CheckPoint2"));
		// The later checkpoint wins: the start point becomes (12, 1, 0). The lit crystal uses
		// atlas column 383 and the unlit one column 255, both on row 513.
		Assert.Equal(new Vector3(12f, 1f, 0f), BallHandler.mStartPoint);
		Vector2 lit = Play.Field<Sprite>(Play.Get<SpriteAnimation>("CheckPoint2Crystal"), "mSprite").lowerLeftUV;
		Vector2 unlit = Play.Field<Sprite>(Play.Get<SpriteAnimation>("CheckPoint1Crystal"), "mSprite").lowerLeftUV;
		Assert.Equal(new[] { 383f / 1024f, 1f - 513f / 1024f }, new[] { lit.x, lit.y });
		Assert.Equal(new[] { 255f / 1024f, 1f - 513f / 1024f }, new[] { unlit.x, unlit.y });
	}

	[Fact]
	public void StarIsTakenOnceAndTheBestCountIsSavedAtTheLevelsEnd()
	{
		StartLevel();
		// A saved best of 2 is set first, so ending the level with a single star must not lower
		// it.
		PlayerPrefs.SetInt("world_1_level_2_stars_taken", 2);
		Host.Enter(Play.Obj("Star1"));
		// Entering the same star a second time must neither count nor play its sound again.
		Host.Enter(Play.Obj("Star1"));
		Assert.Equal(1, StarHandler.mStarsTaken);
		Assert.Single(Host.Lines, l => l.StartsWith("[sound] mTakenSFX"));
		Assert.False(Play.Obj("Star1").active);
		Assert.Equal(1, Host.Objects.Single(g => g.name == "LOLNOOB" && g.active).particleEmitter.particleCount);
		Assert.Equal("mTakenStar", Host.Objects.First(g => g.name == "GUIStar(Clone)").renderer.material.name);
		Host.Enter(Play.Obj("EndPortal"));
		Assert.Equal(2, PlayerPrefs.GetInt("world_1_level_2_stars_taken"));

		// Reloaded through Host.Load. Taking all three stars raises the saved best from 2 to 3.
		Host.Load("world_1_level_2");
		Host.Frame(2);
		foreach (string star in new[] { "Star1", "Star2", "Star3" })
			Host.Enter(Play.Obj(star));
		Host.Enter(Play.Obj("EndPortal"));
		Assert.Equal(3, PlayerPrefs.GetInt("world_1_level_2_stars_taken"));
	}

	[Fact]
	public void PortalPullsTheBallInThenThePanelRatesTheLevelAndLoadsTheNext()
	{
		StartLevel();
		Host.Enter(Play.Obj("Star1"));
		Vector3 entry = Ball.position;
		// The portal saves cleared and the star count at once and hides Plane. One frame later the
		// ball is still within 0.5 of where it entered.
		Host.Enter(Play.Obj("EndPortal"));
		Assert.Equal(1, PlayerPrefs.GetInt("world_1_level_2_cleared"));
		Assert.Equal(1, PlayerPrefs.GetInt("world_1_level_2_stars_taken"));
		Assert.False(Play.Obj("Plane").active);
		Host.Frame();
		Assert.True((Ball.position - entry).magnitude < 0.5f);
		// 1 + 57 = 58 frames after entry the ball must be within 0.5 of (20, 0, 0). Thirty more
		// frames (88) show the Cleared panel with time stopped.
		Host.Frame(57);
		Assert.True((Ball.position - new Vector3(20f, 0f, 0f)).magnitude < 0.5f);
		Host.Frame(30);
		Assert.True(Play.Obj("Cleared").active);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Label("Great"));
		// Three dark crystals are drawn at first. With one star taken, 26 more frames bring one
		// lit crystal and its sound.
		Assert.Equal(3, Play.Textures("mDarkCrystal").Count());
		Host.Frame(26);
		Assert.Contains("[sound] mStarTakenSFX0", Host.Lines);
		Assert.Single(Play.Textures("mCrystal"));
		// The tap at (400, 540) starts the fade. Fifty-two frames later the following level is
		// loaded and the time scale is back to 1.
		Play.Tap(400, 540);
		Assert.True(Play.Obj("FadeOut(Clone)").active);
		Host.Frame(52);
		Assert.Equal("world_1_level_3", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PanelButtonsReplayOrGoToTheGridAndLastLevelsAskForAReview()
	{
		StartLevel("world_1_level_10");
		// Level 10 ends the world, so its end also sets world_1_cleared and 1_taken, and 90 frames
		// later one review request is logged.
		Host.Enter(Play.Obj("EndPortal"));
		Assert.Equal(1, PlayerPrefs.GetInt("world_1_cleared"));
		Assert.Equal(1, PlayerPrefs.GetInt("1_taken"));
		Host.Frame(90);
		Assert.Single(Host.Lines, l => l.StartsWith("[review] "));
		Assert.Empty(Play.Textures("mMainMenu"));
		// The tap at (40, 540) replays: the same level is loaded again.
		Play.Tap(40, 540);
		Host.Frame(52);
		Assert.Equal("world_1_level_10", Application.loadedLevelName);

		// Assert.Single below passes only if the new start clears the lines logged before, since
		// the level 10 run also logged a review line.
		StartLevel("lite_level_07", new Options { Lite = true });
		Host.Enter(Play.Obj("EndPortal"));
		Host.Frame(90);
		Assert.Single(Host.Lines, l => l.StartsWith("[review] "));

		StartLevel("world_2_level_4");
		Host.Enter(Play.Obj("EndPortal"));
		Host.Frame(90);
		// The tap at (240, 600) goes to MainMenu. Thirty frames after that, the star label "0 /
		// 30" must be drawn at y 640.
		Play.Tap(240, 600);
		Host.Frame(52);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Frame(30);
		Assert.Contains(Host.Drawn, d => d.Kind == "label" && d.Text == "0 / 30" && d.Rect.y == 640);
	}

	[Fact]
	public void PauseMenuShowsItsButtonsAndPausesAndResumeUnpauses()
	{
		StartLevel("world_1_level_9", new Options { Free = true });
		// The tap at (441, 40) opens the pause menu. Button3 stays hidden here; the next test
		// shows it once the level is cleared.
		Play.Tap(441, 40);
		Host.Frame();
		Assert.True(GlobalData.IsPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Obj("Button2").active && Play.Obj("Button4").active && Play.Obj("Button5").active && Play.Obj("LevelDisplay").active);
		Assert.False(Play.Obj("Button3").active || Play.Obj("Button0").active);
		Assert.Equal(400f, Play.Get<InGameGUIButton>("Button4").mScreenPos.y, 2);
		Assert.Equal(new Vector3(240f, 680f, 8f), Play.Get<InGameGUIText>("LevelDisplay").mScreenPos);
		Assert.Equal(new Vector3(192f, 40f, 8f), Play.Obj("GUIStar(Clone)").GetComponent<InGameGUITexture>().mScreenPos);
		Assert.Equal(new Vector3(2f, 2f, 1f), Play.Obj("GUIStar(Clone)").transform.localScale);
		Assert.Contains("[ad] banner", Host.Lines);
		// No frame is stepped after this tap, so the unpause, the time scale and the button swap
		// all happen inside the tap.
		Play.Tap(240, 240);
		Assert.False(GlobalData.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.Obj("Button0").active && !Play.Obj("Button2").active);
		Assert.Equal("[ad] hidden", Host.Lines.Last(l => l.StartsWith("[ad]")));
		// The tap at (38, 40) restarts: one frame later the level has been loaded a second time.
		Play.Tap(38, 40);
		Host.Frame();
		Assert.Equal("world_1_level_9", Application.loadedLevelName);
		Assert.Equal(2, Host.Lines.Count(l => l == "[scene] world_1_level_9"));
	}

	[Fact]
	public void NextLevelButtonLoadsTheFollowingLevelOrTheGridAfterLevelTen()
	{
		Play.Start("world_1_level_9");
		// Set between Play.Start and the first frames, so the pause menu treats the level as
		// cleared and shows Button3.
		PlayerPrefs.SetInt("world_1_level_9_cleared", 1);
		Host.Frame(2);
		Play.Tap(441, 40);
		Host.Frame();
		Assert.True(Play.Obj("Button3").active);
		Play.Tap(240, 400);
		Host.Frame();
		Assert.Equal("world_1_level_10", Application.loadedLevelName);

		// Level 10 is marked cleared after it loads but before its first two frames. Its
		// next-level button then leads to MainMenu, which opens on level selection.
		PlayerPrefs.SetInt("world_1_level_10_cleared", 1);
		Host.Frame(2);
		Play.Tap(441, 40);
		Host.Frame();
		Play.Tap(240, 400);
		Host.Frame(30);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(MenuState.LevelSelection, Play.Field<MenuState>(Play.Get<Menu>("Menu"), "mState"));

		StartLevel("world_1_level_3");
		Play.Tap(441, 40);
		Host.Frame();
		// From level 3, the tap at (240, 560) returns to MainMenu in its main state.
		Play.Tap(240, 560);
		Host.Frame(3);
		Assert.Equal(MenuState.MainMenu, Play.Field<MenuState>(Play.Get<Menu>("Menu"), "mState"));
	}

	[Fact]
	public void CreatureSoundsPlayOneAtATimeWithinRangeAndHomingOutranksIdle()
	{
		StartLevel();
		Transform source = Play.Obj("ShlubbSound(Clone)").transform;
		// With the ball at x 0, as the first test checks, the range ends just below 3 (see the
		// InSoundRange checks below): a request at x 5 is out of range and x 2 plays the idle
		// sound.
		GlobalData.RequestPlay(new Vector3(5f, 0f, 0f), false);
		Assert.DoesNotContain(Host.Lines, l => l.StartsWith("[sound] mShlubb"));
		GlobalData.RequestPlay(new Vector3(2f, 0f, 0f), false);
		Assert.Single(Host.Lines, l => l.StartsWith("[sound] mShlubbIdleSFX"));
		// A closer request (x 1) moves the playing source without logging another sound, while a
		// farther one (x 2.5) leaves it where it is.
		GlobalData.RequestPlay(new Vector3(1f, 0f, 0f), false);
		GlobalData.RequestPlay(new Vector3(2.5f, 0f, 0f), false);
		Assert.Equal(new Vector3(1f, 0f, 0f), source.position);
		Assert.Single(Host.Lines, l => l.StartsWith("[sound] mShlubb"));
		// A homing request takes over from the idle one. A later idle request at x 0.5, though
		// closer, does not replace the homing sound, so the idle line count stays at one.
		GlobalData.RequestPlay(new Vector3(2f, 0f, 0f), true);
		Assert.Single(Host.Lines, l => l.StartsWith("[sound] mShlubbHomingSFX"));
		GlobalData.RequestPlay(new Vector3(0.5f, 0f, 0f), false);
		Assert.Single(Host.Lines, l => l.StartsWith("[sound] mShlubbIdleSFX"));
		// PlayFreeze logs its own sound and stops the creature's source.
		GlobalData.PlayFreeze();
		Assert.Contains("[sound] mShlubbFreeze", Host.Lines);
		Assert.False(source.GetComponent<AudioSource>().isPlaying);

		// The counter is held at 0, so setting -3 reads back as 0 and leaves the slot open. One
		// sound playing closes the slot.
		GlobalData.ShlubbSFXPlaying = -3;
		Assert.Equal(0, GlobalData.ShlubbSFXPlaying);
		Assert.True(GlobalData.OpenShlubbSFXSlot);
		GlobalData.ShlubbSFXPlaying++;
		Assert.False(GlobalData.OpenShlubbSFXSlot);
		Assert.True(BallHandler.InSoundRange(new Vector3(2.9f, 0f, 0f)));
		Assert.False(BallHandler.InSoundRange(new Vector3(3f, 0f, 0f)));
		// IceZone gives form 2, next to 3 for earth and 1 for fire in the earlier tests.
		Touch("IceZone");
		Assert.Equal(2, BallHandler.PlayerAspect);
	}
}
