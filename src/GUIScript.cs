using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class @GUIScript : MonoBehaviour
{
	public GUISkin guiSkin;
	public static bool isLevel = false;
	public static bool isMain = true;
	public static bool isOptions = false;
	public Texture2D back;
	public Texture2D setBack;
	public Texture2D setNameBack;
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
	public static int activeSet = 0;
	public static int nextSet = 0;
	private bool sound = true;
	private bool mouseDown = false;
	private float mouseX;
	private float velocity;
	private float time = 1.5f;
	private float accelSign;
	private float acelleration;
	private float maxVel;
	private float position;
	public int dragTreshold;
	private bool isLoading = false;
	public Texture2D loadingPic;
	public AudioSource audioSource;
	public AudioClip clickSound;
	public screenRes[] screenReses;
	public screenRes selectedRes;
	public virtual void Start()
	{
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
		var sounds = GameObject.FindGameObjectsWithTag("Sound");
		foreach (var o in sounds)
		{
			o.SendMessage("soundChanged");
		}
		Debug.Log("Screen width " + Screen.width);
		acelleration = 4 * Screen.width / (time * time);
		maxVel = acelleration * time / 2;
	}
	
	public virtual void OnGUI()
	{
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
	
	public virtual void drawOptions()
	{
		float currentAspect = Screen.height;
		currentAspect /= 768;
		if (currentAspect > 1)
		{
			currentAspect = 1;
		}
		GUIStyle temp = new GUIStyle();
		GUIStyleState tempState = new GUIStyleState();
		if (Screen.height < 768)
		{
			GUI.Label(new Rect((Screen.width - 1024 * currentAspect) / 2, 0, 1024 * currentAspect, Screen.height), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		else
		{
			GUI.Label(new Rect((Screen.width - 1024) / 2, (Screen.height - 768) / 2, 1024, 768), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		tempState.background = tintTex;
		temp.normal = tempState;
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, temp);
		tempState.background = optionsBack;
		temp.normal = tempState;
		GUI.Label(new Rect((Screen.width - optionsBack.width * currentAspect) / 2, (Screen.height - optionsBack.height * currentAspect) / 2, optionsBack.width * currentAspect, optionsBack.height * currentAspect), string.Empty, temp);
		var i = 0;
		int a, b;
		foreach (screenRes res in screenReses)
		{
			a = (int)(Screen.width / 2 + (-357 + i / 4 * 380) * currentAspect);
			b = (int)(Screen.height / 2 + (-134 + i % 4 * 115) * currentAspect);
			tempState.background = res.tex;
			temp.normal = tempState;
			GUI.Label(new Rect(a, b, res.tex.width * currentAspect, res.tex.height * currentAspect), string.Empty, temp);
			if (!res.supported)
			{
				tempState.background = resDisabled;
				temp.normal = tempState;
				GUI.Label(new Rect(a + 170 * currentAspect, b - 20 * currentAspect, resDisabled.width * currentAspect, resDisabled.height * currentAspect), string.Empty, temp);
			}
			else if (selectedRes != res)
			{
				tempState.background = resEnabled;
				temp.normal = tempState;
				if (GUI.Button(new Rect(a + 170 * currentAspect, b - 20 * currentAspect, resDisabled.width * currentAspect, resDisabled.height * currentAspect), string.Empty, temp))
				{
					playClick();
					selectedRes = res;
				}
			}
			else
			{
				tempState.background = resSelected;
				temp.normal = tempState;
				GUI.Label(new Rect(a + 170 * currentAspect, b - 20 * currentAspect, resDisabled.width * currentAspect, resDisabled.height * currentAspect), string.Empty, temp);
				if (res.fullscreen)
				{
					tempState.background = fullScreenSel;
					temp.normal = tempState;
					if (GUI.Button(new Rect(a + (170 + resDisabled.width + 10) * currentAspect, b - 20 * currentAspect, fullScreenUn.width * currentAspect, fullScreenUn.height * currentAspect), string.Empty, temp))
					{
						playClick();
						res.fullscreen = !res.fullscreen;
					}
				}
				else
				{
					tempState.background = fullScreenUn;
					temp.normal = tempState;
					if (GUI.Button(new Rect(a + (170 + resDisabled.width + 10) * currentAspect, b - 20 * currentAspect, fullScreenUn.width * currentAspect, fullScreenUn.height * currentAspect), string.Empty, temp))
					{
						playClick();
						res.fullscreen = !res.fullscreen;
					}
				}
			}
			i += 1;
		}
		a = (int)(Screen.width / 2 + 23 * currentAspect);
		b = (int)(Screen.height / 2 + 191 * currentAspect);
		if (GUI.Button(new Rect(a, b, 276 * currentAspect, 78 * currentAspect), string.Empty, guiSkin.GetStyle("accept")))
		{
			playClick();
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
				if (Screen.width != selectedRes.width || Screen.height != selectedRes.height || Screen.fullScreen != selectedRes.fullscreen)
				{
					Screen.SetResolution(selectedRes.width, selectedRes.height, selectedRes.fullscreen);
				}
				acelleration = 4 * selectedRes.width / (time * time);
				maxVel = acelleration * time / 2;
			}
			isMain = true;
			isLevel = false;
			isOptions = false;
		}
	}
	
	public virtual void playClick()
	{
		if (SettingsManager.isSound == 1)
		{
			audioSource.clip = clickSound;
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	public virtual void mainMenu()
	{
		float currentAspect = Screen.height;
		currentAspect /= 768;
		if (currentAspect > 1)
		{
			currentAspect = 1;
		}
		if (Screen.height < 768)
		{
			GUI.Label(new Rect((Screen.width - 1024 * currentAspect) / 2, 0, 1024 * currentAspect, Screen.height), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		else
		{
			GUI.Label(new Rect((Screen.width - 1024) / 2, (Screen.height - 768) / 2, 1024, 768), string.Empty, guiSkin.GetStyle("mainBack"));
		}
		if (Screen.height < 768)
		{
			if (GUI.Button(new Rect((Screen.width - 369 * currentAspect) / 2, Screen.height / 2 + currentAspect * 86, 369 * currentAspect, 129 * currentAspect), string.Empty, guiSkin.GetStyle("play")))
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
		if (GUI.Button(new Rect(10 * currentAspect, Screen.height + -105 * currentAspect, 95 * currentAspect, 95 * currentAspect), string.Empty, guiSkin.GetStyle("exit")))
		{
			playClick();
			Application.Quit();
		}
		if (GUI.Button(new Rect((Screen.width - 201 * currentAspect) / 2, Screen.height / 2 + currentAspect * 251, 201 * currentAspect, 95 * currentAspect), string.Empty, guiSkin.GetStyle("options")))
		{
			playClick();
			isOptions = true;
			isMain = false;
			isLevel = false;
		}
		var s = false;
		if (Screen.height < 768)
		{
			s = GUI.Toggle(new Rect(Screen.width - 105 * currentAspect, Screen.height - 109 * currentAspect, 95 * currentAspect, 99 * currentAspect), sound, string.Empty, guiSkin.GetStyle("sound"));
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
	
	public virtual void drawLevels()
	{
		float currentAspect = Screen.height;
		currentAspect /= 768;
		if (currentAspect > 1)
		{
			currentAspect = 1;
		}
		GUIStyle temp = new GUIStyle();
		GUIStyleState tempState = new GUIStyleState();
		if (activeSet == nextSet)
		{
			tempState.background = levelSet[activeSet];
			temp.normal = tempState;
			GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * currentAspect) / 2, (Screen.height - levelSet[activeSet].height * currentAspect) / 2, levelSet[activeSet].width * currentAspect, levelSet[activeSet].height * currentAspect), string.Empty, temp);
			if (!isLoading)
			{
				tempState.background = setBack;
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - setBack.width * currentAspect) / 2, Screen.height / 2 - 244 * currentAspect, setBack.width * currentAspect, setBack.height * currentAspect), string.Empty, temp);
				tempState.background = setNameBack;
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - setNameBack.width * currentAspect) / 2, 0, setNameBack.width * currentAspect, setNameBack.height * currentAspect), string.Empty, temp);
				tempState.background = setName[activeSet];
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - setName[activeSet].width * currentAspect) / 2, 45 * currentAspect, setName[activeSet].width * currentAspect, setName[activeSet].height * currentAspect), string.Empty, temp);
				var s = GUI.Toggle(new Rect(Screen.width - 105 * currentAspect, Screen.height - 104 * currentAspect, 95 * currentAspect, 99 * currentAspect), sound, string.Empty, guiSkin.GetStyle("sound"));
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
				tempState.background = setIndicator;
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - setIndicator.width * currentAspect) / 2, Screen.height - (setIndicator.height + 10) * currentAspect, setIndicator.width * currentAspect, setIndicator.height * currentAspect), string.Empty, temp);
				for (var i = 0; i < 5; i += 1)
				{
					if (i != activeSet)
					{
						tempState.background = setRound;
						temp.normal = tempState;
						GUI.Label(new Rect((Screen.width - setIndicator.width * currentAspect) / 2 + (40 + i * 55) * currentAspect, Screen.height + (0 - setIndicator.height - 10 + (setIndicator.height - setRound.height) / 2) * currentAspect, setRound.width * currentAspect, setRound.height * currentAspect), string.Empty, temp);
					}
					else
					{
						tempState.background = setRoundActive;
						temp.normal = tempState;
						GUI.Label(new Rect((Screen.width - setIndicator.width * currentAspect) / 2 + (40 + i * 55) * currentAspect, Screen.height + (0 - setIndicator.height - 10 + (setIndicator.height - setRoundActive.height) / 2) * currentAspect, setRoundActive.width * currentAspect, setRoundActive.height * currentAspect), string.Empty, temp);
					}
				}
				for (var i = 0; i < 10; i += 1)
				{
					var s2 = Saver.isAvalableLevel(activeSet, i);
					if (s2 == LevelState.Complite)
					{
						var score = Saver.getScore(activeSet, i);
						if (score < 3)
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215) * currentAspect, 161 * currentAspect, 161 * currentAspect), string.Empty, guiSkin.GetStyle("levelComplite"));
						}
						else
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215) * currentAspect, 161 * currentAspect, 161 * currentAspect), string.Empty, guiSkin.GetStyle("levelExel"));
						}
						tempState.background = levelNumber[i];
						temp.normal = tempState;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + (161 - levelNumber[i].width) / 2) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + (161 - levelNumber[i].height) / 2) * currentAspect, levelNumber[i].width * currentAspect, levelNumber[i].height * currentAspect), string.Empty, temp);
						tempState.background = scoreBack;
						temp.normal = tempState;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25) * currentAspect, scoreBack.width * currentAspect, scoreBack.height * currentAspect), string.Empty, temp);
						for (var ii = 0; ii < 3; ii += 1)
						{
							if (ii < score)
							{
								tempState.background = scoreFull;
								temp.normal = tempState;
								GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreFull.width - 3)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreFull.height) / 2) * currentAspect, scoreFull.width * currentAspect, scoreFull.height * currentAspect), string.Empty, temp);
							}
							else
							{
								tempState.background = scoreEmpty;
								temp.normal = tempState;
								GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreEmpty.width - 3)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreEmpty.height) / 2) * currentAspect, scoreEmpty.width * currentAspect, scoreEmpty.height * currentAspect), string.Empty, temp);
							}
						}
					}
					else if (s2 == LevelState.Avalable)
					{
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215) * currentAspect, 161 * currentAspect, 161 * currentAspect), string.Empty, guiSkin.GetStyle("levelAvalable"));
						tempState.background = levelNumber[i];
						temp.normal = tempState;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + (161 - levelNumber[i].width) / 2) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + (161 - levelNumber[i].height) / 2) * currentAspect, levelNumber[i].width * currentAspect, levelNumber[i].height * currentAspect), string.Empty, temp);
						tempState.background = scoreBack;
						temp.normal = tempState;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25) * currentAspect, scoreBack.width * currentAspect, scoreBack.height * currentAspect), string.Empty, temp);
						tempState.background = scoreEmpty;
						temp.normal = tempState;
						for (var ii = 0; ii < 3; ii += 1)
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreEmpty.width - 3)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreEmpty.height) / 2) * currentAspect, scoreEmpty.width * currentAspect, scoreEmpty.height * currentAspect), string.Empty, temp);
						}
					}
					else if (s2 == LevelState.NA)
					{
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215) * currentAspect, 161 * currentAspect, 161 * currentAspect), string.Empty, guiSkin.GetStyle("levelNA"));
						tempState.background = levelNumber[i];
						temp.normal = tempState;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + (161 - levelNumber[i].width) / 2) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + (161 - levelNumber[i].height) / 2) * currentAspect, levelNumber[i].width * currentAspect, levelNumber[i].height * currentAspect), string.Empty, temp);
						tempState.background = scoreBack;
						temp.normal = tempState;
						GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25) * currentAspect, scoreBack.width * currentAspect, scoreBack.height * currentAspect), string.Empty, temp);
						tempState.background = scoreEmpty;
						temp.normal = tempState;
						for (var ii = 0; ii < 3; ii += 1)
						{
							GUI.Label(new Rect(Screen.width / 2 + (-422 + 171 * (i % 5) + 1 + (161 - scoreBack.width) / 2 + 4 + ii * (scoreEmpty.width - 3)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215 + 161 - 25 + (scoreBack.height - scoreEmpty.height) / 2) * currentAspect, scoreEmpty.width * currentAspect, scoreEmpty.height * currentAspect), string.Empty, temp);
						}
					}
				}
				if (GUI.Button(new Rect(15 * currentAspect, Screen.height + -101 * currentAspect, 91 * currentAspect, 91 * currentAspect), string.Empty, guiSkin.GetStyle("back")))
				{
					isMain = true;
					isLevel = false;
					playClick();
				}
				if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor)
				{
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
							if (Mathf.Abs(mouseX - Input.mousePosition.x) < dragTreshold)
							{
								Debug.Log("Mouse Up");
								playClick();
								for (var i = 0; i < 10; i += 1)
								{
									var asd = Saver.isAvalableLevel(activeSet, i);
									if (asd != LevelState.NA)
									{
										Debug.Log("Level avail +" + Input.mousePosition);
										var pos = new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215) * currentAspect, 161 * currentAspect, 161 * currentAspect);
										if (pos.Contains(new Vector2(Input.mousePosition.x, ((Screen.height) - Input.mousePosition.y))))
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
										var asd = Saver.isAvalableLevel(activeSet, i);
										if (asd != LevelState.NA)
										{
											Debug.Log("Level avail +" + Input.touches[0].position);
											var pos = new Rect(Screen.width / 2 + (-422 + 171 * (i % 5)) * currentAspect, Screen.height / 2 + (-189 + i / 5 * 215) * currentAspect, 161 * currentAspect, 161 * currentAspect);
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
				tempState.background = loadingPic;
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - loadingPic.width) / 2, (Screen.height - loadingPic.height) / 2, loadingPic.width, loadingPic.height), string.Empty, temp);
			}
		}
		else
		{
			Debug.Log("Changing position");
			float step = Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
			if (velocity >= maxVel)
			{
				accelSign = -1;
			}
			velocity += accelSign * acelleration * step;
			if (!(velocity >= 0))
			{
				velocity = 1;
			}
			Debug.Log("Vel " + velocity + " Vel inc " + accelSign * acelleration * Time.deltaTime);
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
			tempState.background = levelSet[nextSet];
			temp.normal = tempState;
			GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * currentAspect) / 2 + position, (Screen.height - levelSet[activeSet].height * currentAspect) / 2, levelSet[nextSet].width * currentAspect, levelSet[nextSet].height * currentAspect), string.Empty, temp);
			if (activeSet > nextSet)
			{
				tempState.background = levelSet[activeSet];
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * currentAspect) / 2 + position + Screen.width, (Screen.height - levelSet[activeSet].height * currentAspect) / 2, levelSet[activeSet].width * currentAspect, levelSet[activeSet].height * currentAspect), string.Empty, temp);
			}
			if (activeSet < nextSet)
			{
				tempState.background = levelSet[activeSet];
				temp.normal = tempState;
				GUI.Label(new Rect((Screen.width - levelSet[activeSet].width * currentAspect) / 2 + position - Screen.width, (Screen.height - levelSet[activeSet].height * currentAspect) / 2, levelSet[activeSet].width * currentAspect, levelSet[activeSet].height * currentAspect), string.Empty, temp);
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
}
