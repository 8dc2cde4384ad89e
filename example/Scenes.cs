// The build list: each scene made in code as its saved scene would hold it, with the inspector values
// wired. Art, fonts, sounds and materials are blank placeholders named after the field they fill.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Set by Register and read later, when each scene's builder runs, so every build sees the
	/// options of the last Register.
	/// </summary>
	private static Options O;

	/// <summary>Sets the device up, registers the build list and loads build scene 0.</summary>
	public static void Start(Options options)
	{
		// Register must come first: Reset clears the scene list, and Load looks the scene up by
		// name.
		Register(options);
		Host.Load("Startup");
	}

	public static void Register(Options options)
	{
		O = options;
		// Reset empties the engine and its scene list, so registering again replaces the build
		// list. Adding Startup first makes it scene 0.
		Host.Reset(O.Width, O.Height, O.Editor, O.Offline);
		Host.AddScene("Startup", Startup);
		Host.AddScene("ModeSelection", ModeSelectionScene);
		Host.AddScene("MainMenu", MainMenu);
		Host.AddScene("SecondaryMainMenu", SecondaryMainMenu);
		Host.AddScene("LoadingScreen", () => { MainCamera(); Go("LoadingScreen", typeof(LoadingScreen)); });
		// Thirty levels, each leading to the next in its world. Level 10 of worlds 1 and 2 leads
		// to the next world's transition scene, and world 3's leads to MainMenu. For example,
		// world_2_level_10 leads to WorldTransistion3.
		for (int w = 1; w <= 3; w++)
			for (int l = 1; l <= 10; l++)
			{
				// These copies are needed because a lambda capturing w or l directly would read
				// their final values when the scene is built later.
				int world = w, level = l;
				string target = l < 10 ? "world_" + w + "_level_" + (l + 1) : w < 3 ? "WorldTransistion" + (w + 1) : "MainMenu";
				Host.AddScene("world_" + w + "_level_" + l, () => Level(world, level, target));
			}
		for (int n = 1; n <= 7; n++)
		{
			// lite_level_01 to lite_level_07 chain in order, the last leading to MainMenu. Each is
			// built with world 1 and level 0, so none gets the tutorial object.
			string target = n < 7 ? "lite_level_0" + (n + 1) : "MainMenu";
			Host.AddScene("lite_level_0" + n, () => Level(1, 0, target));
		}
		for (int n = 1; n <= 3; n++)
		{
			int world = n;
			// The Safe variant builds exactly the same scene, and world is a per-iteration copy
			// for the same reason as above.
			Host.AddScene("WorldTransistion" + n, () => Add<NewWorldScreen>(Go("NewWorldScreen")).mWorld = world);
			Host.AddScene("WorldTransistion" + n + "Safe", () => Add<NewWorldScreen>(Go("NewWorldScreen")).mWorld = world);
		}
		Host.AddScene("WebMenu", WebMenuScene);
		Host.AddScene("FinalWebScene", () => Go("FinalWebScene", typeof(FinalWebScene)));
		Host.AddScene("Test", () => Go("Test", typeof(Test)));
	}

	// ---- helpers ----

	private static GameObject Go(string name, params Type[] components)
	{
		GameObject g = new GameObject(name);
		// Components are added in the given order, and each one's empty public fields are filled
		// right after it is added.
		foreach (Type t in components)
			Fill(g.AddComponent(t));
		return g;
	}

	/// <summary>
	/// The cast holds because Fill returns the component it was given.
	/// </summary>
	private static T Add<T>(GameObject g) where T : Component { return (T)Fill(g.AddComponent<T>()); }

	private static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject g = Go(name, components);
		// After parenting, localPosition is zeroed so the child sits at its parent's position. A
		// chained At afterwards moves it in world space.
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		return g;
	}

	/// <summary>
	/// The tree is built as a normal object and then taken out of the running scene by Host.Prefab.
	/// </summary>
	private static GameObject Prefab(string name, params Type[] components) { return Host.Prefab(Go(name, components)); }

	/// <summary>
	/// Sets the world position; z defaults to 0 and the call returns g for chaining.
	/// </summary>
	private static GameObject At(this GameObject g, float x, float y, float z = 0f)
	{
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Sets the local scale; z defaults to 1 so flat objects keep unit depth.
	/// </summary>
	private static GameObject Scale(this GameObject g, float x, float y, float z = 1f)
	{
		g.transform.localScale = new Vector3(x, y, z);
		return g;
	}

	private static GameObject Tagged(this GameObject g, string tag)
	{
		g.tag = tag;
		return g;
	}

	/// <summary>Empty art, font, sound and material fields get a blank placeholder named after the field.</summary>
	private static Component Fill(Component c)
	{
		// Only public instance fields that are still null are touched. A field whose type Blank
		// does not handle stays null.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(c) == null && Blank(f.FieldType, f.Name) is Object placeholder)
				f.SetValue(c, placeholder);
		return c;
	}

	/// <summary>
	/// Types are matched exactly: a field declared as a subclass of one of these types gets
	/// nothing.
	/// </summary>
	private static Object Blank(Type type, string name)
	{
		// A 1x1 texture, named after the field it fills.
		if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
		if (type == typeof(Texture)) return new Texture { name = name };
		if (type == typeof(Font)) return new Font { name = name };
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(Material)) return new Material { name = name };
		return null;
	}

	private static T[] Blanks<T>(string name, int count) where T : Object
	{
		// Names are numbered from 0, so Blanks<AudioClip>("mMusic", 3) gives mMusic0, mMusic1 and
		// mMusic2.
		return Enumerable.Range(0, count).Select(i => (T)Blank(typeof(T), name + i)).ToArray();
	}

	private static AudioSource Sound(GameObject g, string clip, float length = 1f)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		// The clip length defaults to one second; menu music uses 30.
		source.clip = new AudioClip { name = clip, length = length };
		return source;
	}

	private static Material Atlas(string name, int size)
	{
		// A square texture of the given size. The sprite manager divides pixel coordinates by it,
		// so in a 1024 atlas a 64-pixel frame is 0.0625 wide in UV.
		return new Material { name = name, mainTexture = new Texture { name = name, width = size, height = size } };
	}

	private static GameObject MainCamera()
	{
		// Placed at z = -10 and tagged MainCamera, so lookups by that tag find it.
		return Go("MainCamera", typeof(Camera)).Tagged("MainCamera").At(0, 0, -10);
	}

	private static VersionSettings Versions()
	{
		VersionSettings v = Add<VersionSettings>(Go("VersionSettings"));
		v.mLite = O.Lite;
		v.mFree = O.Free;
		// The --cheat option sets mHasLion.
		v.mHasLion = O.Cheat;
		return v;
	}

	private static void GlobalDataObject()
	{
		GlobalData g = Add<GlobalData>(Go("GlobalData"));
		g.mShlubbSoundSourcePrefab = Prefab("ShlubbSound", typeof(AudioSource)).GetComponent<AudioSource>();
		g.mShlubbIdleSFX = Blanks<AudioClip>("mShlubbIdleSFX", 2);
		g.mShlubbHomingSFX = Blanks<AudioClip>("mShlubbHomingSFX", 2);
	}

	// ---- menus ----

	private static void Startup()
	{
		VersionSettings v = Versions();
		v.mBanner = Add<AdMobAndroidAdapter>(Go("Banner"));
		v.mFreeOnly = new[] { Go("FreeOnly") };
		Go("CacheStartupInterstitial", typeof(CacheStartupInterstitial));
		ChartBoostCaller caller = Add<ChartBoostCaller>(Go("ChartBoostCaller"));
		caller.GPid = "google-play-app-id";
		caller.GPsign = "google-play-app-signature";
		caller.iOSid = "ios-app-id";
		caller.iOSsign = "ios-app-signature";
		Add<FlurryHandler>(Go("FlurryHandler")).mAPIKey = "analytics-api-key";
		OpenFeintTest openFeint = Add<OpenFeintTest>(Go("OpenFeintTest"));
		openFeint.AppName = "Game";
		openFeint.Key = "social-key";
		openFeint.Secret = "social-secret";
		openFeint.ID = "social-id";
		Go("ResetAtBootup", typeof(ResetAtBootup));
		Go("GameCenterHandler", typeof(GameCenterHandler));
		Go("GameMenu", typeof(GameMenu));
	}

	private static void ModeSelectionScene()
	{
		MainCamera();
		Versions();
		ModeSelection m = Add<ModeSelection>(Go("ModeSelection"));
		m.mButton1 = Go("Button1");
		m.mButton2 = Go("Button2");
		m.mLogo = Go("Logo");
		m.mLoading = Go("Loading");
		// Starts inactive; being inactive while built means its scripts are not woken at load.
		m.mLoading.active = false;
		Add<ShowChartboostAd>(Go("ShowChartboostAd")).location = CBLocation.Default;
	}

	/// <summary>A main menu scene's common objects, and the menu's own object with its music.</summary>
	private static GameObject MenuScene(string name)
	{
		MainCamera();
		Versions();
		GlobalDataObject();
		GameObject g = Go(name);
		Sound(g, "MenuMusic", 30f);
		return g;
	}

	private static void MainMenu()
	{
		Menu menu = Add<Menu>(MenuScene("Menu"));
		menu.mLevelButtons = Blanks<Texture>("mLevelButtons", 20);
		menu.mWorlds = Blanks<Texture>("mWorlds", 6);
	}

	private static void SecondaryMainMenu()
	{
		MenuSecondary menu = Add<MenuSecondary>(MenuScene("MenuSecondary"));
		menu.mLite = O.Lite;
		// Every public GameObject field of MenuSecondary gets a new object named after the field
		// without its first character. The arrays set below replace nothing here, since they are
		// arrays of GameObject.
		foreach (FieldInfo f in typeof(MenuSecondary).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(menu, Go(f.Name.Substring(1)));
		menu.mLevelButtons = Enumerable.Range(0, 20).Select(i => Go("LevelButton" + i)).ToArray();
		menu.mWorlds = Enumerable.Range(0, 6).Select(i => Go("World" + i)).ToArray();
		menu.mCrystals = Enumerable.Range(0, 30).Select(i => Go("Crystal" + i)).ToArray();
	}

	private static void WebMenuScene()
	{
		MainCamera();
		WebMenu web = Add<WebMenu>(Go("WebMenu"));
		web.mBackgroundLayers = Blanks<Texture>("mBackgroundLayers", 3);
		web.mLevelTextures = Blanks<Texture>("mLevelTextures", 7);
		// Seven 100x100 rects in rows of four, 110 apart. For i = 5 the rect starts at x = 20 +
		// 1*110 = 130 and y = 300 + 1*110 = 410.
		web.mLevelRects = Enumerable.Range(0, 7).Select(i => new Rect(20 + i % 4 * 110, 300 + i / 4 * 110, 100, 100)).ToArray();
	}

	// ---- levels ----

	/// <summary>A level of world 1-3 (level 0: a lite level); target is the scene its portal leads to.</summary>
	private static void Level(int world, int level, string target)
	{
		Versions();
		GlobalDataObject();
		// The player is built before the camera because the follow script needs its transform.
		GameObject player = Player();

		GameObject camera = MainCamera();
		CappedFollow2D follow = Add<CappedFollow2D>(camera);
		follow.target = player.transform;
		// The camera follow is clamped to x -10..30 and y -6..12, which covers the level's objects
		// from the wall at -4 to the portal at 20.
		follow.minX = -10f;
		follow.maxX = 30f;
		follow.minY = -6f;
		follow.maxY = 12f;
		CameraRenderOrder order = Add<CameraRenderOrder>(camera);
		// The three cameras are children at the main camera's position. Their Camera components go
		// to the render-order script.
		order.mMidCam = Child(camera, "MidCam", typeof(Camera)).camera;
		order.mForegroundCam = Child(camera, "ForegroundCam", typeof(Camera)).camera;
		order.mGUICam = Child(camera, "GUICam", typeof(Camera)).camera;

		Go("ElementalBar", typeof(MeshRenderer)).Scale(2f, 0.2f);
		Go("ElementalBorder", typeof(MeshRenderer)).Scale(2.2f, 0.3f);
		// Each sprite-manager object is tagged so scripts can find it by tag; each atlas is 1024
		// pixels square.
		Add<LinkedSpriteManager>(Go("WispGFX", typeof(MeshRenderer)).Tagged("WispGFX")).material = Atlas("WispAtlas", 1024);
		Add<LinkedSpriteManager>(Go("ShlubbGFX", typeof(MeshRenderer)).Tagged("ShlubbGFX")).material = Atlas("ShlubbAtlas", 1024);

		InGameGUI gui = InGameGUIObjects();
		StarHandler stars = Add<StarHandler>(Go("StarHandler", typeof(AudioSource)));
		stars.mTakenSFX = Blanks<AudioClip>("mTakenSFX", 3);
		GameObject guiStar = Go("GUIStar", typeof(MeshRenderer)).Tagged("GUIStar");
		Add<InGameGUITexture>(guiStar);
		Child(guiStar, "GUIStarBurst", typeof(ParticleEmitter));
		// The prefab is made only after its burst child is added, so the child becomes part of the
		// prefab.
		stars.mGUIStarPrefab = Host.Prefab(guiStar);
		// Three stars at y = 2, spaced 6 apart from x = 3.
		stars.mStars = new[] { Star("Star1", 3f, 2f), Star("Star2", 9f, 2f), Star("Star3", 15f, 2f) };

		CheckPoint("CheckPoint1", 6f, 1f);
		CheckPoint("CheckPoint2", 12f, 1f);

		// The portal is at x = 20, at the far end of the camera's range. targetLevel is the scene
		// name from Register's chain.
		GameObject portal = Go("EndPortal", typeof(MeshRenderer), typeof(Collider)).At(20f, 0f).Scale(2f, 2f);
		Sound(portal, "PortalSound");
		EndPortal end = Add<EndPortal>(portal);
		end.rotationSpeed = 90f;
		end.targetLevel = target;
		end.mEndParticlePrefab = Prefab("PortalBurst", typeof(ParticleEmitter));

		GameObject destructables = Go("Destructables");
		DestructibleRock rock = Add<DestructibleRock>(Child(destructables, "Rock1", typeof(Collider), typeof(MeshRenderer)).At(10f, -1f));
		rock.DestroyForce = 3f;
		rock.mParticlePrefab = Prefab("RockDust", typeof(ParticleEmitter));
		SpiderWeb web = Add<SpiderWeb>(Child(destructables, "Web1", typeof(Collider), typeof(MeshRenderer)).At(14f, 0f));
		// The web's burn-effect prefab carries a WebBurn script as well as its emitter.
		web.mParticlePrefab = Prefab("WebBurnEffect", typeof(ParticleEmitter), typeof(WebBurn));
		// The handler is added to the parent object after the rock and web children, and is given
		// the same instances.
		DestructableHandler handler = Add<DestructableHandler>(destructables);
		handler.mRocks = new[] { rock };
		handler.mWebs = new[] { web };

		string[] zones = { "FireZone", "IceZone", "EarthZone" };
		// FireZone, IceZone and EarthZone get Aspect 1, 2 and 3 and sit at x = 2, 5 and 8.
		for (int i = 0; i < zones.Length; i++)
		{
			GameObject z = Go(zones[i], typeof(MeshRenderer), typeof(Collider), typeof(AudioSource)).At(2f + 3f * i, -2f).Scale(2f, 2f);
			ModifierZone zone = Add<ModifierZone>(z);
			zone.Aspect = i + 1;
			zone.AspectTime = 5f;
			zone.mSFX = Blanks<AudioClip>("mSFX", 3);
			// ToArray runs the lambda inside this iteration, so zones[i] is read with the current
			// i.
			zone.mParticles = Enumerable.Range(1, 3).Select(k => Child(z, zones[i] + "Particles" + k, typeof(ParticleEmitter))).ToArray();
			zone.mSprite = Animation(z, zones[i] + "Sprite", 2, 6, true);
		}
		Add<GravityZone>(Go("GravityZone", typeof(MeshRenderer), typeof(Collider)).At(16f, 3f).Scale(2f, 2f)).gravity = new Vector3(0f, 2f, 0f);
		GameObject windZone = Go("WindZone", typeof(MeshRenderer), typeof(Collider)).At(18f, 3f).Scale(2f, 2f);
		Sound(windZone, "WindSound");
		Child(windZone, "WindParticles", typeof(ParticleEmitter));
		WindZoneA wind = Add<WindZoneA>(windZone);
		wind.windStrength = new Vector3(0.01f, 0f, 0f);
		wind.particleEnergy = 1f;

		SpriteAdder adder = Add<SpriteAdder>(Go("SpriteAdder"));
		GameObject staticSprites = Go("StaticSprites", typeof(MeshRenderer));
		Add<SpriteManager>(staticSprites).material = Atlas("StaticAtlas", 2048);
		// The sprite manager becomes a prefab after its atlas material is set, so the adder gets a
		// configured copy source.
		adder.mSpriteManagerPrefab = Host.Prefab(staticSprites);
		// Each sprite's position equals its frame coordinates: Boes1 sits at (3, 2) and reads
		// frame (3, 2), 128x64 pixels, at depth 0.
		Boes(adder.gameObject, "Boes1", 3, 2, 128, 64, 0);
		Boes(adder.gameObject, "Boes2", 10, 4, 64, 64, 1);

		Background("Backgrounds", false);
		// World 3 levels get a second, tinted background set on top of the normal one.
		if (world == 3)
			Background("BackgroundsWat", true);

		GameObject mood = Go("Mood").Tagged("MoodSound");
		BackgroundSound sound = Add<BackgroundSound>(mood);
		sound.mMusicSource = mood.AddComponent<AudioSource>();
		sound.mAmbSource = mood.AddComponent<AudioSource>();
		sound.mMusic = Blanks<AudioClip>("mMusic", 3);
		sound.mAmbience = Blanks<AudioClip>("mAmbience", 2);
		// Every music and ambience clip is set to 3 seconds.
		foreach (AudioClip clip in sound.mMusic.Concat(sound.mAmbience))
			clip.length = 3f;
		sound.mMusicRate = new Vector2(1f, 2f);

		GameObject fps = Go("FPS", typeof(GUIText));
		Add<FPSDisplayer>(fps).mText = fps.GetComponent<GUIText>();
		Go("Fog", typeof(MeshRenderer), typeof(FogOfWar));
		Go("PathCheckpoint", typeof(MeshRenderer), typeof(PathCheckpoint));
		Go("BoesInEditor", typeof(MeshRenderer), typeof(BoesInEditor));
		Go("Tiles", typeof(MeshRenderer), typeof(TextureTest)).Scale(2.3f, 1f);
		Go("Cube", typeof(CubeRotator));
		Go("FadeIn", typeof(FadeScreen));
		GameObject audioHandle = Go("AudioHandle");
		Sound(audioHandle, "AudioHandleSound");
		Add<AudioHandle>(audioHandle);
		Go("ButtonConfirmer", typeof(ButtonConfirmer));
		Go("PhoneRemote", typeof(PhoneRemote));
		// Both walls are tagged Wall, and the long one lies under the level at y = -3.
		Go("WallLong", typeof(Collider), typeof(MeshRenderer)).Tagged("Wall").At(8f, -3f).Scale(10f, 1f);
		Go("WallShort", typeof(Collider), typeof(MeshRenderer)).Tagged("Wall").At(-4f, 0f).Scale(1f, 3f);
		Add<BlockSplitter>(Go("Splitter")).mOldWallHolder = Prefab("WallHolder");
		Boeser boeser = Add<Boeser>(Go("Boeser").At(8f, -3f).Scale(40f, 40f));
		boeser.mHolder = Prefab("BoesHolder");
		boeser.mTop = new[] { Prefab("BoesTop") };
		boeser.mBot = new[] { Prefab("BoesBottom") };
		Go("Zifier", typeof(Zifier)).At(1f, 1f, 2f);
		// Only world 1 level 1 gets the tutorial. Lite levels pass level 0, so they never do.
		if (world == 1 && level == 1)
			Add<TutorialTextSwitch>(Go("Tutorial", typeof(Collider)).At(4f, 0f)).mPlayer = player.transform;
	}

	private static GameObject Player()
	{
		GameObject p = Go("Player", typeof(Rigidbody), typeof(Collider), typeof(AudioSource)).Tagged("Player");
		// The player's Rigidbody mass is set directly, since Blank fills no physics values.
		p.rigidbody.mass = 0.02f;
		BallHandler ball = Add<BallHandler>(p);
		ball.mPlane = Child(p, "Plane", typeof(MeshRenderer));
		ball.mMesh = Child(p, "Mesh", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		// This field takes the child's particle emitter component; the fire and snow fields below
		// take the child objects themselves.
		ball.mNormalPaticles = Child(p, "NormalParticles", typeof(ParticleEmitter)).particleEmitter;
		ball.mFireParticles = Child(p, "FireParticles", typeof(ParticleEmitter));
		ball.mSnowParticles = Child(p, "SnowParticles", typeof(ParticleEmitter));
		ball.mEarthBalls = Child(p, "EarthBalls");
		ball.mFireBalls = Child(p, "FireBalls");
		ball.mIceBalls = Child(p, "IceBalls");
		ball.mShlubbDeathPrefab = Prefab("ShlubbDeath", typeof(ParticleEmitter));
		ball.mShatterEffectPrefab = Prefab("ShatterEffect", typeof(ParticleEmitter));
		return p;
	}

	/// <summary>Button0-5: pause, restart, resume, next, level select, main menu (screen positions from the bottom left).</summary>
	private static InGameGUI InGameGUIObjects()
	{
		InGameGUI gui = Add<InGameGUI>(Go("InGameGUI"));
		// The rows hold screen fractions (x, y) from the bottom left for Button0 to Button5. For
		// example, pause sits at the top right (0.92, 0.95) and restart at the top left (0.08,
		// 0.95).
		float[,] positions = { { 0.92f, 0.95f }, { 0.08f, 0.95f }, { 0.5f, 0.7f }, { 0.5f, 0.5f }, { 0.5f, 0.3f }, { 0.5f, 0.1f } };
		gui.mButtons = Enumerable.Range(0, 6).Select(i =>
		{
			InGameGUIButton button = Add<InGameGUIButton>(Go("Button" + i, typeof(MeshRenderer)).Scale(1.5f, 1.5f));
			// The third component, 8, is the same for every button and for the level display
			// below.
			button.mScreenPos = new Vector3(positions[i, 0], positions[i, 1], 8f);
			return button;
		}).ToArray();
		GameObject display = Go("LevelDisplay", typeof(TextMesh));
		// Engine.Load sets loadedLevelName before calling the builder, so the display shows the
		// scene being built.
		display.GetComponent<TextMesh>().text = Application.loadedLevelName;
		Add<InGameGUIText>(display).mScreenPos = new Vector3(0.5f, 0.85f, 8f);
		gui.mLevelDisplay = display;
		GUILevelCleared cleared = Add<GUILevelCleared>(Go("Cleared", typeof(AudioSource)));
		cleared.mGUI = gui;
		cleared.mStarTakenSFX = Blanks<AudioClip>("mStarTakenSFX", 3);
		cleared.mFadePrefab = Prefab("FadeOut");
		// The fade prefab's FadeScreen is set to fade out, unlike the level's FadeIn object.
		Add<FadeScreen>(cleared.mFadePrefab).mFadeIn = false;
		gui.mCleared = cleared;
		return gui;
	}

	private static Star Star(string name, float x, float y)
	{
		GameObject g = Go(name, typeof(Collider)).At(x, y);
		Star star = Add<Star>(g);
		star.mFlash = Animation(g, name + "Flash", 0, 6, true);
		star.mCrystal = Animation(g, name + "Crystal", 1, 6, true);
		Child(g, "LOLNOOB", typeof(ParticleEmitter));
		Child(g, "CrystalWorldEffect");
		return star;
	}

	private static void CheckPoint(string name, float x, float y)
	{
		GameObject g = Go(name, typeof(Collider)).At(x, y);
		Sound(g, "CheckPointSound");
		CheckPoint checkPoint = Add<CheckPoint>(g);
		// Checkpoint animations use row 8 with mAutomaticAdd off, while stars use row 6 with it
		// on.
		checkPoint.mCrystal = Animation(g, name + "Crystal", 4, 8, false);
		checkPoint.mFlash = Animation(g, name + "Flash", 5, 8, false);
	}

	private static SpriteAnimation Animation(GameObject parent, string name, int frameX, int frameY, bool automaticAdd)
	{
		// Every animation uses 64x64-pixel frames and a length of 1. The frame coordinates select
		// the frame within the atlas grid.
		SpriteAnimation animation = Add<SpriteAnimation>(Child(parent, name));
		animation.mFrameX = frameX;
		animation.mFrameY = frameY;
		animation.mFrameWidth = 64;
		animation.mFrameHeight = 64;
		animation.mAnimationLength = 1;
		animation.mAutomaticAdd = automaticAdd;
		return animation;
	}

	private static void Boes(GameObject parent, string name, int frameX, int frameY, int width, int height, int depth)
	{
		StaticSprite sprite = Add<StaticSprite>(Child(parent, name).At(frameX, frameY));
		sprite.mFrameX = frameX;
		sprite.mFrameY = frameY;
		sprite.mFrameWidth = width;
		sprite.mFrameHeight = height;
		sprite.mDepth = depth;
	}

	private static void Background(string name, bool tinted)
	{
		GameObject g = Go(name);
		// BackgroundsWat is stored in a Backgrounds variable, so it derives from Backgrounds and
		// the fields below are shared by both kinds.
		Backgrounds backgrounds = tinted ? Add<BackgroundsWat>(g) : Add<Backgrounds>(g);
		GameObject manager = Go(name + "Sprites", typeof(MeshRenderer));
		Add<SpriteManager>(manager).material = Atlas(name + "Atlas", 1024);
		backgrounds.mLQ = Atlas(name + "LQ", 1024);
		backgrounds.mSpriteManagerPrefab = Host.Prefab(manager).GetComponent<SpriteManager>();
		backgrounds.mEmptyObject = Prefab(name + "Layer");
		// Four layers, ordered from far (30) to near (5), each 40x40 in size.
		backgrounds.mDistances = new[] { 30f, 20f, 10f, 5f };
		backgrounds.mSizes = Enumerable.Repeat(new Vector2(40f, 40f), 4).ToArray();
	}
}
