// The host's part of each scene: its objects built in code, as the engine would load them. Art is
// blank textures with names; sounds are named clips with lengths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	// Scenes in build order; the fight levels are built in FightScenes.cs.
	public static void Register()
	{
		// Clearing first keeps a second Register from adding every scene twice.
		Host.scenes.Clear();
		// Scenes are indexed in the order they are added, so Splash is first and End last.
		Add("Splash", Splash);
		Add("MainMenu", MainMenu);
		Add("Loading", LoadingScene);
		Add("IntroComix", IntroComix);
		// Adds 1_1 to 1_10, each built lazily by Fight.
		for (int level = 1; level <= 10; level++)
			Add("1_" + level, Fight("1_" + level));
		Add("2_1", Fight("2_1"));
		Add("Final", Final);
		Add("End", End);
		// The display's modes.
		Screen.resolutions = new[] { Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1280, 800), Mode(1366, 768), Mode(1920, 1080) };
		// The current mode, 1920×1080, is the last in the list above.
		Screen.currentResolution = Mode(1920, 1080);
	}

	static void Add(string name, Action build) { Host.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
	/// <summary>
	/// Every mode reports a 60 Hz refresh rate.
	/// </summary>
	static Resolution Mode(int width, int height) { return new Resolution { width = width, height = height, refreshRate = 60 }; }

	public static Texture2D Tex(string name, int width, int height)
	{
		var t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	public static GUISkin Skin(params string[] styles)
	{
		var skin = new GUISkin();
		skin.name = "skin";
		// Each style name becomes both a GUIStyle's name and its 100×100 normal background
		// texture's name.
		skin.customStyles = styles.Select(s => new GUIStyle(s) { normal = new GUIStyleState { background = Tex(s, 100, 100) } }).ToArray();
		return skin;
	}

	/// <summary>
	/// Makes a new root object carrying just T and returns that component.
	/// </summary>
	public static T Make<T>(string name) where T : Component { return new GameObject(name, typeof(T)).GetComponent<T>(); }

	public static AudioSource Sound(string name, string tag, AudioClip clip, bool loop)
	{
		var source = Make<AudioSource>(name);
		source.tag = tag;
		source.clip = clip;
		source.loop = loop;
		return source;
	}

	public static Camera MainCamera()
	{
		var camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		// Half of 768. With the camera at (512, 384), a 4:3 view covers x 0–1024 and y 0–768,
		// matching the pixel units used by the fight scenes.
		camera.orthographicSize = 384;
		camera.transform.position = new Vector3(512, 384, -10);
		return camera;
	}

	static void Splash()
	{
		var splash = Make<SplashShower>("Splash");
		splash.time = 2;
		splash.loadingPic = Tex("loading", 300, 100);
		string folder = Path.Combine(AppContext.BaseDirectory, "Splash");
		Application.dataPath = AppContext.BaseDirectory;
		// On a Windows player the path is the absolute Splash folder under the base directory;
		// elsewhere it is just the relative "Splash".
		splash.path = Application.platform == RuntimePlatform.WindowsPlayer ? folder : "Splash";
		new GameObject("Services", typeof(OpenURLOnAppExit), typeof(ObvobexConsoleRuntime));
	}

	static void MainMenu()
	{
		var menu = Make<GUIScript>("Menu");
		menu.guiSkin = Skin("mainBack", "play", "exit", "options", "sound", "accept", "back", "levelComplite", "levelExel", "levelAvalable", "levelNA");
		menu.back = Tex("back", 1024, 768);
		menu.setBack = Tex("setBack", 900, 480);
		menu.setNameBack = Tex("setNameBack", 600, 120);
		menu.levelSet = new[] { Tex("levelSet1", 1024, 768), Tex("levelSet2", 1024, 768) };
		menu.setName = new[] { Tex("setName1", 400, 60), Tex("setName2", 400, 60) };
		menu.levelNumber = Enumerable.Range(1, 10).Select(i => Tex("level" + i, 60, 60)).ToArray();
		menu.setIndicator = Tex("setIndicator", 300, 40);
		menu.setRound = Tex("setRound", 30, 30);
		menu.setRoundActive = Tex("setRoundActive", 30, 30);
		menu.scoreBack = Tex("scoreBack", 120, 30);
		menu.scoreEmpty = Tex("scoreEmpty", 38, 30);
		menu.scoreFull = Tex("scoreFull", 38, 30);
		menu.tintTex = Tex("tint", 4, 4);
		menu.optionsBack = Tex("optionsBack", 800, 600);
		menu.resDisabled = Tex("resDisabled", 60, 60);
		menu.resEnabled = Tex("resEnabled", 60, 60);
		menu.resSelected = Tex("resSelected", 60, 60);
		menu.fullScreenUn = Tex("fullScreenUn", 60, 60);
		menu.fullScreenSel = Tex("fullScreenSel", 60, 60);
		menu.loadingPic = Tex("loading", 300, 100);
		menu.dragTreshold = 50;
		// The menu's six resolutions are its own list: 1280×1024 and 2560×1440 are not among the
		// display's modes.
		menu.screenReses = new[] { Res(800, 600), Res(1024, 768), Res(1280, 720), Res(1280, 1024), Res(1920, 1080), Res(2560, 1440) };
		menu.audioSource = Sound("GUISound", "GUISound", null, false);
		menu.clickSound = new AudioClip("click", 0.2f);
		// A 60-second looping music clip tagged "Sound", with SndMan added.
		Sound("Music", "Sound", new AudioClip("music", 60), true).gameObject.AddComponent<SndMan>();
		new GameObject("Services", typeof(OpenURLOnAppExit));
	}

	static screenRes Res(int width, int height)
	{
		var res = new screenRes();
		res.width = width;
		res.height = height;
		res.tex = Tex("res" + width + "x" + height, 160, 80);
		return res;
	}

	static void LoadingScene()
	{
		Make<Loading>("Loading").guiTex = Tex("loading", 300, 100);
	}

	static void IntroComix()
	{
		MainCamera();
		var comic = Make<ComicScript>("Comic");
		comic.frames = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			var frame = Make<PackedSprite>("Frame" + (i + 1));
			frame.SetSize(500, 350);
			// Frames sit at x −500, −200 and 100, each at half scale.
			frame.transform.position = new Vector3(-500 + i * 300, 0, 0);
			frame.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			comic.frames[i] = frame.transform;
		}
	}

	static void Final()
	{
		MainCamera();
		Make<ComicScr2>("Final").finalShowTime = 2;
	}

	static void End()
	{
		Make<LoadMainOnClick>("End");
	}
}
