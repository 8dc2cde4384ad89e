using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J1-J7 and J23: startup ads, mode selection, both main menus, pickers, level loading, analytics.</summary>
public class MenuTests : System.IDisposable
{
	public void Dispose() { Play.NoExceptions(); }

	private static bool Drawn(string texture) { return Play.Textures(texture).Any(); }

	[Fact]
	public void StartupCachesThreePlacementsThenOpensModeSelectionAndInitsChartboostOnce()
	{
		Play.Start("Startup");
		// ChartboostActive is still unset after 10 frames. It is stored as 1 on the 11th, when the
		// three placements are cached.
		Host.Frame(10);
		Assert.False(PlayerPrefs.HasKey("ChartboostActive"));
		Host.Frame();
		Assert.Equal(3, Host.Lines.Count(l => l.StartsWith("[ad] interstitial cached at")));
		Assert.Equal(1, PlayerPrefs.GetInt("ChartboostActive"));
		Assert.Equal("ModeSelection", Application.loadedLevelName);
		// A second Startup must not start Chartboost again, so exactly one start line is logged.
		Host.Load("Startup");
		Host.Frame(11);
		Assert.Single(Host.Lines, l => l == "[ad] chartboost started for app google-play-app-id with signature google-play-app-signature");
	}

	[Fact]
	public void OfflineStartupStoresChartboostInactiveAndStillOpensModeSelection()
	{
		Play.Start("Startup", new Options { Offline = true });
		Host.Frame(11);
		// The -1 default tells a missing key apart from a stored 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ChartboostActive", -1));
		Assert.Equal("ModeSelection", Application.loadedLevelName);
		Host.Frame(10);
		Assert.DoesNotContain(Host.Lines, l => l.StartsWith("[ad] interstitial"));
	}

	[Fact]
	public void DefaultInterstitialShowsWhenCachedThenRecachesAndMoreGamesOpens()
	{
		Play.Start("Startup");
		// More games opens at once, before anything is cached.
		Host.Send(Play.Get<ChartBoostCaller>("ChartBoostCaller"), "ShowMoreGames", new object[0]);
		Assert.Contains("[ad] more games", Host.Lines);
		Host.Frame(11);
		int before = Host.Lines.Count;
		// Frames 12 to 16 log nothing. The 17th shows the Default interstitial and caches GameOver
		// and HomeScreen.
		Host.Frame(5);
		Assert.Equal(before, Host.Lines.Count);
		Host.Frame();
		Assert.Equal(new[] { "[ad] interstitial shown at Default", "[ad] interstitial cached at GameOver", "[ad] interstitial cached at HomeScreen" },
			Host.Lines.Skip(before));
		// Default is shown and not cached again, so asking for an interstitial logs nothing more.
		Host.Send(Play.Get<ShowChartboostAd>("ShowChartboostAd"), "ShowInterstitial", new object[0]);
		Assert.Equal(before + 3, Host.Lines.Count);
	}

	[Fact]
	public void ModeSelectionShowsLoadingAndALaterTapChangesTheChoice()
	{
		Play.Start("ModeSelection");
		// The first choice shows Loading. A second tap within 10 frames replaces it, so
		// SecondaryMainMenu loads instead.
		Play.Tap(240, 200);
		Assert.True(Play.Obj("Loading").active);
		Assert.False(Play.Obj("Logo").active);
		Host.Frame(10);
		Assert.Equal("ModeSelection", Application.loadedLevelName);
		Play.Tap(240, 600);
		Host.Frame(15);
		Assert.Equal("SecondaryMainMenu", Application.loadedLevelName);

		Play.Start("ModeSelection");
		Play.Tap(240, 200);
		Host.Frame(15);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MainScreenTogglesAreSavedAndCreditsLinksSendTheirEvents()
	{
		Play.Start("Startup");
		Host.Frame();
		Host.Load("MainMenu");
		Host.Frame(2);
		AudioSource music = Play.Get<AudioSource>("Menu");
		Assert.True(music.isPlaying);
		// These taps turn SFX, music and quality off. Each is saved as 0 and the music stops.
		Play.Tap(70, 555);
		Play.Tap(395, 555);
		Play.Tap(240, 653);
		Host.Frame();
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "Option_SFX", "Option_Music", "Options_HQ" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.False(music.isPlaying);
		Assert.True(Drawn("mSoundOff") && Drawn("mMusicOff") && Drawn("mLQ"));
		Play.Tap(395, 555);
		Host.Frame();
		Assert.True(music.isPlaying);

		// This opens the credits. Twitter and Facebook log an analytics event before their link,
		// and the studio link does not.
		Play.Tap(240, 536);
		int before = Host.Lines.Count;
		Play.Tap(170, 756);
		Play.Tap(272, 756);
		Play.Tap(412, 717);
		Assert.Equal(new[] { "[analytics] Opened Twitter", "[url] http://www.twitter.com/examplestudio", "[analytics] Opened FaceBook",
			"[url] http://www.facebook.com/examplestudio", "[url] http://www.studio.example" }, Host.Lines.Skip(before));
		// Escape leaves the credits for the main screen, where (90, 731) asks to quit.
		Play.Key(KeyCode.Escape);
		Host.Frame();
		Assert.True(Drawn("mPlayStory"));
		Play.Tap(90, 731);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void OpenFeintButtonInitialisesOnTheFirstPressAndOpensTheDashboardAfter()
	{
		Play.Start("Startup");
		Host.Load("MainMenu");
		Host.Frame(2);
		// The first press only initialises OpenFeint, and the dashboard opens from the second.
		Play.Tap(450, 30);
		Assert.True(OpenFeintTest.IsInitiated());
		Assert.DoesNotContain("[openfeint] dashboard", Host.Lines);
		Play.Tap(450, 30);
		Assert.Contains("[openfeint] dashboard", Host.Lines);
	}

	[Fact]
	public void EditionsChangeTheMainScreen()
	{
		Play.Start("MainMenu", new Options { Lite = true });
		Host.Frame(2);
		// Lite hides the title and OpenFeint, and (240, 327) opens a market link.
		Assert.False(Drawn("mTitle") || Drawn("mOpenFeint"));
		Play.Tap(240, 327);
		Assert.Contains(Host.Lines, l => l.StartsWith("[url] http://market.android.com/"));

		Play.Start("MainMenu", new Options { Cheat = true });
		Host.Frame(2);
		Play.Tap(40, 40);
		Assert.True(GlobalData.Cheat);
		// Turning cheat on marks exactly one of the keys 1_taken to 15_taken.
		Assert.Single(Enumerable.Range(1, 15), i => PlayerPrefs.GetInt(i + "_taken") == 1);
		Play.Tap(40, 40);
		Assert.False(GlobalData.Cheat);

		Play.Start("MainMenu", new Options { Free = true });
		Host.Frame(2);
		// Free moves Quit to y 608, and opening the picker logs cross-promotion between banner and
		// hidden.
		Assert.Contains(Play.Textures("mQuit"), d => d.Rect.y == 608);
		Play.Tap(240, 369);
		Host.Frame();
		Assert.Equal(new[] { "[ad] banner", "[ad] cross-promotion", "[ad] hidden" }, Host.Lines.Where(l => l.StartsWith("[ad]")));
	}

	[Fact]
	public void PickingWorldOneAndAnOpenLevelLoadsItThroughTheLoadingScreen()
	{
		Play.Start("MainMenu");
		Host.Frame(2);
		Play.Tap(240, 369);
		Host.Frame(15);
		Assert.True(Drawn("mWorlds0") && Play.Label("0 / 30"));
		Play.Tap(240, 300);
		Host.Frame(26);
		// On a fresh grid (80, 240) loads nothing, while (80, 80) loads level 1 through
		// LoadingScreen.
		Play.Tap(80, 240);
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play.Tap(80, 80);
		Host.Frame(2);
		Assert.Equal("world_1_level_1", Application.loadedLevelName);
		Assert.Contains("[scene] LoadingScreen", Host.Lines);
	}

	[Fact]
	public void WorldOpensOnlyWithLevelTenOfThePreviousClearedAndGridsShowLocksAndStars()
	{
		Play.Start("MainMenu");
		PlayerPrefs.SetInt("world_1_level_9_cleared", 1);
		PlayerPrefs.SetInt("world_2_level_1_cleared", 1);
		PlayerPrefs.SetInt("world_2_level_3_stars_taken", 2);
		Host.Frame(2);
		Play.Tap(240, 369);
		Host.Frame(15);
		// With only level 9 of world 1 cleared, world two stays shut. Clearing level 10 opens it
		// within a frame, and the 2 stored stars show as 2 / 30.
		Assert.True(Drawn("mWorlds4") && !Drawn("mWorlds1"));
		PlayerPrefs.SetInt("world_1_level_10_cleared", 1);
		Host.Frame();
		Assert.True(Drawn("mWorlds1") && Play.Label("2 / 30"));

		// Level 1 of world 2 is cleared, so cells 0 and 1 are open and (240, 80) loads
		// world_2_level_2.
		Menu.ToLevelSelect(2);
		Host.Load("MainMenu");
		Host.Frame(30);
		Assert.True(Drawn("mLevelButtons0") && Drawn("mLevelButtons1") && Drawn("mLevelButtons12") && !Drawn("mLevelButtons2"));
		Assert.Equal(2, Play.Textures("mTakenStar").Count());
		Play.Tap(240, 80);
		Host.Frame(2);
		Assert.Equal("world_2_level_2", Application.loadedLevelName);

		Play.Start("MainMenu");
		GlobalData.Cheat = true;
		Host.Frame(2);
		Play.Tap(240, 369);
		Host.Frame(15);
		Assert.True(Drawn("mWorlds1") && Drawn("mWorlds2"));
		// Two swipes left and one right settle on world two, with mWorlds1 drawn at x 80, and the
		// tap picks mWorld 2.
		Play.Swipe(400, 100, 300);
		Play.Swipe(400, 100, 300);
		Play.Swipe(100, 400, 300);
		Assert.Contains(Play.Textures("mWorlds1"), d => d.Rect.x == 80);
		Play.Tap(240, 300);
		Host.Frame();
		Assert.Equal(2, Play.Field<int>(Play.Get<Menu>("Menu"), "mWorld"));
	}

	[Fact]
	public void EscapeStepsBackFromTheGridToThePickerToTheMainScreen()
	{
		Play.Start("MainMenu");
		Host.Frame(2);
		Play.Tap(240, 369);
		Host.Frame(15);
		Play.Tap(240, 300);
		Host.Frame(26);
		Assert.True(Drawn("mLevelButtons0"));
		// Each Escape steps back one screen.
		Play.Key(KeyCode.Escape);
		Host.Frame(15);
		Assert.True(Drawn("mWorlds0") && !Drawn("mLevelButtons0"));
		Play.Key(KeyCode.Escape);
		Host.Frame(15);
		Assert.True(Drawn("mPlayStory"));
	}

	[Fact]
	public void LiteShowsSevenLevelsUnderTheLiteKeyFormAndLoadsLiteScenes()
	{
		Play.Start("MainMenu", new Options { Lite = true });
		PlayerPrefs.SetInt("lite_level_01_cleared", 1);
		PlayerPrefs.SetInt("lite_level_07_stars_taken", 3);
		Host.Frame(2);
		Play.Tap(240, 169);
		Host.Frame(15);
		Assert.True(Drawn("mLevelButtons0") && Drawn("mLevelButtons1") && Drawn("mLevelButtons12") && Drawn("mLevelButtons16"));
		// Lite uses lite_level_NN keys. Level 01 cleared opens level 02, and level 07's three
		// stars are shown.
		Assert.Contains(Play.Textures("mLevelButtons16"), d => d.Rect.x == 160 && d.Rect.y == 320);
		Assert.Equal(3, Play.Textures("mTakenStar").Count());
		Play.Tap(240, 80);
		Host.Frame(2);
		Assert.Equal("lite_level_02", Application.loadedLevelName);
	}

	[Fact]
	public void SecondaryMenuShowsEachScreenByActivatingItsObjects()
	{
		Play.Start("SecondaryMainMenu");
		PlayerPrefs.SetInt("world_1_level_2_stars_taken", 2);
		Host.Frame(2);
		Assert.True(Play.Obj("Play").active && Play.Obj("SoundOn").active && Play.Obj("Quit").active);
		Assert.False(Play.Obj("CreditsDisplay").active || Play.Obj("QuitFree").active);
		Play.Tap(240, 345);
		Host.Frame(15);
		Assert.True(Play.Obj("World0").active && Play.Obj("World4").active && !Play.Obj("Play").active);
		Play.Tap(240, 300);
		Host.Frame(26);
		Assert.True(Play.Obj("LevelButton0").active && Play.Obj("LevelButton11").active && Play.Obj("StarsTakenDisplay").active);
		Assert.True(Play.Obj("Crystal3").active && Play.Obj("Crystal4").active && !Play.Obj("Crystal5").active);
		Play.Tap(80, 80);
		Host.Frame(2);
		Assert.Equal("world_1_level_1", Application.loadedLevelName);
	}

	[Fact]
	public void SecondaryMenuOpensWorldTwoOnlyWithLevelTenCleared()
	{
		Play.Start("SecondaryMainMenu");
		// This is the same rule as the main menu: World1 appears only once
		// world_1_level_10_cleared is set, and one swipe left picks mWorld 2.
		PlayerPrefs.SetInt("world_1_level_9_cleared", 1);
		Host.Frame(2);
		Play.Tap(240, 345);
		Host.Frame(15);
		Assert.True(Play.Obj("World4").active && !Play.Obj("World1").active);
		PlayerPrefs.SetInt("world_1_level_10_cleared", 1);
		Host.Frame();
		Assert.True(Play.Obj("World1").active);
		Play.Swipe(400, 100, 300);
		Play.Tap(240, 300);
		Assert.Equal(2, Play.Field<int>(Play.Get<MenuSecondary>("MenuSecondary"), "mWorld"));
	}

	[Fact]
	public void SecondaryMenuCreditsAndFreeQuit()
	{
		Play.Start("SecondaryMainMenu", new Options { Free = true });
		Host.Frame(2);
		Assert.True(Play.Obj("QuitFree").active && !Play.Obj("Quit").active);
		// Free shows QuitFree in place of Quit. After Escape leaves the credits, (90, 608) quits.
		Play.Tap(240, 510);
		Host.Frame();
		Assert.True(Play.Obj("CreditsDisplay").active && Play.Obj("Lannelia").active);
		Play.Tap(410, 90);
		Assert.Contains("[url] http://www.studio.example", Host.Lines);
		Play.Key(KeyCode.Escape);
		Host.Frame();
		Play.Tap(90, 608);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LoadLevelGoesThroughTheLoadingScreenToTheLastMenuAndClearsLevelState()
	{
		Play.Start("SecondaryMainMenu");
		Host.Frame();
		// LoadLevel resets the pause flag, the start point and the taken stars at once, before the
		// scene changes.
		BallHandler.mStartPoint = new Vector3(5, 1, 0);
		StarHandler.mTakenStars = new[] { 0 };
		GlobalData.IsPaused = true;
		GlobalData.LoadLevel("LevelSelection2");
		Assert.False(GlobalData.IsPaused);
		Assert.Equal(Vector3.zero, BallHandler.mStartPoint);
		Assert.Empty(StarHandler.mTakenStars);
		// A load passes through LoadingScreen for one frame. LevelSelection2 lands on
		// SecondaryMainMenu with world 2's grid after 30 frames.
		Host.Frame();
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Host.Frame();
		Assert.Equal("SecondaryMainMenu", Application.loadedLevelName);
		Host.Frame(30);
		Assert.Equal(2, Play.Field<int>(Play.Get<MenuSecondary>("MenuSecondary"), "mWorld"));
		Assert.True(Play.Obj("LevelButton0").active);

		// WorldTransistion3 is loaded as WorldTransistion3Safe, and MainMenu resolves to
		// SecondaryMainMenu, the menu last used.
		GlobalData.LoadLevel("WorldTransistion3");
		Host.Frame(2);
		Assert.Equal("WorldTransistion3Safe", Application.loadedLevelName);
		GlobalData.LoadLevel("MainMenu");
		Host.Frame(2);
		Assert.Equal("SecondaryMainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AnalyticsSessionStartsOnceAndReportsTheLevelBeingLoaded()
	{
		Play.Start("Startup");
		Host.Frame();
		// The session starts once even across a second Startup, and only level loads log Started.
		Assert.Contains("[analytics] session started for analytics-api-key", Host.Lines);
		GlobalData.LoadLevel("world_1_level_1");
		Assert.Contains("[analytics] Started: world_1_level_1", Host.Lines);
		Host.Frame(2);
		GlobalData.LoadLevel("MainMenu");
		Host.Frame(2);
		Assert.Single(Host.Lines, l => l.StartsWith("[analytics] Started:"));
		Host.Load("Startup");
		Host.Frame();
		Assert.Single(Host.Lines, l => l.StartsWith("[analytics] session started"));

		// Offline, analytics events are dropped entirely.
		Play.Start("Startup", new Options { Offline = true });
		Host.Frame();
		FlurryHandler.SendEvent("Opened Twitter");
		Assert.DoesNotContain(Host.Lines, l => l.StartsWith("[analytics]"));
	}
}
