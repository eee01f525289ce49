/*
 * Drives the menu scenes through the test host. Each test loads scenes, steps frames and clicks
 * drawn controls, then checks screen settings, stored preferences, the loaded scene name and
 * captured output. Static flags are set before Host.Load so the loaded scene sees them:
 * GUIScript.isMain/isLevel, Loading.levelID/levelName and Saver scores. The counts passed to
 * Host.Frames are chosen to fall between timed transitions, so any change to splash, comic or
 * credits timing means retuning them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ObvobexConsole = Obvobex.Console;

public class MenuTests : EngineTest
{
	[Fact]
	public void SplashPicksResolutionShowsImagesThenMenu()
	{
		Host.Load("Splash");
		Host.Frame();
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.Equal(1280, SettingsManager.loadResolutionX());
		// Single() requires the splash to draw exactly one control per frame. Its width is read
		// before and after 100 frames to see the image change.
		float first = Host.Controls().Single().rect.width;
		Host.Frames(100);
		float second = Host.Controls().Single().rect.width;
		// Sorting makes the check independent of image order: the two images must be 8 and 16
		// wide, in either order.
		Assert.Equal(new[] { 8f, 16f }, new[] { first, second }.OrderBy(w => w));
		// After 205 frames in all, both splash images have passed and the main menu is loaded.
		Host.Frames(105);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// Shrinking the screen and reloading checks that the splash applies the saved 1280 width
		// again and reports that it set the resolution.
		Screen.width = 800;
		Host.Load("Splash");
		Host.Frame();
		Assert.Equal(1280, Screen.width);
		Assert.Contains("Setting resolution from here", output.ToString());
	}

	[Fact]
	public void SmallDisplayKeepsItsOwnMode()
	{
		// A display whose own mode is only 600 tall keeps that height: 600 is both saved and
		// applied instead of 720.
		Screen.currentResolution = new Resolution { width = 1024, height = 600 };
		Host.Load("Splash");
		Host.Frame();
		Assert.Equal(600, SettingsManager.loadResolutionY());
		Assert.Equal(600, Screen.height);
	}

	[Fact]
	public void MainMenuPlaySoundAndExit()
	{
		Host.Load("Splash");
		Host.Load("MainMenu");
		Host.Frame();
		var music = GameObject.FindWithTag("Sound").audio;
		Assert.True(music.isPlaying);
		// Toggling sound updates the static flag, stores the preference and stops the music at
		// once, with no frame stepped in between.
		Click(Drawn("sound"));
		Assert.Equal(0, SettingsManager.isSound);
		// With a default of 1, a missing key would fail this check, so 0 must really have been
		// stored.
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		Assert.False(music.isPlaying);
		Click(Drawn("play"));
		Host.Frame();
		Assert.NotNull(Drawn("levelSet1"));
		Click(Drawn("back"));
		Host.Frame();
		Assert.False(Host.quit);
		Assert.NotNull(Drawn("play"));
		// Exit sets the host's quit flag and opens one stats link. Assert.Single fails if the link
		// is opened twice.
		Click(Drawn("exit"));
		Assert.True(Host.quit);
		Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("OpenURL http://www.stats.example/"));
	}

	[Fact]
	public void OptionsOfferDisplayModesAndAcceptApplies()
	{
		Host.Load("MainMenu");
		Host.Frame();
		Click(Drawn("options"));
		Host.Frame();
		// Three selectable display-mode buttons and two disabled ones are expected.
		Assert.Equal(3, Host.Controls().Count(c => c.kind == "Button" && c.texture == "resEnabled"));
		Assert.Equal(2, Host.Controls().Count(c => c.texture == "resDisabled"));
		GUIControl res = Drawn("res1280x720");
		// The enabled button 20 pixels above the 1280x720 label is taken as that mode's selector.
		Click(Host.Controls().First(c => c.texture == "resEnabled" && c.rect.y == res.rect.y - 20));
		Host.Frame();
		// Selecting modes changes nothing by itself. Only accept applies the windowed 1280 mode
		// and saves full screen as 0.
		Click(Drawn("fullScreenSel"));
		Click(Drawn("accept"));
		Assert.Equal(1280, Screen.width);
		Assert.False(Screen.fullScreen);
		Assert.Equal(0, SettingsManager.loadFullScreen());

		// Changing the live screen and reloading Splash shows that the saved windowed 1280 mode
		// wins over the current one.
		Screen.width = 1024;
		Screen.fullScreen = true;
		Host.Load("Splash");
		Host.Frame();
		Assert.Equal(1280, Screen.width);
		Assert.False(Screen.fullScreen);
	}

	/// <summary>
	/// Returns the i-th control, in draw order, whose style starts with "level". The style names
	/// encode each level's state.
	/// </summary>
	static GUIControl Level(int i) { return Host.Controls().Where(c => c.style != null && c.style.StartsWith("level")).ElementAt(i); }

	[Fact]
	public void LevelSelectDrawsStatesSwipesAndLoads()
	{
		// A score of 3 on level 0 and 0 on level 1 give one excellent, one available and one
		// locked level, plus three full score icons.
		Saver.setScore(0, 0, 3);
		Saver.setScore(0, 1, 0);
		// These flags open the menu directly on level select instead of the main buttons.
		GUIScript.isMain = false;
		GUIScript.isLevel = true;
		Host.Load("MainMenu");
		Host.Frame();
		Assert.Equal(new[] { "levelExel", "levelAvalable", "levelNA" }, Enumerable.Range(0, 3).Select(i => Level(i).style));
		Assert.Equal(3, Host.Controls().Count(c => c.texture == "scoreFull"));

		// A 600-pixel leftward drag followed by 100 frames of animation moves to the second set.
		// The reverse drag returns to the first.
		Host.Drag(800, 400, 200, 400);
		Host.Frames(100);
		Assert.NotNull(Drawn("setName2"));
		Host.Drag(200, 400, 800, 400);
		Host.Frames(100);
		// Clicking the locked third level leaves the menu loaded. The available second level
		// stores "1_2" for the Loading scene.
		Click(Level(2));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Click(Level(1));
		Assert.Equal("1_2", Loading.levelName);
		Host.Load("MainMenu");
		Host.Frame();
		// After a reload, the first level goes to the intro comic rather than to the level.
		Click(Level(0));
		Host.Frame();
		Assert.Equal("IntroComix", Application.loadedLevelName);
	}

	[Fact]
	public void ShortDragIsATap()
	{
		GUIScript.isMain = false;
		GUIScript.isLevel = true;
		Host.Load("MainMenu");
		Host.Frame();
		Rect r = Level(0).rect;
		// A 45-pixel drag counts as a tap: the set stays at 0 and the tapped level starts loading.
		Host.Drag(r.x + 10, r.y + 10, r.x + 55, r.y + 10);
		Assert.Equal(0, GUIScript.nextSet);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingLoadsByNameOrIndexAndEndReturnsToMenu()
	{
		// A levelID of -1 makes Loading use levelName. Later, a valid index taken from the host's
		// scene list is used instead.
		Loading.levelID = -1;
		Loading.levelName = "End";
		Host.Load("Loading");
		Host.Frame();
		Assert.NotNull(Drawn("loading"));
		Assert.Equal("End", Application.loadedLevelName);
		// Any click on the End scene returns to the main menu.
		Host.Click(300, 300);
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Loading.levelID = Host.scenes.FindIndex(s => s.Key == "Final");
		Host.Load("Loading");
		Host.Frame();
		Assert.Equal("Final", Application.loadedLevelName);
	}

	/// <summary>
	/// Returns the transform of the first live object with that name, or null when there is none.
	/// </summary>
	static Transform Live(string name) { return Host.Objects().FirstOrDefault(g => g.name == name)?.transform; }

	[Fact]
	public void ComicsZoomFramesInTurnThenMoveOn()
	{
		Host.Load("IntroComix");
		Host.Frame();
		// Frame1 starts at full scale and Frame2 does not exist yet. After 130 frames, Frame1 has
		// halved and Frame2 has appeared.
		Transform frame = Live("Frame1");
		Assert.Equal(1, frame.localScale.x);
		Assert.Null(Live("Frame2"));
		Host.Frames(130);
		Assert.Equal(0.5f, frame.localScale.x);
		Assert.NotNull(Live("Frame2"));
		Host.Frames(360);
		Assert.Equal("1_1", Application.loadedLevelName);

		Host.Load("IntroComix");
		// A click skips the comic at once.
		Host.Click(10, 10);
		Assert.Equal("1_1", Application.loadedLevelName);
		// Final stays loaded for at least 95 frames and has moved on to End by 105.
		Host.Load("Final");
		Host.Frames(95);
		Assert.Equal("Final", Application.loadedLevelName);
		Host.Frames(10);
		Assert.Equal("End", Application.loadedLevelName);
	}

	static void ClickText(string text) { Click(Host.Controls().First(c => c.text == text)); }

	[Fact]
	public void ConsoleGathersLogsAndItsButtonsWork()
	{
		Host.Load("Splash");
		Host.Frame();
		// Unity log calls land in the "UNITY DEBUG" group, keyed by type and text: warnings are
		// yellow and plain logs white.
		Debug.Log("hello");
		Debug.LogWarning("careful");
		var group = ObvobexConsole.entries["UNITY DEBUG"];
		Assert.Equal(Color.yellow, group.GetMessageHolder()["Warning : careful"].color);
		Assert.Equal(Color.white, group.GetMessageHolder()["Log : hello"].color);
		Assert.DoesNotContain(Host.Controls(), c => c.kind == "Window");
		// No window is drawn until the backquote key opens the console. Clicking the group header
		// then opens that group.
		Host.Key(KeyCode.BackQuote);
		Click(Host.Controls().First(c => c.text?.StartsWith("UNITY DEBUG") == true));
		Assert.True(group.open);
		Host.Frame();
		// The history button shows the message count taken from the group.
		Assert.Contains(Host.Controls(), c => c.text == "Show History (messages : 1)");
		ClickText("Collapse");
		Assert.False(group.open);
		ClickText("Autoclear");
		Host.Frame();
		// Autoclear draws as a toggle that is on after the click.
		Assert.Contains(Host.Controls(), c => c.kind == "Toggle(on)" && c.text == "Autoclear");
		ClickText("Clear");
		// Clear removes every group, not just the open one.
		Assert.Empty(ObvobexConsole.entries);
		ClickText("Close");
		Host.Frame();
		Assert.DoesNotContain(Host.Controls(), c => c.kind == "Window");
	}

	[Fact]
	public void ConsoleKeepsOneMessagePerTextWithHistoryNewestFirst()
	{
		// Starting from no groups, the group created below is the only one.
		ObvobexConsole.ClearAll();
		ObvobexConsole.Log("group", "key", "one", Color.white);
		// Logging the same key twice replaces the text and colour but keeps a single message. Its
		// history lists values newest first.
		ObvobexConsole.Log("group", "key", "two", Color.red);
		Assert.True(ObvobexConsole.entries["group"].noMonobeh);
		var message = ObvobexConsole.entries["group"].GetMessageHolder().Single().Value;
		Assert.Equal("two", message.Value);
		Assert.Equal(new[] { "two", "one" }, message.history.Select(h => h.Value));
	}
}
