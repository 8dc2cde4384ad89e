using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J14 and J16-J22: achievements, music, camera, sprites, screens, small behaviours, editor tools, phone remote.</summary>
public class WorldTests : System.IDisposable
{
	/// <summary>
	/// xUnit disposes the class after each test, so the Play.NoExceptions check runs after every
	/// test below.
	/// </summary>
	public void Dispose() { Play.NoExceptions(); }

	private static void StartLevel(string level = "world_1_level_2", Options options = null)
	{
		Play.Start(level, options);
		Host.Frame(2);
	}

	private static Sprite SpriteOf(string name) { return Play.Field<Sprite>(Play.Get<SpriteAnimation>(name), "mSprite"); }

	[Fact]
	public void CountedAchievementRegistersAtItsLimitAndIsSubmittedOnceOpenFeintSignsIn()
	{
		Play.Start("Startup");
		Host.Load("world_1_level_2");
		Host.Frame(2);
		// 28 plus this call makes 29, still under the limit, so nothing is registered yet; burning
		// Web1 below brings it to 30.
		PlayerPrefs.SetInt("WebBurn", 28);
		AchievementSystem.AddWebBurn();
		Assert.False(PlayerPrefs.HasKey("13_taken"));
		Play.Key(KeyCode.W);
		Host.Enter(Play.Obj("FireZone"));
		Host.Frame();
		Host.Hit(Play.Obj("Web1"), 1f);
		// At 30 the achievement is registered but not sent, because OpenFeint has not signed in
		// yet.
		Assert.Equal(new[] { 30, 1, 0 }, new[] { "WebBurn", "13_taken", "13_sent" }.Select(k => PlayerPrefs.GetInt(k)));
		OpenFeintTest.Initiate();
		Assert.True(OpenFeintTest.IsLoggedIn());
		// Registering another achievement after sign-in also submits the pending one, so both
		// submissions are logged.
		AchievementSystem.RegisterAchievement(8);
		Assert.Contains("[openfeint] achievement 937832 submitted", Host.Lines);
		Assert.Contains("[openfeint] achievement 937822 submitted", Host.Lines);
		Assert.Equal(1, PlayerPrefs.GetInt("13_sent"));
		AchievementSystem.AddWebBurn();
		// A burn past the limit must not submit the achievement a second time.
		Assert.Single(Host.Lines, l => l == "[openfeint] achievement 937832 submitted");
	}

	[Fact]
	public void CrystalTotalsRegisterFourToSevenAndLiteRecordsNothing()
	{
		StartLevel();
		// Levels 1 to 3 get three stars and level 4 none, so one empty level blocks achievement 4.
		for (int level = 1; level <= 4; level++)
			PlayerPrefs.SetInt("world_3_level_" + level + "_stars_taken", level < 4 ? 3 : 0);
		AchievementSystem.CheckCrystals();
		Assert.False(PlayerPrefs.HasKey("4_taken"));
		// One star on the last level is enough to register 4, but 5 to 7 need more.
		PlayerPrefs.SetInt("world_3_level_4_stars_taken", 1);
		AchievementSystem.CheckCrystals();
		Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { 4, 5, 6, 7 }.Select(i => PlayerPrefs.GetInt(i + "_taken")));
		// Three stars on all 30 levels of worlds 1 to 3 registers 4 to 7.
		for (int world = 1; world <= 3; world++)
			for (int level = 1; level <= 10; level++)
				PlayerPrefs.SetInt("world_" + world + "_level_" + level + "_stars_taken", 3);
		AchievementSystem.CheckCrystals();
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { 4, 5, 6, 7 }.Select(i => PlayerPrefs.GetInt(i + "_taken")));

		// In the lite build neither the counter nor the registration keys may change.
		StartLevel("lite_level_03", new Options { Lite = true });
		PlayerPrefs.SetInt("AspectTake", 99);
		Host.Enter(Play.Obj("FireZone"));
		AchievementSystem.RegisterAchievement(3);
		Assert.Equal(99, PlayerPrefs.GetInt("AspectTake"));
		Assert.False(PlayerPrefs.HasKey("3_taken") || PlayerPrefs.HasKey("12_taken"));
	}

	[Fact]
	public void TestScreenButtonsOpenLeaderboardsAchievementsAndDashboard()
	{
		Play.Start("Test");
		Play.Tap(240, 37);
		Play.Tap(165, 62);
		Play.Tap(340, 62);
		Assert.Equal(new[] { "[openfeint] dashboard Leaderboards", "[openfeint] dashboard Achievements", "[openfeint] dashboard" },
			Host.Lines.Where(l => l.StartsWith("[openfeint]")));
	}

	[Fact]
	public void MusicPlaysTracksWithoutARepeatWithPausesBetweenAndAmbienceAlwaysOn()
	{
		StartLevel();
		// At the 50 frames per second the FPS test reads, 1500 frames is 30 seconds.
		Host.Frame(1500);
		List<string> music = Host.Lines.Where(l => l.StartsWith("[sound] mMusic")).ToList();
		Assert.InRange(music.Count, 7, 8);
		// Each track is paired with the one after it, so no track may follow itself.
		Assert.All(music.Zip(music.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
		Assert.InRange(Host.Lines.Count(l => l.StartsWith("[sound] mAmbience")), 10, 11);
		Assert.True(music.Distinct().Count() > 1);
	}

	[Fact]
	public void MoodIsKeptAcrossLevelsReplacedByAnotherAndDroppedInTheMainMenu()
	{
		StartLevel();
		GameObject mood = Play.Obj("Mood");
		GlobalData.LoadLevel("world_1_level_3");
		Host.Frame(3);
		Assert.Equal("world_1_level_3", Application.loadedLevelName);
		Assert.Same(mood, Host.Objects.Single(g => g.name == "Mood"));
		Assert.Equal("CurrentMood", mood.tag);

		// Renamed so the old Mood can be told apart from the one the next level brings.
		mood.name = "OldMood";
		Host.Load("world_1_level_4");
		Host.Frame();
		// Unity's overloaded == is true for a destroyed object although the reference is still
		// set.
		Assert.True(mood == null);
		Assert.Equal("CurrentMood", Play.Obj("Mood").tag);

		Host.Load("MainMenu");
		Host.Frame();
		Assert.DoesNotContain(Host.Objects, g => g.name == "Mood");
	}

	[Fact]
	public void WithMusicOffTheMoodRemovesItselfAndWithSoundOffAudioHandleIsSilent()
	{
		Play.Start("MainMenu");
		GlobalData.MusicEnabled = false;
		GlobalData.SFXEnabled = false;
		Host.Load("world_1_level_2");
		Host.Frame(2);
		Assert.DoesNotContain(Host.Objects, g => g.name == "Mood");
		Assert.DoesNotContain(Host.Lines, l => l.StartsWith("[sound]"));
		GlobalData.SFXEnabled = true;
		Host.Load("world_1_level_2");
		Host.Frame();
		Assert.Equal(new[] { "[sound] AudioHandleSound" }, Host.Lines.Where(l => l.StartsWith("[sound]")));
	}

	[Fact]
	public void CameraSnapsInsideItsBoundsThenFollowsSmoothlyShakesAndRendersInOrder()
	{
		Play.Start("world_1_level_2");
		// The start point lies outside the camera bounds, so the camera must clamp to (27, 7) on
		// the first frame.
		BallHandler.mStartPoint = new Vector3(40f, 20f, 0f);
		Host.Load("world_1_level_2");
		Host.Frame();
		Transform camera = Play.Obj("MainCamera").transform;
		Assert.Equal(new Vector3(27f, 7f, -10f), camera.position);
		Assert.Equal(new[] { "MainCamera", "MidCam", "ForegroundCam", "GUICam" }, Host.Rendered);
		Assert.False(Play.Get<Camera>("MidCam").enabled || Play.Get<Camera>("GUICam").enabled);

		Play.Obj("Player").transform.position = new Vector3(10f, 2f, 0f);
		Play.Key(KeyCode.W);
		// Set again after the key press so the player is at x 10 when the frame runs.
		Play.Obj("Player").transform.position = new Vector3(10f, 2f, 0f);
		Host.Frame();
		// One frame moves the camera only part of the way, which shows it eases rather than snaps.
		Assert.InRange(camera.position.x, 10.5f, 26.99f);
		Host.Frame(150);
		Assert.InRange(camera.position.x, 9.5f, 11f);
		CappedFollow2D.Shake(3f);
		Host.Frame(5);
		Vector3 calm = camera.position;
		Host.Frame();
		Assert.NotEqual(calm.x, camera.position.x);
		Host.Frame(30);
		calm = camera.position;
		Host.Frame();
		// Thirty frames after the shake the camera is still again to within 0.01.
		Assert.InRange(camera.position.x - calm.x, -0.01f, 0.01f);
	}

	[Fact]
	public void SpriteAnimationRunsFramesOneShotsPulseGrowthShrinkAlphaAndActivation()
	{
		StartLevel();
		SpriteAnimation flash = Play.Get<SpriteAnimation>("Star1Flash");
		Sprite sprite = SpriteOf("Star1Flash");
		// V is counted from the top: a cell 385 pixels down a 1024 texture starts at 1 - 385/1024,
		// and each cell is 1/16 of the width.
		Assert.Equal(new[] { 0f, 1f - 385f / 1024f, 1f / 16f }, new[] { sprite.lowerLeftUV.x, sprite.lowerLeftUV.y, sprite.uvDimensions.x });
		Assert.Same(Play.Get<LinkedSpriteManager>("WispGFX"), sprite.manager);
		Host.Frame(10);
		Assert.InRange(sprite.width, 1f, 1.25f);
		Assert.NotEqual(1.25f, sprite.width);

		flash.SetPulse(0f, 1f, 1f);
		flash.RunAnimation(2, 0, 3, 0.1f, 4, 1, 2, 0.2f);
		Host.Frame(6);
		Assert.Equal(1f / 16f, sprite.lowerLeftUV.x, 4);
		Host.Frame(12);
		Assert.Equal(1f - 257f / 1024f, sprite.lowerLeftUV.y, 4);
		Assert.Equal(new[] { 1f / 16f, 0f }, new[] { sprite.lowerLeftUV.x, (float)Play.Field<int>(flash, "mCurrentFrame") - 1 }, new FloatComparer());

		Play.Start("world_1_level_2");
		Play.Get<SpriteAnimation>("Star1Crystal").mAnimationInY = true;
		Host.Frame();
		Sprite crystal = SpriteOf("Star1Crystal");
		float top = crystal.lowerLeftUV.y;
		Play.Get<SpriteAnimation>("Star1Crystal").SetFrame(2);
		Assert.Equal(top - 3f / 16f, crystal.lowerLeftUV.y, 4);
		Play.Get<SpriteAnimation>("Star1Crystal").RunAnimation(2, 0, 3, 0.1f, 4, 1, 2, 0.2f);
		Host.Frame(20);
		Assert.Equal(1f - 257f / 1024f - 2f / 16f, crystal.lowerLeftUV.y, 4);
		flash = Play.Get<SpriteAnimation>("Star1Flash");
		sprite = SpriteOf("Star1Flash");
		flash.SetAlpha(0.5f);
		Assert.Equal(0.5f, sprite.color.a);
		float full = sprite.width;
		flash.SetShrink(0.5f);
		Host.Frame(13);
		Assert.InRange(sprite.width / full, 0.45f, 0.55f);
		flash.UndoShrink();
		// UndoShrink must restore the exact width, not an approximation.
		Assert.Equal(full, sprite.width);
		flash.SetGrowth(0.5f, 4f, true);
		Host.Frame(13);
		Assert.InRange(sprite.width, 0.6f, 0.9f);
		Host.Frame(13);
		// With the last flag set, growth ends at zero width.
		Assert.Equal(0f, sprite.width);

		flash.SetAnimation(2, 3, 0.1f);
		flash.RunAnimationOnce();
		Host.Frame(20);
		// A one-shot run deactivates its object and hides the sprite.
		Assert.False(flash.gameObject.active);
		Assert.True(sprite.hidden);
		flash.Activate();
		Assert.False(sprite.hidden);
		flash.Deactivate();
		Assert.True(sprite.hidden);
	}

	private class FloatComparer : IEqualityComparer<float>
	{
		/// <summary>
		/// Tolerance of 1e-4 absorbs float rounding in UV fractions such as 385/1024 that would
		/// fail an exact compare.
		/// </summary>
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4f; }
		/// <summary>
		/// A constant hash keeps equal-within-tolerance values from hashing apart; tolerant
		/// equality cannot be made consistent with any finer hash.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}

	[Fact]
	public void StaticSpritesGoToThreeDepthManagersOnTheFirstFrameWithTheirCells()
	{
		Play.Start("world_1_level_2");
		// Changed before any frame runs because static sprites are built on the first frame.
		Play.Get<StaticSprite>("Boes2").mFrameHeight = 32;
		Host.Frame(2);
		Sprite boes = Play.Field<Sprite>(Play.Get<StaticSprite>("Boes1"), "mSprite");
		Assert.Equal(-0.51f, boes.manager.transform.position.z, 4);
		Assert.Equal(8, boes.manager.gameObject.layer);
		Sprite half = Play.Field<Sprite>(Play.Get<StaticSprite>("Boes2"), "mSprite");
		Assert.Equal(new[] { 0.51f, 1f }, new[] { half.manager.transform.position.z, half.height }, new FloatComparer());
		// Cell in a 2048 texture: x 191, top 193 pixels down, 127 wide, 64 high.
		Assert.Equal(new[] { 191f / 2048f, 1f - 193f / 2048f, 127f / 2048f, 64f / 2048f, 1f, 1f },
			new[] { boes.lowerLeftUV.x, boes.lowerLeftUV.y, boes.uvDimensions.x, boes.uvDimensions.y, boes.width, boes.height });
		Play.Obj("Boes1").active = false;
		Assert.True(boes.hidden);
	}

	[Fact]
	public void BackgroundsLayNearestLastOrOneLowQualityLayerAndWatCyclesItsTint()
	{
		StartLevel("world_3_level_1");
		List<Sprite> layers = Play.Field<List<Sprite>>(Play.Obj("BackgroundsSprites(Clone)").GetComponent<SpriteManager>(), "mSprites");
		// Layers are laid farthest first, so the nearest one is drawn last.
		Assert.Equal(new[] { 30f, 20f, 10f, 5f }, layers.Select(s => s.position.z));
		Assert.Equal(new[] { 514f / 1024f, 1f - 1022f / 1024f }, new[] { layers[3].lowerLeftUV.x, layers[3].lowerLeftUV.y });
		Material tint = Play.Obj("BackgroundsWatSprites(Clone)").renderer.material;
		Host.Frame(23);
		Color half = tint.GetColor("_TintColor");
		Assert.Equal(new[] { 0.5f, 0f, 0.5f }, new[] { half.r, half.g, half.b }, new FloatComparer());
		Host.Frame(50);
		Color next = tint.GetColor("_TintColor");
		Assert.NotEqual(half, next);
		Assert.All(new[] { next.r, next.g, next.b }, c => Assert.InRange(c, 0f, 1f));

		Play.Start("MainMenu");
		GlobalData.HQEnabled = false;
		Host.Load("world_1_level_1");
		SpriteManager low = Play.Obj("BackgroundsSprites(Clone)").GetComponent<SpriteManager>();
		Sprite only = Play.Field<List<Sprite>>(low, "mSprites").Single();
		// With high quality off only one 42 by 43 layer is built, at the nearest depth.
		Assert.Equal(new[] { 5f, 42f, 43f, 514f / 1024f, 1f - 1022f / 1024f }, new[] { only.position.z, only.width, only.height, only.lowerLeftUV.x, only.lowerLeftUV.y });
		Assert.Equal("BackgroundsLQ", low.material.name);
		Assert.Equal(3f, low.transform.position.z);
	}

	[Fact]
	public void FadesNewWorldScreenAndFinalSceneFillTheScreen()
	{
		StartLevel();
		Assert.NotNull(Play.Get<FadeScreen>("FadeIn"));
		Texture fade = Host.Drawn.Single().Texture;
		Host.Frame();
		Assert.Same(fade, Host.Drawn.Single().Texture);
		Host.Frame(25);
		Assert.Null(Play.Get<FadeScreen>("FadeIn"));
		// The fade texture is destroyed once the fade ends; Unity's == null reports that.
		Assert.True(fade == null);

		Play.Start("WorldTransistion2");
		Host.Frame();
		Play.Tap(100, 100);
		Texture2D dark = (Texture2D)Host.Drawn.Last().Texture;
		Assert.InRange(dark.GetPixel(0, 0).a, 0.1f, 0.3f);
		// The level must survive 48 frames and change only within the next 3.
		Host.Frame(48);
		Assert.Equal("WorldTransistion2", Application.loadedLevelName);
		Host.Frame(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Frame(30);
		Assert.Equal(2, Play.Field<int>(Play.Get<Menu>("Menu"), "mWorld"));

		Play.Start("WorldTransistion1");
		// A world of -1 returns to the main menu state rather than a world.
		Play.Get<NewWorldScreen>("NewWorldScreen").mWorld = -1;
		Play.Tap(100, 100);
		Host.Frame(52);
		Assert.Equal(MenuState.MainMenu, Play.Field<MenuState>(Play.Get<Menu>("Menu"), "mState"));

		Play.Start("FinalWebScene");
		Host.Frame();
		Assert.Equal("texture mTexture 0 0 480 800", Host.Drawn.Single().ToString());
	}

	[Fact]
	public void WebMenuWispDriftsAndTurnsAndLevelButtonsShowAsLiteLevelsAreCleared()
	{
		Play.Start("WebMenu");
		PlayerPrefs.SetInt("lite_level_01_cleared", 1);
		Host.Frame();
		Rect start = Host.Drawn.First(d => d.Texture.name == "mWisp").Rect;
		// Clearing lite level 1 shows one more level button.
		Assert.Equal(2, Host.Drawn.Count(d => d.Kind == "button"));
		Host.Frame(10);
		Assert.True(Host.Drawn.First(d => d.Texture.name == "mWisp").Rect.x < start.x);
		Host.Frame(100);
		Assert.True(Play.Field<float>(Play.Get<WebMenu>("WebMenu"), "mWispSpeed") > 0f);
		Play.Tap(180, 350);
		Host.Frame(2);
		Assert.Equal("lite_level_02", Application.loadedLevelName);
	}

	[Fact]
	public void FpsShowsTheFrameRateAndVersionSettingsRemoveFreeOnlyObjectsAndTheBanner()
	{
		StartLevel();
		Assert.Equal("50", Play.Get<GUIText>("FPS").text);
		Assert.True(Play.Get<GUIText>("FPS").enabled);

		Play.Start("Startup");
		Host.Frame();
		Assert.DoesNotContain(Host.Objects, g => g.name == "FreeOnly" || g.name == "Banner");
		Play.Start("Startup", new Options { Free = true });
		Host.Frame();
		Assert.True(Play.Obj("FreeOnly").active && Play.Obj("Banner").active);
		Assert.True(VersionSettings.IsFree && !VersionSettings.IsLite);
	}

	[Fact]
	public void SmallBehavioursKeepTheirRenderersTutorialHoldsTheBallAndCubeTurns()
	{
		StartLevel("world_1_level_1");
		// Helper objects' renderers are off at runtime; Fog is turned back on each frame.
		Assert.DoesNotContain(new[] { "PathCheckpoint", "BoesInEditor", "GravityZone", "WindZone", "FireZone" }, n => Play.Get<Renderer>(n).enabled);
		Play.Get<Renderer>("Fog").enabled = false;
		Host.Frame();
		Assert.True(Play.Get<Renderer>("Fog").enabled);
		Assert.Equal(new Vector2(3f, 1f), Play.Get<Renderer>("Tiles").material.GetTextureScale("_MainTex"));

		Play.Key(KeyCode.W);
		Host.KeyDown(KeyCode.D);
		Host.Frame(50);
		// Before the tutorial trigger, holding D for 50 frames moves the player at most 0.05.
		Assert.InRange(Play.Obj("Player").transform.position.x, 0f, 0.05f);
		Host.Enter(Play.Obj("Tutorial"));
		Host.Frame(50);
		Assert.True(Play.Obj("Player").transform.position.x > 0.3f);

		Transform cube = Play.Obj("Cube").transform;
		float angle = cube.rotation.eulerAngles.z;
		Host.Send(Play.Get<CubeRotator>("Cube"), "togglePauseRotation", new object[0]);
		Host.Frame(10);
		Assert.Equal(angle, cube.rotation.eulerAngles.z);
		Assert.Contains("[log] toggle pause", Host.Lines);
		Host.Send(Play.Get<CubeRotator>("Cube"), "togglePauseRotation", new object[0]);
		Host.Frame(50);
		// 15 degrees over 50 frames is 0.3 degrees per frame while unpaused.
		Assert.Equal(angle + 15f, cube.rotation.eulerAngles.z, 2);

		ButtonRect button = new ButtonRect(100, 200, 80, 40);
		Host.Send(Play.Obj("ButtonConfirmer").GetComponent<MonoBehaviour>(), "Pulse", new object[] { button });
		Host.Frame(6);
		// The pulse grows around the centre: 100 + 80/2 = 140 and 200 + 40/2 = 220.
		Assert.Equal(new[] { 140f, 220f }, new[] { button.x + button.width / 2, button.y + button.height / 2 }, new FloatComparer());
		Assert.True(button.width > 85f);
		Host.Frame(10);
		// After the pulse the button returns to its exact rectangle.
		Assert.Equal(new Rect(100, 200, 80, 40), button.Rect);

		Play.Start("Startup");
		Host.Frame();
		Assert.True(Play.Obj("GameCenterHandler").active && Play.Obj("GameMenu").active && Play.Obj("ResetAtBootup").active);
	}

	[Fact]
	public void EditorToolsSplitDecorateFlattenAndSetCameraEdgesThroughGizmos()
	{
		StartLevel();
		Play.Get<Boeser>("Boeser").Boesinate = true;
		Play.Get<CappedFollow2D>("MainCamera").AutomaticlySetEdges = true;
		Host.Gizmos();
		Transform holder = Play.Obj("BoesHolder(Clone)").transform;
		Assert.Equal(10, holder.GetComponentsInChildren<Transform>().Count(t => t.name == "BoesBottom(Clone)"));
		Assert.Equal(19, holder.GetComponentsInChildren<Transform>().Count(t => t.name == "BoesTop(Clone)"));
		Assert.False(Play.Get<Boeser>("Boeser").Boesinate);
		Assert.Equal(0f, Play.Obj("Zifier").transform.position.z);
		Assert.Null(Play.Get<Zifier>("Zifier"));
		CappedFollow2D follow = Play.Get<CappedFollow2D>("MainCamera");
		Assert.Equal(new[] { -3.5f, 7.5f, -2.5f, -0.5f }, new[] { follow.minX, follow.maxX, follow.minY, follow.maxY });

		// Rotated 90 degrees, so the wall is split along y rather than x.
		Play.Obj("WallLong").transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		Play.Get<BlockSplitter>("Splitter").Split = true;
		Host.Gizmos();
		GameObject old = Play.Obj("Old Walls");
		Assert.False(old.active);
		Assert.Equal(2, old.transform.childCount);
		Assert.All(old.transform.GetComponentsInChildren<Transform>(), t => Assert.True(t == old.transform || !t.gameObject.active));
		Transform split = Play.Obj("Split Walls").transform;
		List<Transform> pieces = Enumerable.Range(0, split.childCount).Select(split.GetChild).Where(t => t.name == "WallLong").ToList();
		// Split pieces keep the total length of 10, each between 0.01 and 4.
		Assert.Equal(10f, pieces.Sum(t => t.localScale.x), 3);
		Assert.All(pieces, t => Assert.True(t.gameObject.active && t.localScale.x >= 0.01f && t.localScale.x <= 4f));
		Assert.All(pieces, t => Assert.Equal(new[] { 8f, 90f }, new[] { t.position.x, t.rotation.eulerAngles.z }, new FloatComparer()));
		Assert.Equal(-8f, pieces.Min(t => t.position.y - t.localScale.x / 2), 3);
		Assert.Contains(Enumerable.Range(0, split.childCount).Select(split.GetChild), t => t.name == "WallShort" && t.gameObject.active);
	}

	[Fact]
	public void PhoneRemoteStartsTheServerShowsWhatArrivesAndClearsADroppedPlayer()
	{
		// The Editor option is needed for the remote's button; the last start without it shows
		// none.
		StartLevel("world_1_level_2", new Options { Editor = true });
		PhoneRemote remote = Play.Get<PhoneRemote>("PhoneRemote");
		Play.Tap(48, 120);
		Assert.Equal(NetworkPeerType.Server, Network.peerType);
		Assert.Contains("[network] server on port 25000 for 32 connections", Host.Lines);
		Host.Send(remote, "RPCUpdateAcceleration", new object[] { new Vector3(0.1f, 0.2f, 0.3f) });
		Host.Send(remote, "RPCTouchCount", new object[] { 1 });
		Host.Send(remote, "RPCUpdateFinger", new object[] { 0, true, 10f, 20f });
		Host.Frame();
		Assert.True(Play.Label("IP Address: 127.0.0.1:25000"));
		Assert.Contains(Host.Drawn, d => d.Kind == "label" && d.Text.StartsWith("Acceleration: (0.1, 0.2, 0.3)\n Touch count: 1\n(10.0, 20.0)\nNot set"));
		// A dropped player clears touches, touch count and acceleration.
		Host.Send(remote, "OnPlayerDisconnected", new object[0]);
		Assert.Equal(new[] { 0, 0 }, new[] { PhoneRemote.touchCount, PhoneRemote.touches.Count(t => t != null) });
		Assert.Equal(Vector3.zero, PhoneRemote.acceleration);
		// A second tap on the same button stops the server.
		Play.Tap(48, 120);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);

		StartLevel();
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "button");
	}
}
