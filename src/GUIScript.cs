/*
 * Draws the game's menu screens with immediate-mode GUI: the main menu, the options screen listing
 * screen resolutions, and a level picker paged by set. Three static flags choose which screens
 * OnGUI draws each call, and buttons on each screen switch them. Start marks which listed
 * resolutions the display supports, loads the sound setting, and derives the slide acceleration.
 * The level picker reads level state and scores from Saver, starts a level through the Loading
 * scene, and animates swipes between sets by moving a position offset back to zero. Sound and
 * resolution changes are written back through SettingsManager.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GUIScript : MonoBehaviour
{
	public GUISkin guiSkin;
	/// <summary>
	/// Screen selectors read by OnGUI; each set of them is drawn in turn, so the buttons clear the
	/// other two flags whenever they switch screens.
	/// </summary>
	public static bool isLevel = false;
	public static bool isMain = true;
	public static bool isOptions = false;
	public Texture2D back;
	public Texture2D setBack;
	public Texture2D setNameBack;
	/// <summary>
	/// Indexed by set number, like setName; its length is the upper bound for a swipe to the next
	/// set.
	/// </summary>
	public Texture2D[] levelSet;
	public Texture2D[] setName;
	public Texture2D[] levelNumber;
	public Texture2D setIndicator;
	public Texture2D setRound;
	public Texture2D setRoundActive;
	public Texture2D scoreBack;
	public Texture2D scoreEmpty;
	public Texture2D scoreFull;
	public Texture2D tintTex;
	public Texture2D optionsBack;
	public Texture2D resDisabled;
	public Texture2D resEnabled;
	public Texture2D resSelected;
	public Texture2D fullScreenUn;
	public Texture2D fullScreenSel;
	/// <summary>
	/// Set shown in the picker; while it differs from nextSet, drawLevels plays the slide animation
	/// instead of the interactive picker.
	/// </summary>
	public static int activeSet = 0;
	public static int nextSet = 0;
	private bool sound = true;
	private bool mouseDown = false;
	private float mouseX;
	private float velocity;
	/// <summary>
	/// Length of one set-to-set slide in seconds, used to derive acelleration and maxVel.
	/// </summary>
	private float time = 1.5f;
	private float accelSign;
	private float acelleration;
	private float maxVel;
	/// <summary>
	/// Horizontal offset of the incoming set, starting at plus or minus the screen width and moving
	/// to zero, where the slide ends.
	/// </summary>
	private float position;
	/// <summary>
	/// Largest horizontal pointer travel, in pixels, still counted as a tap rather than a swipe.
	/// </summary>
	public int dragTreshold;
	/// <summary>
	/// Once a level load is started, the picker draws only loadingPic on later calls.
	/// </summary>
	private bool isLoading = false;
	public Texture2D loadingPic;
	public AudioSource audioSource;
	public AudioClip clickSound;
	/// <summary>
	/// Resolutions offered on the options screen; Start fills in their supported and fullscreen
	/// flags.
	/// </summary>
	public screenRes[] screenReses;
	public screenRes selectedRes;
	public virtual void Start()
	{
		// For each listed resolution, it becomes the initial selection if it matches the current
		// screen, and it is marked supported only if the display reports the same width and
		// height.
		foreach (screenRes res in screenReses)
		{
			if (res.width == Screen.width && res.height == Screen.height)
			{
				selectedRes = res;
			}
			foreach (var r in Screen.resolutions)
			{
				if (res.width == r.width && res.height == r.height)
				{
					Debug.Log("Supported");
					res.supported = true;
					break;
				}
			}
			// Every entry starts with the current fullscreen mode, so the options toggle begins
			// from the present state.
			res.fullscreen = Screen.fullScreen;
		}
		SettingsManager.loadSound();
		if (SettingsManager.isSound == 1)
		{
			sound = true;
		}
		else
		{
			sound = false;
		}
		// Objects tagged "Sound" are told to re-read the setting; the same notification follows
		// every toggle change below.
		var sounds = GameObject.FindGameObjectsWithTag("Sound");
		foreach (var o in sounds)
		{
			o.SendMessage("soundChanged");
		}
		Debug.Log("Screen width " + Screen.width);
		// Accelerating for half of time and braking for the other half covers exactly one screen
		// width: a*(t/2)^2/2 = W/2 per half. With W = 1024 and t = 1.5, acelleration = 4096 / 2.25
		// ≈ 1820.4 and maxVel ≈ 1365.3 pixels per second.
		acelleration = 4 * Screen.width / (time * time);
		maxVel = acelleration * time / 2;
	}
	
	public virtual void OnGUI()
	{
		// Time.deltaTime scales with the time scale, so a zero value would freeze the slide
		// animation; it is restored to 1 while the menu is drawn.
		if (Time.timeScale == 0)
		{
			Time.timeScale = 1;
		}
		if (isLevel)
		{
			drawLevels();
		}
		if (isMain)
		{
			mainMenu();
		}
		if (isOptions)
		{
			drawOptions();
		}
	}
	
	/// <summary>
	/// Draws the options screen over the background: a tint, a panel, and one row per listed
	/// resolution with a radio-style marker. It also draws a fullscreen toggle for the selected
	/// entry and an accept button that applies the choice and returns to the main menu.
	/// </summary>
	public virtual void drawOptions()
	{
		// Layout is designed for 768 pixels of height; smaller screens shrink everything by
		// height/768, larger ones keep scale 1 and stay centred.
		float scale = Screen.height;
		scale /= 768;
		if (scale > 1)
		{
			scale = 1;
		}
		GUIStyle style = new GUIStyle();
		GUIStyleState state = new GUIStyleState();
		// Below 768 pixels the 1024-wide background is scaled to fill the height; otherwise it is
		// drawn at native size in the centre.
		if (Screen.height < 768)
		{
			GUI.Label(new Rect((Screen.width - 1024 * scale) / 2, 0, 1024 * scale, Screen.height), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		else
		{
			GUI.Label(new Rect((Screen.width - 1024) / 2, (Screen.height - 768) / 2, 1024, 768), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		// One style and state pair is reused for every texture; the background must be set and
		// reassigned to style.normal before each draw.
		state.background = tintTex;
		style.normal = state;
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, style);
		state.background = optionsBack;
		style.normal = state;
		GUI.Label(new Rect((Screen.width - optionsBack.width * scale) / 2, (Screen.height - optionsBack.height * scale) / 2, optionsBack.width * scale, optionsBack.height * scale), string.Empty, style);
		var i = 0;
		int posX, posY;
		foreach (screenRes res in screenReses)
		{
			// Entries fill columns of four: column i/4, row i%4. For i = 5 this is column 1, row
			// 1, giving offsets (-357+380, -134+115) = (23, -19) times scale from the screen
			// centre.
			posX = (int)(Screen.width / 2 + (-357 + i / 4 * 380) * scale);
			posY = (int)(Screen.height / 2 + (-134 + i % 4 * 115) * scale);
			state.background = res.tex;
			style.normal = state;
			GUI.Label(new Rect(posX, posY, res.tex.width * scale, res.tex.height * scale), string.Empty, style);
			// Each marker has three states: unsupported entries show a static disabled mark,
			// unselected supported entries a button that selects them, and the selected entry a
			// selected mark plus its fullscreen toggle.
			if (!res.supported)
			{
				state.background = resDisabled;
				style.normal = state;
				GUI.Label(new Rect(posX + 170 * scale, posY - 20 * scale, resDisabled.width * scale, resDisabled.height * scale), string.Empty, style);
			}
			else if (selectedRes != res)
			{
				state.background = resEnabled;
				style.normal = state;
				if (GUI.Button(new Rect(posX + 170 * scale, posY - 20 * scale, resDisabled.width * scale, resDisabled.height * scale), string.Empty, style))
				{
					playClick();
					selectedRes = res;
				}
			}
			else
			{
				state.background = resSelected;
				style.normal = state;
				GUI.Label(new Rect(posX + 170 * scale, posY - 20 * scale, resDisabled.width * scale, resDisabled.height * scale), string.Empty, style);
				if (res.fullscreen)
				{
					state.background = fullScreenSel;
					style.normal = state;
					// The fullscreen button sits to the right of the marker, 10 unscaled pixels
					// past it; both branches flip the same flag and differ only in the texture
					// shown.
					if (GUI.Button(new Rect(posX + (170 + resDisabled.width + 10) * scale, posY - 20 * scale, fullScreenUn.width * scale, fullScreenUn.height * scale), string.Empty, style))
					{
						playClick();
						res.fullscreen = !res.fullscreen;
					}
				}
				else
				{
					state.background = fullScreenUn;
					style.normal = state;
					if (GUI.Button(new Rect(posX + (170 + resDisabled.width + 10) * scale, posY - 20 * scale, fullScreenUn.width * scale, fullScreenUn.height * scale), string.Empty, style))
					{
						playClick();
						res.fullscreen = !res.fullscreen;
					}
				}
			}
			i += 1;
		}
		posX = (int)(Screen.width / 2 + 23 * scale);
		posY = (int)(Screen.height / 2 + 191 * scale);
		if (GUI.Button(new Rect(posX, posY, 276 * scale, 78 * scale), string.Empty, guiSkin.GetStyle("accept")))
		{
			playClick();
			// With no selection, accept only returns to the main menu without saving anything.
			if (selectedRes != null)
			{
				SettingsManager.saveResolution(selectedRes.width, selectedRes.height);
				if (selectedRes.fullscreen)
				{
					SettingsManager.saveFullScreen(1);
				}
				else
				{
					SettingsManager.saveFullScreen(0);
				}
				// The resolution is changed only when size or fullscreen mode differ from the
				// current screen; the settings are saved either way.
				if (Screen.width != selectedRes.width || Screen.height != selectedRes.height || Screen.fullScreen != selectedRes.fullscreen)
				{
					Screen.SetResolution(selectedRes.width, selectedRes.height, selectedRes.fullscreen);
				}
				// The slide speed is recomputed from the chosen width so a swipe still crosses one
				// screen width in time seconds.
				acelleration = 4 * selectedRes.width / (time * time);
				maxVel = acelleration * time / 2;
			}
			isMain = true;
			isLevel = false;
			isOptions = false;
		}
	}
	
	/// <summary>
	/// Plays the click clip only when sound is enabled in SettingsManager; the clip is reassigned
	/// and looping turned off on every call.
	/// </summary>
	public virtual void playClick()
	{
		if (SettingsManager.isSound == 1)
		{
			audioSource.clip = clickSound;
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Draws the main menu: background, play, exit, options and a sound toggle, with play, options
	/// and sound positions depending on whether the screen is under 768 pixels tall.
	/// </summary>
	public virtual void mainMenu()
	{
		float scale = Screen.height;
		scale /= 768;
		if (scale > 1)
		{
			scale = 1;
		}
		if (Screen.height < 768)
		{
			GUI.Label(new Rect((Screen.width - 1024 * scale) / 2, 0, 1024 * scale, Screen.height), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		else
		{
			GUI.Label(new Rect((Screen.width - 1024) / 2, (Screen.height - 768) / 2, 1024, 768), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		if (Screen.height < 768)
		{
			if (GUI.Button(new Rect((Screen.width - 369 * scale) / 2, Screen.height / 2 + scale * 86, 369 * scale, 129 * scale), string.Empty, guiSkin.GetStyle("play")))
			{
				isMain = false;
				isLevel = true;
				playClick();
			}
		}
		else
		{
			if (GUI.Button(new Rect((Screen.width - 369) / 2, Screen.height / 2 + 86, 369, 129), string.Empty, guiSkin.GetStyle("play")))
			{
				isMain = false;
				isLevel = true;
				playClick();
			}
		}
		// The exit button is anchored to the bottom-left corner, 10 scaled pixels from each edge.
		if (GUI.Button(new Rect(10 * scale, Screen.height + -105 * scale, 95 * scale, 95 * scale), string.Empty, guiSkin.GetStyle("exit")))
		{
			playClick();
			Application.Quit();
		}
		if (GUI.Button(new Rect((Screen.width - 201 * scale) / 2, Screen.height / 2 + scale * 251, 201 * scale, 95 * scale), string.Empty, guiSkin.GetStyle("options")))
		{
			playClick();
			isOptions = true;
			isMain = false;
			isLevel = false;
		}
		var s = false;
		// GUI.Toggle returns the clicked value; comparing it with the cached sound field is how a
		// change is detected.
		if (Screen.height < 768)
		{
			s = GUI.Toggle(new Rect(Screen.width - 105 * scale, Screen.height - 109 * scale, 95 * scale, 99 * scale), sound, string.Empty, guiSkin.GetStyle("sound"));
		}
		else
		{
			s = GUI.Toggle(new Rect(Screen.width - 95 - 10, Screen.height - 10 - 99, 95, 99), sound, string.Empty, guiSkin.GetStyle("sound"));
		}
		if (s != sound)
		{
			playClick();
			if (s)
			{
				SettingsManager.isSound = 1;
			}
			else
			{
				SettingsManager.isSound = 0;
			}
			sound = s;
			var sounds = GameObject.FindGameObjectsWithTag("Sound");
			foreach (var o in sounds)
			{
				o.SendMessage("soundChanged");
			}
			SettingsManager.saveSound();
		}
	}
	
	/// <summary>
	/// Draws the level picker. When no slide is running it shows the active set's levels, the set
	/// indicator and controls, then handles taps and swipes from mouse or touch. Otherwise it
	/// advances the slide animation toward nextSet.
	/// </summary>
	public virtual void drawLevels()
	{
		float scale = Screen.height;
		scale /= 768;
		if (scale > 1)
		{
			scale = 1;
		}
		GUIStyle style = new GUIStyle();
		GUIStyleState state = new GUIStyleState();
		if (activeSet == nextSet)
		{
			state.background = levelSet[activeSet];
			style.normal = state;
			GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * scale) / 2, (Screen.height - levelSet[activeSet].height * scale) / 2, levelSet[activeSet].width * scale, levelSet[activeSet].height * scale), string.Empty, style);
			if (!isLoading)
			{
				state.background = setBack;
				style.normal = state;
				GUI.Label(new Rect((Screen.width - setBack.width * scale) / 2, Screen.height / 2 - 244 * scale, setBack.width * scale, setBack.height * scale), string.Empty, style);
				state.background = setNameBack;
				style.normal = state;
				GUI.Label(new Rect((Screen.width - setNameBack.width * scale) / 2, 0, setNameBack.width * scale, setNameBack.height * scale), string.Empty, style);
				state.background = setName[activeSet];
				style.normal = state;
				GUI.Label(new Rect((Screen.width - setName[activeSet].width * scale) / 2, 45 * scale, setName[activeSet].width * scale, setName[activeSet].height * scale), string.Empty, style);
				// Unlike the main menu toggle, this one plays no click, but it saves and notifies
				// in the same way.
				var s = GUI.Toggle(new Rect(Screen.width - 105 * scale, Screen.height - 104 * scale, 95 * scale, 99 * scale), sound, string.Empty, guiSkin.GetStyle("sound"));
				if (s != sound)
				{
					if (s)
					{
						SettingsManager.isSound = 1;
					}
					else
					{
						SettingsManager.isSound = 0;
					}
					sound = s;
					var sounds = GameObject.FindGameObjectsWithTag("Sound");
					foreach (var o in sounds)
					{
						o.SendMessage("soundChanged");
					}
					SettingsManager.saveSound();
				}
				state.background = setIndicator;
				style.normal = state;
				GUI.Label(new Rect((Screen.width - setIndicator.width * scale) / 2, Screen.height - (setIndicator.height + 10) * scale, setIndicator.width * scale, setIndicator.height * scale), string.Empty, style);
				// Draws five indicator dots 55 scaled pixels apart, highlighting the active set;
				// the count is fixed here rather than taken from levelSet.
				for (var i = 0; i < 5; i += 1)
				{
					if (i != activeSet)
					{
						state.background = setRound;
						style.normal = state;
						GUI.Label(new Rect((Screen.width - setIndicator.width * scale) / 2 + (40 + i * 55) * scale, Screen.height + (0 - setIndicator.height - 10 + (setIndicator.height - setRound.height) / 2) * scale, setRound.width * scale, setRound.height * scale), string.Empty, style);
					}
					else
					{
						state.background = setRoundActive;
						style.normal = state;
						GUI.Label(new Rect((Screen.width - setIndicator.width * scale) / 2 + (40 + i * 55) * scale, Screen.height + (0 - setIndicator.height - 10 + (setIndicator.height - setRoundActive.height) / 2) * scale, setRoundActive.width * scale, setRoundActive.height * scale), string.Empty, style);
					}
				}
				// Levels form two rows of five: column i%5, row i/5, 161-pixel tiles. For i = 7
				// the tile sits at (W/2 - 80*scale, H/2 + 26*scale).
				for (var i = 0; i < 10; i += 1)
				{
					var levelState = Saver.isAvalableLevel(activeSet, i);
					if (levelState == LevelState.Complite)
					{
						var score = Saver.getScore(activeSet, i);
						// A score below 3 uses the completed style; 3 or more uses the excellent
						// style.
						if (score < 3)
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * scale, Screen.height / 2 + (-189 + i / 5 * 215) * scale, 161 * scale, 161 * scale), string.Empty, guiSkin.GetStyle("levelComplite"));
						}
						else
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * scale, Screen.height / 2 + (-189 + i / 5 * 215) * scale, 161 * scale, 161 * scale), string.Empty, guiSkin.GetStyle("levelExel"));
						}
						state.background = levelNumber[i];
						style.normal = state;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + (161 - levelNumber[i].width) / 2) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + (161 - levelNumber[i].height) / 2) * scale, levelNumber[i].width * scale, levelNumber[i].height * scale), string.Empty, style);
						state.background = scoreBack;
						style.normal = state;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25) * scale, scoreBack.width * scale, scoreBack.height * scale), string.Empty, style);
						// Three star slots, the first score of them filled; each step is the star
						// width minus 3, so neighbours overlap by 3 pixels.
						for (var ii = 0; ii < 3; ii += 1)
						{
							if (ii < score)
							{
								state.background = scoreFull;
								style.normal = state;
								GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreFull.width - 3)) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreFull.height) / 2) * scale, scoreFull.width * scale, scoreFull.height * scale), string.Empty, style);
							}
							else
							{
								state.background = scoreEmpty;
								style.normal = state;
								GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreEmpty.width - 3)) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreEmpty.height) / 2) * scale, scoreEmpty.width * scale, scoreEmpty.height * scale), string.Empty, style);
							}
						}
					}
					else if (levelState == LevelState.Avalable)
					{
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * scale, Screen.height / 2 + (-189 + i / 5 * 215) * scale, 161 * scale, 161 * scale), string.Empty, guiSkin.GetStyle("levelAvalable"));
						state.background = levelNumber[i];
						style.normal = state;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + (161 - levelNumber[i].width) / 2) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + (161 - levelNumber[i].height) / 2) * scale, levelNumber[i].width * scale, levelNumber[i].height * scale), string.Empty, style);
						state.background = scoreBack;
						style.normal = state;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25) * scale, scoreBack.width * scale, scoreBack.height * scale), string.Empty, style);
						state.background = scoreEmpty;
						style.normal = state;
						for (var ii = 0; ii < 3; ii += 1)
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreEmpty.width - 3)) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreEmpty.height) / 2) * scale, scoreEmpty.width * scale, scoreEmpty.height * scale), string.Empty, style);
						}
					}
					else if (levelState == LevelState.NA)
					{
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * scale, Screen.height / 2 + (-189 + i / 5 * 215) * scale, 161 * scale, 161 * scale), string.Empty, guiSkin.GetStyle("levelNA"));
						state.background = levelNumber[i];
						style.normal = state;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + (161 - levelNumber[i].width) / 2) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + (161 - levelNumber[i].height) / 2) * scale, levelNumber[i].width * scale, levelNumber[i].height * scale), string.Empty, style);
						state.background = scoreBack;
						style.normal = state;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25) * scale, scoreBack.width * scale, scoreBack.height * scale), string.Empty, style);
						state.background = scoreEmpty;
						style.normal = state;
						for (var ii = 0; ii < 3; ii += 1)
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreEmpty.width - 3)) * scale, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreEmpty.height) / 2) * scale, scoreEmpty.width * scale, scoreEmpty.height * scale), string.Empty, style);
						}
					}
				}
				if (GUI.Button(new Rect(15 * scale, Screen.height + -101 * scale, 91 * scale, 91 * scale), string.Empty, guiSkin.GetStyle("back")))
				{
					isMain = true;
					isLevel = false;
					playClick();
				}
				// Mouse input is read on desktop players and the Windows editor; the touch branch
				// below does the same on iPhone using the first touch.
				if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor)
				{
					// mouseDown keeps the press origin from being overwritten until the matching
					// release.
					if (Input.GetMouseButtonDown(0) && !mouseDown)
					{
						mouseDown = true;
						mouseX = Input.mousePosition.x;
					}
					if (Input.GetMouseButtonUp(0))
					{
						if (mouseDown)
						{
							mouseDown = false;
							// Travel under dragTreshold is a tap: each level that is not locked is
							// hit-tested against its tile rectangle.
							if (Mathf.Abs(mouseX - Input.mousePosition.x) < dragTreshold)
							{
								Debug.Log("Mouse Up");
								playClick();
								for (var i = 0; i < 10; i += 1)
								{
									var levelState = Saver.isAvalableLevel(activeSet, i);
									if (levelState != LevelState.NA)
									{
										Debug.Log("Level avail +" + Input.mousePosition);
										var pos = new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * scale, Screen.height / 2 + (-189 + i / 5 * 215) * scale, 161 * scale, 161 * scale);
										// Input.mousePosition has its origin at the bottom of the
										// screen and GUI rects at the top, so y is flipped before
										// the test.
										if (pos.Contains(new Vector2(Input.mousePosition.x, ((Screen.height) - Input.mousePosition.y))))
										{
											Debug.Log("Loading level");
											// The first level of the first set opens a separate
											// scene; others are named set_level counting from 1,
											// so set 1, level 3 gives "2_4". Both go through the
											// Loading scene.
											if (activeSet == 0 && i == 0)
											{
												Loading.levelID = -1;
												Loading.levelName = "IntroComix";
												Application.LoadLevel("Loading");
											}
											else
											{
												Loading.levelID = -1;
												Loading.levelName = "" + (activeSet + 1) + "_" + (i + 1);
												Application.LoadLevel("Loading");
											}
											isLoading = true;
										}
									}
								}
							}
							else
							{
								// A leftward drag (start x greater than end x) moves to the next
								// set and starts it one screen width to the right; a rightward
								// drag moves back and starts it one width to the left. Nothing
								// happens at either end of levelSet.
								if (mouseX - Input.mousePosition.x > 0)
								{
									if (activeSet < levelSet.Length - 1)
									{
										nextSet = activeSet + 1;
										position = Screen.width;
										velocity = 0;
										accelSign = 1;
									}
								}
								else
								{
									if (activeSet > 0)
									{
										nextSet = activeSet - 1;
										position = 0 - Screen.width;
										velocity = 0;
										accelSign = 1;
									}
								}
							}
						}
						else
						{
							mouseDown = false;
						}
					}
				}
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					if (Input.touchCount > 0)
					{
						if (Input.touches[0].phase == TouchPhase.Began && !mouseDown)
						{
							mouseDown = true;
							mouseX = Input.touches[0].position.x;
						}
					}
					if (Input.touchCount > 0)
					{
						if (Input.touches[0].phase == TouchPhase.Ended)
						{
							if (mouseDown)
							{
								mouseDown = false;
								if (Mathf.Abs(mouseX - Input.touches[0].position.x) < dragTreshold)
								{
									Debug.Log("Mouse Up");
									playClick();
									for (var i = 0; i < 10; i += 1)
									{
										var levelState = Saver.isAvalableLevel(activeSet, i);
										if (levelState != LevelState.NA)
										{
											Debug.Log("Level avail +" + Input.touches[0].position);
											var pos = new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * scale, Screen.height / 2 + (-189 + i / 5 * 215) * scale, 161 * scale, 161 * scale);
											if (pos.Contains(new Vector2(Input.touches[0].position.x, ((Screen.height) - Input.touches[0].position.y))))
											{
												Debug.Log("Loading level");
												if (activeSet == 0 && i == 0)
												{
													Loading.levelID = -1;
													Loading.levelName = "IntroComix";
													Application.LoadLevel("Loading");
												}
												else
													{
														Loading.levelID = -1;
														Loading.levelName = "" + (activeSet + 1) + "_" + (i + 1);
														Application.LoadLevel("Loading");
													}
												isLoading = true;
											}
										}
									}
								}
								else
								{
									// Same swipe rule as the mouse branch, using the first touch's
									// position.
									if (mouseX - Input.touches[0].position.x > 0)
									{
										if (activeSet < levelSet.Length - 1)
										{
											nextSet = activeSet + 1;
											position = Screen.width;
											velocity = 0;
											accelSign = 1;
										}
									}
									else
									{
										if (activeSet > 0)
										{
											nextSet = activeSet - 1;
											position = 0 - Screen.width;
											velocity = 0;
											accelSign = 1;
										}
									}
								}
							}
							else
							{
								mouseDown = false;
							}
						}
					}
				}
			}
			else
			{
				state.background = loadingPic;
				style.normal = state;
				GUI.Label(new Rect((Screen.width - loadingPic.width) / 2, (Screen.height - loadingPic.height) / 2, loadingPic.width, loadingPic.height), string.Empty, style);
			}
		}
		else
		{
			Debug.Log("Changing position");
			// OnGUI runs several times per frame for layout and input events; time is advanced
			// only on Repaint so each frame moves the slide once.
			float step = Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
			// Acceleration flips to braking once the peak speed is reached and stays that way for
			// the rest of the slide.
			if (velocity >= maxVel)
			{
				accelSign = -1;
			}
			velocity += accelSign * acelleration * step;
			// Braking can drive velocity below zero before the offset reaches zero; it is held at
			// 1 pixel per second so the slide still finishes.
			if (!(velocity >= 0))
			{
				velocity = 1;
			}
			Debug.Log("Vel " + velocity + " Vel inc " + accelSign * acelleration * Time.deltaTime);
			// The offset moves toward zero from either side and is clamped there; reaching exactly
			// zero makes nextSet the active set and ends the slide on this call.
			if (nextSet > activeSet)
			{
				position -= step * velocity;
				if (!(position > 0))
				{
					position = 0;
				}
			}
			if (nextSet < activeSet)
			{
				position += step * velocity;
				if (!(position < 0))
				{
					position = 0;
				}
			}
			if (position == 0)
			{
				activeSet = nextSet;
			}
			Debug.Log(" " + levelSet[nextSet].width + " " + levelSet[nextSet].height + " " + Screen.width + " " + Screen.height);
			state.background = levelSet[nextSet];
			style.normal = state;
			// The incoming set is drawn at the offset, and the outgoing set one screen width
			// beside it, so the two move together across the screen.
			GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * scale) / 2 + position, (Screen.height - levelSet[activeSet].height * scale) / 2, levelSet[nextSet].width * scale, levelSet[nextSet].height * scale), string.Empty, style);
			if (activeSet > nextSet)
			{
				state.background = levelSet[activeSet];
				style.normal = state;
				GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * scale) / 2 + position + Screen.width, (Screen.height - levelSet[activeSet].height * scale) / 2, levelSet[activeSet].width * scale, levelSet[activeSet].height * scale), string.Empty, style);
			}
			if (activeSet < nextSet)
			{
				state.background = levelSet[activeSet];
				style.normal = state;
				GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * scale) / 2 + position - Screen.width, (Screen.height - levelSet[activeSet].height * scale) / 2, levelSet[activeSet].width * scale, levelSet[activeSet].height * scale), string.Empty, style);
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
}
