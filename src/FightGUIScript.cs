/*
 * Runs the battle HUD, the briefing screen (which doubles as the pause menu) and the end-of-level
 * results screen for a Unity level, and turns mouse clicks or touches into messages sent to scene
 * objects. OnGUI chooses what to draw from three flags: levelStarted, brifing and showLevelCompl.
 * The briefing and results screens hold Time.timeScale at 0, and the fight HUD sets it back to 1,
 * so these flags also decide whether the game runs. The HUD offers bot, spell and turret buttons.
 * Each is gated by currentMoney, by a cooldown that Update counts down, and by an enable flag; a
 * press spends money through setMoney and instantiates a prefab. towerDestroyed, called by other
 * code or when the timer runs out, sets wonTeam, rates the result in stars and saves progress;
 * Update then slows time to zero and switches to the results screen.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class FightGUIScript : MonoBehaviour{
	public GUISkin guiSkin;
	public Texture2D buttomLeft, buttomRight;
	public Texture2D timeBg, moneyIcon, pause, restart, semicolon;
	public Texture2D brifingBG, setNameBack, mission, failedBG, compliteBG, excellentBG;
	public Texture2D failed, complite, excellent, skullIcon, noSkullIcon;
	public Texture2D botNA, botHover, blinfingFrame;
	
	/// <summary>
	/// Price labels, one per bot slot; Start fills only as many as there are avalableBots and stops
	/// at the first extra display.
	/// </summary>
	public BMPNumberDisplay[] levelPrice;
	/// <summary>
	/// Start uses exactly two entries: index 0 shows the spell price and index 1 shows the turret
	/// price.
	/// </summary>
	public BMPNumberDisplay[] comboPrice;
	public BMPNumberDisplay money;
	/// <summary>
	/// Index 0 shows the minutes and index 1 shows the seconds; both are used only when
	/// levelHasTime is set.
	/// </summary>
	public BMPNumberDisplay[] timeNum;
	
	/// <summary>
	/// Slot index i here also indexes levelPrice, botRestorTime, bots2Build, botGradeDamage and
	/// botGradeHealth.
	/// </summary>
	public Bot[] avalableBots;
	/// <summary>
	/// Seconds left before each slot can be pressed again; 0 means ready. A purchase sets it to
	/// time2Build, and Update clamps it back to exactly 0.
	/// </summary>
	private float[] botRestorTime;
	public Bot[] enemyBots;
	
	/// <summary>
	/// Either 1 or 2. It picks the spawn point for new bots, and towerDestroyed called with this
	/// value counts as a defeat.
	/// </summary>
	public int ourTeam = 1;
	public int currentMoney = 10;
	public int opponentCurrentMoney = 150;
	
	public bool levelHasTime = false;
	/// <summary>
	/// Remaining time, decreased in Update. curTimeVal caches its whole seconds so the timer digits
	/// are reformatted only when that value changes.
	/// </summary>
	public float timeinSec = 300f;
	int curTimeVal;
	
	public CameraMove cameraMove;
	/// <summary>
	/// Screen flags read by OnGUI; the level opens on the briefing screen.
	/// </summary>
	bool levelStarted = false;
	bool brifing = true;
	[HideInInspector]public bool showLevelCompl = false;
	
	/// <summary>
	/// Filled in by other code; their ratio decides the star rating in towerDestroyed.
	/// </summary>
	[HideInInspector]public int totalCoinsCount = 0;
	[HideInInspector]public int collectedCoinsCount = 0;
	[HideInInspector]public int wonTeam = 0;
	/// <summary>
	/// Ranges 0 to 3; the two thresholds below are percentages of coins collected.
	/// </summary>
	int stars = 0;
	public int threeStar = 90;
	public int twoStar = 70;
	
	public Transform spawn1, spawn2;
	
	public MassSpell spell;
	public int levelWidth;
	/// <summary>
	/// Cooldown for the spell button, handled the same way as botRestorTime.
	/// </summary>
	float spellRestorTime = 0;
	
	public Turret turret;
	public Transform turretRedPosition;
	/// <summary>
	/// Once set, the turret button stays disabled; nothing in this class clears it.
	/// </summary>
	[HideInInspector]public bool turretBuilded1 = false;
	[HideInInspector]public bool turretBuilded2 = false;
	
	/// <summary>
	/// Start replaces 8 with Screen.width/100, so a 1024-pixel-wide screen gives 10. A release that
	/// far or farther from the press point counts as a drag, not a tap.
	/// </summary>
	int dragTreshold = 8;
	Vector3 mousePos;
	bool buttonDown = false;
	
	/// <summary>
	/// Indexed by slot i and copied into each bot spawned from that slot.
	/// </summary>
	[HideInInspector]public int[] botGradeDamage = new int[8];
	[HideInInspector]public int[] botGradeHealth = new int[8];
	
	/// <summary>
	/// A false entry disables slot i; drawMonsterPanel indexes this array by slot, so it needs at
	/// least avalableBots.Length entries.
	/// </summary>
	public bool[] bots2Build;
	
	
	/// <summary>
	/// Indexed by Bot.id-1, so bot ids are expected to run from 1 to 8.
	/// </summary>
	[HideInInspector]public int[] botsDestroyed = new int[8];
	[HideInInspector]public int[] botsBuilded = new int[8]; 
	
	public string brifingStr;
	/// <summary>
	/// Each entry draws one briefing row with its message and/or icon, whichever is non-null.
	/// </summary>
	public Task[] taskStr;
	
	public bool enableSpell = true;
	public bool enableTuret = true;
	public bool enableGradeHealth = true;
	public bool enableGradeDamage = true;
	
	/// <summary>
	/// Rate at which Update lowers Time.timeScale after the match is decided.
	/// </summary>
	float timeScaleSpd = 1f;
	
	/// <summary>
	/// True when the briefing screen is shown as a pause menu; this swaps its buttons.
	/// </summary>
	bool isOnPause = false;
	
	/// <summary>
	/// Decides which side wins when the timer reaches zero; see Update.
	/// </summary>
	public bool timeAndTower = false;
	
	[HideInInspector]public int massSpellCasted = 0;
	[HideInInspector]public int[] collectedDelights = new int[2];
	
	public AudioClip loose, win, gradeSound, touretSound, clickSound;
	GameObject soundSources;
	AudioSource audioSource;
	
	/// <summary>
	/// When the level has no timer, fightGUI sends this object "drawGUI" on every OnGUI pass in
	/// place of the clock.
	/// </summary>
	[HideInInspector]public MonoBehaviour dispTask;
	
	public Texture2D smBorder;
	
	/// <summary>
	/// Makes the ready bot buttons blink with blinfingFrame; buying from slot 0 clears it.
	/// </summary>
	public bool highglight = false;
	
	/// <summary>
	/// drawBlinking flips every 0.5 s of game time in Update while highglight is set.
	/// </summary>
	bool drawBlinking = true;
	float blinkTime = 0.5f;
	
	/// <summary>
	/// Uses the shared "Sound" source. Assigning a clip and calling Play restarts that source, so
	/// any sound it was playing is cut off.
	/// </summary>
	public void playSndGradeHealth(){
		if(SettingsManager.isSound == 1){
			soundSources.audio.clip = gradeSound;
			soundSources.audio.loop = false;
			soundSources.audio.Play();
		}
	}
	public void playSndGradeDamage(){
		if(SettingsManager.isSound == 1){
			soundSources.audio.clip = gradeSound;
			soundSources.audio.loop = false;
			soundSources.audio.Play();
		}
	}
	
	/// <summary>
	/// Uses the separate "GUISound" source, so click sounds do not interrupt the effects played on
	/// the "Sound" source.
	/// </summary>
	public void playClick(){
		if(SettingsManager.isSound == 1){
			audioSource.clip = clickSound;
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	public void Start(){
		// The scale is screen height divided by 768, capped at 1. A 600-pixel-high screen gives
		// 0.78125, while 1080 gives 1, so the layout never grows past its unscaled size.
		float scale = Screen.height;
		scale /=  768f;
		if(scale>1)scale=1f;
		
		cameraMove.adjustCamera();
		
		// Both tagged objects must exist in the scene, and the "Sound" object needs an
		// AudioSource.
		soundSources = GameObject.FindGameObjectWithTag("Sound");
		audioSource = (AudioSource) GameObject.FindGameObjectWithTag("GUISound").GetComponent(typeof(AudioSource));
		
		dragTreshold = Screen.width / 100;
		
		// A new float array starts at zero, so every slot is ready when the level begins.
		botRestorTime = new float[avalableBots.Length];
		
		int pos = 0;
		int posX, posY;
		foreach (BMPNumberDisplay bmpnb in levelPrice){
			if (avalableBots.Length > pos){
				bmpnb.scale = scale;
				bmpnb.setNumber(avalableBots[pos].price, false);
				// Cells are 116 pixels apart and the label is centred in a 114-pixel cell. For
				// slot 1 with a 30-pixel label: (2+116+42)*1 = 160 at scale 1.
				posX = (int)((2+116*pos+(114-bmpnb.getWidth())/2)*scale);
				posY = (int)(Screen.height + (-165+(46-bmpnb.getHeight())/2) * scale);
				bmpnb.setPosition(posX, posY);
				pos++;
			}
			else {
				break;
			}
		}
		
		
		pos = 0;
		comboPrice[0].scale = scale;
		comboPrice[0].setNumber(spell.price, false);
		// The spell cell starts 240 scaled pixels from the right edge and the turret cell 124;
		// these line up with the icons drawn at 232 and 116 in drawSpellPanel and drawTurret.
		posX = (int)(Screen.width + (-240+116*pos+(114-comboPrice[0].getWidth())/2)*scale);
		posY = (int)(Screen.height + (-163+(46-comboPrice[0].getHeight())/2) * scale);
		comboPrice[0].setPosition(posX, posY);
		pos++;
		
		comboPrice[1].scale = scale;
		comboPrice[1].setNumber(turret.price, false);
		posX = (int)(Screen.width + (-240+116*pos+(114-comboPrice[1].getWidth())/2)*scale);
		posY = (int)(Screen.height + (-163+(46-comboPrice[1].getHeight())/2) * scale);
		comboPrice[1].setPosition(posX, posY);
		
		// The money label is unscaled and centred on the money icon drawn at (10,5).
		money.setNumber(currentMoney, false);
		posX = 10+(moneyIcon.width - money.getWidth())/2;
		posY = 5+(moneyIcon.height - money.getHeight())/2;
		money.setPosition(posX, posY);
		
			// Minutes go left of the colon and seconds to the right, each 5 pixels away; 300 s
			// shows as 5 and 0.
			curTimeVal = (int)timeinSec;
			if(levelHasTime){
				timeNum[0].setNumber(curTimeVal/60, false);
				posX = (Screen.width - semicolon.width)/2-5-timeNum[0].getWidth();
				posY = 5+(timeBg.height - timeNum[0].getHeight())/2;
				timeNum[0].setPosition(posX, posY);
				
				timeNum[1].setNumber(curTimeVal%60, false);
				posX = (Screen.width - semicolon.width)/2+5+semicolon.width;
				posY = 5+(timeBg.height - timeNum[1].getHeight())/2;
				timeNum[1].setPosition(posX, posY);
			}
	}
	
	/// <summary>
	/// Every purchase in this class goes through this method. The label is re-centred because its
	/// width changes with the digit count, for example from 100 to 95.
	/// </summary>
	public void setMoney(int newMoney){
		int posX, posY;
		
		currentMoney = newMoney;
		
		money.setNumber(currentMoney, false);
		posX = 10+(moneyIcon.width - money.getWidth())/2;
		posY = 5+(moneyIcon.height - money.getHeight())/2;
		money.setPosition(posX, posY);
	}
	
	/// <summary>
	/// The three flags are checked independently and in this order; the code that changes them
	/// normally leaves only one set.
	/// </summary>
	public void OnGUI(){
		if(levelStarted) fightGUI();
		if(brifing) brifingGUI();
		if(showLevelCompl) showLevelCompGUI();
	}
	
	/// <summary>
	/// The stars value picks the backdrop and title: 0 shows failed, 1 or 2 shows complete, and 3
	/// shows excellent. Back, restart and next set static fields on Loading and then load the scene
	/// named "Loading".
	/// </summary>
	public void showLevelCompGUI(){
		GUIStyle st = new GUIStyle();
		GUIStyleState ss = new GUIStyleState();
	
		// Keeps the game frozen while the results are shown.
		if(Time.timeScale > 0)Time.timeScale = 0;
		
		switch(stars){
			case 0: ss.background = failedBG; st.normal = ss; GUI.Label (new Rect ((Screen.width - failedBG.width)/2, (Screen.height - failedBG.height)/2, failedBG.width, failedBG.height), string.Empty, st); break;
			case 1: case 2: ss.background = compliteBG; st.normal = ss; GUI.Label (new Rect ((Screen.width - compliteBG.width)/2, (Screen.height - compliteBG.height)/2, compliteBG.width, compliteBG.height), string.Empty, st); break;
			case 3: ss.background = excellentBG; st.normal = ss; GUI.Label (new Rect ((Screen.width - excellentBG.width)/2, (Screen.height - excellentBG.height)/2, excellentBG.width, excellentBG.height), string.Empty, st); break;
		}
		
		ss.background = setNameBack; st.normal = ss;
		// On screens 600 pixels high or less, the header and title move up to make room.
		if(Screen.height<=600) GUI.Label (new Rect ((Screen.width - setNameBack.width)/2, -50, setNameBack.width, setNameBack.height), string.Empty, st);
		else GUI.Label (new Rect ((Screen.width - setNameBack.width)/2, 0, setNameBack.width, setNameBack.height), string.Empty, st);
	
		switch(stars){
			case 0: ss.background = failed; st.normal = ss; 
				if(Screen.height<=600) GUI.Label (new Rect ((Screen.width - failed.width)/2, -25, failed.width, failed.height), string.Empty, st);
				else GUI.Label (new Rect ((Screen.width - failed.width)/2, 25, failed.width, failed.height), string.Empty, st); 
				break;
			case 1: case 2: ss.background = complite; st.normal = ss;
				if(Screen.height<=600) GUI.Label (new Rect ((Screen.width - complite.width)/2, -25, complite.width, complite.height), string.Empty, st);
				else GUI.Label (new Rect ((Screen.width - complite.width)/2, 25, complite.width, complite.height), string.Empty, st);
				break;
			case 3: ss.background = excellent; st.normal = ss;
				if(Screen.height<=600) GUI.Label (new Rect ((Screen.width - excellent.width)/2, -25, excellent.width, excellent.height), string.Empty, st);
				else GUI.Label (new Rect ((Screen.width - excellent.width)/2, 25, excellent.width, excellent.height), string.Empty, st);
				break;
		}
	
		// Three skull slots 70 pixels apart; the first `stars` are filled, so 2 stars show filled,
		// filled, empty.
		for(int i=1; i<=3; i++)
			if(i<=stars){
				ss.background = skullIcon; st.normal = ss; GUI.Label (new Rect (Screen.width/2+180+(i-1)*70, Screen.height/2-204, skullIcon.width, skullIcon.height), string.Empty, st);
			} else {
				ss.background = noSkullIcon; st.normal = ss; GUI.Label (new Rect (Screen.width/2+180+(i-1)*70, Screen.height/2-204, noSkullIcon.width, noSkullIcon.height), string.Empty, st);
			}
	
		// Small screens pull the side buttons in from 280 to 200 pixels off centre.
		if(Screen.height<=600) {
			if(GUI.Button(new Rect(Screen.width/2-200-148, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("back"))){
				playClick();
				Loading.levelID = -1;
				Loading.levelName = "MainMenu";
				Application.LoadLevel("Loading");
				}
		
			if(GUI.Button(new Rect(Screen.width/2-74, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("restart"))){
				playClick();
				Loading.levelID = Application.loadedLevel;
				Application.LoadLevel("Loading");
				}
		
			// stars!=0 is tested first, so after a defeat the next-level button is not drawn at
			// all.
			if(stars!=0 && GUI.Button(new Rect(Screen.width/2+200, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("ok"))){
				playClick();
				Loading.levelID = Application.loadedLevel+1;
				Application.LoadLevel("Loading");
				}
		} else {
			if(GUI.Button(new Rect(Screen.width/2-280-148, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("back"))){
				playClick();
				Loading.levelID = -1;
				Loading.levelName = "MainMenu";
				Application.LoadLevel("Loading");
				}
		
			if(GUI.Button(new Rect(Screen.width/2-74, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("restart"))){
				playClick();
				Loading.levelID = Application.loadedLevel;
				Application.LoadLevel("Loading");
				}
		
			if(stars!=0 && GUI.Button(new Rect(Screen.width/2+280, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("ok"))){
				playClick();
				Loading.levelID = Application.loadedLevel+1;
				// The next level is taken as the next scene build index.
				Application.LoadLevel("Loading");
				}
		}
	}
	
	/// <summary>
	/// Before the level starts, back goes to the main menu and ok starts play. When paused, back
	/// resumes, the main button leaves, and ok is hidden.
	/// </summary>
	public void brifingGUI(){
		GUIStyle st = new GUIStyle();
		GUIStyleState ss = new GUIStyleState();
		
		// Freezes game time while the briefing or pause screen is up.
		if(Time.timeScale > 0)Time.timeScale = 0;
		
		ss.background = brifingBG; st.normal = ss;
		GUI.Label (new Rect ((Screen.width - brifingBG.width)/2, (Screen.height - brifingBG.height)/2, brifingBG.width, brifingBG.height), string.Empty, st);
	
		ss.background = setNameBack; st.normal = ss;
		if(Screen.height<=600) GUI.Label (new Rect ((Screen.width - setNameBack.width)/2, -40, setNameBack.width, setNameBack.height), string.Empty, st);
		else GUI.Label (new Rect ((Screen.width - setNameBack.width)/2, 0, setNameBack.width, setNameBack.height), string.Empty, st);
	
		ss.background = mission; st.normal = ss;
		if(Screen.height<=600) GUI.Label (new Rect ((Screen.width - mission.width)/2, -15, mission.width, mission.height), string.Empty, st);
		else GUI.Label (new Rect ((Screen.width - mission.width)/2, 25, mission.width, mission.height), string.Empty, st);
	
		if(!isOnPause){
			if(GUI.Button(new Rect(Screen.width/2-130-148, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("back"))){
				playClick();
				Loading.levelID = -1;
				Loading.levelName = "MainMenu";
				Application.LoadLevel("Loading");
				}
		} else {
			if(GUI.Button(new Rect(Screen.width/2-130-148, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("back"))){
				playClick();
				// Resuming only resets the flags; the next fightGUI pass sets Time.timeScale back
				// to 1.
				isOnPause = false;
				levelStarted = true;
				brifing = false;
				cameraMove.enabled = true;
				}
			if(GUI.Button(new Rect(Screen.width/2+130, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("main"))){
				playClick();
				Loading.levelID = -1;
				Loading.levelName = "MainMenu";
				Application.LoadLevel("Loading");
				}
		}
		
		// Briefing text and task rows are laid out in a fixed 365x330 box right of centre.
		GUILayout.BeginArea (new Rect (Screen.width/2-12, Screen.height/2-184, 365, 330));
		GUILayout.BeginVertical();
		
		GUILayout.Label(brifingStr, guiSkin.GetStyle("brifingFont"));
		GUILayout.Label("Task:", guiSkin.GetStyle("brifingFont"));
		
		foreach(Task t in taskStr){
			GUILayout.BeginHorizontal();
			if(t.msg != null)
				GUILayout.Label(t.msg, guiSkin.GetStyle("brifingFont"));
			if(t.icon != null)
				GUILayout.Label(t.icon, guiSkin.GetStyle("brifingIcon"));
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	
		// Starting the level re-enables the camera; time resumes through fightGUI.
		if(!isOnPause && GUI.Button(new Rect(Screen.width/2+130, Screen.height-160 , 148, 148), string.Empty, guiSkin.GetStyle("ok"))){
			playClick();
			levelStarted = true;
			brifing = false;
			cameraMove.enabled = true;
			}
	
	}
	
	
	/// <summary>
	/// team is the side whose tower fell. If it is ours the result is 0 stars; otherwise the coin
	/// percentage gives 1 to 3 stars.
	/// </summary>
	public void towerDestroyed(int team){
		wonTeam = team;
		Debug.Log("Coins total " + totalCoinsCount + " Coins collected " + collectedCoinsCount);
		if(team == ourTeam){
			stars = 0;
			if(SettingsManager.isSound == 1){
				soundSources.audio.clip = loose;
				soundSources.audio.loop = false;
				soundSources.audio.Play();
			}
		} else {
			stars = 1;
			// The count is converted to float before multiplying so the percentage keeps its
			// fraction. With thresholds 90 and 70: 18 of 20 coins gives 90, which is 3 stars; 15
			// of 20 gives 75, which is 2; 10 of 20 gives 50, which is 1.
			float coinProc = collectedCoinsCount;
			coinProc = coinProc * 100 / totalCoinsCount;
			if(coinProc < threeStar){
				if(!(coinProc < twoStar)){
					stars = 2;
				}
			}else{
				stars = 3;
			}
			if(SettingsManager.isSound == 1){
				soundSources.audio.clip = win;
				soundSources.audio.loop = false;
				soundSources.audio.Play();
			}
		}
		
		// The scene name must look like "2_5"; both parts become 0-based, here group 1 and level
		// 4. int.Parse throws on a non-numeric part.
		string[] levelG = Regex.Split(Application.loadedLevelName, "_");
		int levelgId = int.Parse(levelG[0])-1;
		int levelId = int.Parse(levelG[1])-1;
		
		// A stored score is only ever raised, never lowered.
		if(Saver.getScore(levelgId, levelId) < stars)
			Saver.setScore(levelgId, levelId, stars);
		// After a win, the next level is given score 0. The tenth level of a group (index 9) moves
		// on to level 0 of the next group.
		if(stars>0)
			if(levelId+1 < 10)
				Saver.setScore(levelgId, levelId+1, 0);
			else
				Saver.setScore(levelgId+1, 0, 0);
	}
	
	public void fightGUI(){
		int posX, posY;
		
		// Same capped height scale as Start, recomputed on every pass.
		float scale = Screen.height;
		scale /=  768f;
		if(scale>1)scale=1f;
		
		// This is how play resumes after the briefing or pause screen. Once Update zeroes time at
		// the end of a match it also clears levelStarted, so this line does not undo that freeze.
		if(Time.timeScale == 0) Time.timeScale = 1;
		
		GUIStyle st = new GUIStyle();
		GUIStyleState ss = new GUIStyleState();
		
		ss.background = buttomLeft;
		st.normal = ss;
		GUI.Label (new Rect (0, Screen.height-buttomLeft.height*scale, buttomLeft.width*scale, buttomLeft.height*scale), string.Empty, st);
	
	
		ss.background = buttomRight;
		st.normal = ss;
		GUI.Label (new Rect (Screen.width-buttomRight.width*scale, Screen.height-buttomRight.height*scale, buttomRight.width*scale, buttomRight.height*scale), string.Empty, st);
	
		ss.background = moneyIcon;
		st.normal = ss;
		GUI.Label (new Rect (10, 5, moneyIcon.width, moneyIcon.height), string.Empty, st);
	
		ss.background = pause;
		st.normal = ss;
		// Pausing reuses the briefing screen with isOnPause set; that screen freezes time on its
		// next pass.
		if(GUI.Button(new Rect(Screen.width - 200,5,pause.width,pause.height), string.Empty, st)){
			playClick();
			isOnPause = true;
			levelStarted = false;
			brifing = true;
			showLevelCompl = false;
			cameraMove.enabled = false;
		}
	
		ss.background = restart;
		st.normal = ss;
		if(GUI.Button(new Rect(Screen.width - 110,5,restart.width,restart.height), string.Empty, st)){
			playClick();
			Loading.levelID = Application.loadedLevel;
			Application.LoadLevel("Loading");
		}
	
		foreach (BMPNumberDisplay bmpnb in levelPrice)
			bmpnb.drawNumber();
		
		foreach (BMPNumberDisplay bmpnb in comboPrice)
			bmpnb.drawNumber();
		
		money.drawNumber();
		
		drawMonsterPanel();
		drawSpellPanel();
		drawTurret();
		
		if(levelHasTime){
			
			ss.background = timeBg;
			st.normal = ss;
			GUI.Label (new Rect ((Screen.width - timeBg.width)/2, 5, timeBg.width, timeBg.height), string.Empty, st);
			
			ss.background = semicolon;
			st.normal = ss;
			GUI.Label (new Rect ((Screen.width - semicolon.width)/2, 5 + (timeBg.height - semicolon.height)/2, semicolon.width, semicolon.height), string.Empty, st);
			
			// Digits are reformatted and re-centred only when the whole-second value changes.
			if(curTimeVal!=(int)timeinSec){
				curTimeVal = (int)timeinSec;
				timeNum[0].setNumber(curTimeVal/60, false);
				posX = (Screen.width - semicolon.width)/2-5-timeNum[0].getWidth();
				posY = 5+(timeBg.height - timeNum[0].getHeight())/2;
				timeNum[0].setPosition(posX, posY);
				
				timeNum[1].setNumber(curTimeVal%60, false);
				posX = (Screen.width - semicolon.width)/2+5+semicolon.width;
				posY = 5+(timeBg.height - timeNum[1].getHeight())/2;
				timeNum[1].setPosition(posX, posY);
			}
			
			timeNum[0].drawNumber();
			timeNum[1].drawNumber();
		}
		else {
			if(dispTask != null)
				dispTask.SendMessage("drawGUI");
		}
	}
	
	/// <summary>
	/// A slot shows as disabled when it is unaffordable, cooling down, or switched off in
	/// bots2Build. A botNA overlay, clipped by a group, shows how much cooldown is left.
	/// </summary>
	public void drawMonsterPanel(){
		
		float scale = Screen.height;
		scale /=  768f;
		if(scale>1)scale=1f;
		
		GUIStyle st = new GUIStyle();
		GUIStyleState ss = new GUIStyleState();
		
		for(int i=0; i<avalableBots.Length; i++){
			int posX = (int) ((10 + 116 * i)*scale);
			int posY = (int) (Screen.height + -118*scale);
			if(currentMoney < avalableBots[i].price || botRestorTime[i]!=0 || !bots2Build[i]){				
				ss.background = avalableBots[i].icon;
				st.normal = ss;
				GUI.Label (new Rect (posX, posY, avalableBots[i].icon.width*scale, avalableBots[i].icon.height*scale), string.Empty, st);
				
				ss.background = botNA;
				st.normal = ss;
				
				float height = 0;
				// The overlay shrinks as the cooldown runs out. With botNA 100 high, time2Build 10
				// and 4 s left, height = 100-40 = 60, so the group starts 60 pixels lower and
				// shows only the bottom 40 pixels. With no cooldown the overlay is full.
				if(botRestorTime[i]!=0) height = botNA.height - botRestorTime[i]*botNA.height/avalableBots[i].time2Build;
				
				GUI.BeginGroup (new Rect (posX-5*scale, posY-4*scale+height*scale, botNA.width*scale, (botNA.height-height)*scale));
				// The label is drawn at -height inside the group, so only the lower part of the
				// texture falls inside the clip.
				GUI.Label (new Rect (0, -height*scale, botNA.width*scale, botNA.height*scale), string.Empty, st);
				GUI.EndGroup();
			}
			else {
				ss.background = avalableBots[i].icon;
				st.normal = ss;
				if(GUI.Button(new Rect(posX,posY,avalableBots[i].icon.width*scale, avalableBots[i].icon.height*scale), string.Empty, st)){
					playClick();
					// Spends the price, starts the slot cooldown, and spawns the prefab at the
					// spawn point of our team with the slot's upgrade levels.
					setMoney(currentMoney - avalableBots[i].price);
					botRestorTime[i] = avalableBots[i].time2Build;
					
					GameObject newBot = null;
					Bot botInfo = null;
					switch(ourTeam){
						case 1:
							newBot = (GameObject) Instantiate(avalableBots[i].gameObject, spawn1.position, Quaternion.identity);
							botInfo = (Bot) newBot.GetComponent(typeof(Bot));
							botInfo.curGradeDamage = botGradeDamage[i];
							botInfo.curGradeHealth = botGradeHealth[i];
							Debug.Log("H "+botInfo.curGradeHealth+"D "+botInfo.curGradeDamage);
							// The build counter is keyed by bot id, not by slot index.
							botsBuilded[avalableBots[i].id-1] = botsBuilded[avalableBots[i].id-1]+1;
						break;					
						case 2:
							newBot = (GameObject) Instantiate(avalableBots[i].gameObject, spawn2.position, Quaternion.identity);
							botInfo = (Bot) newBot.GetComponent(typeof(Bot));
							botInfo.curGradeDamage = botGradeDamage[i];
							botInfo.curGradeHealth = botGradeHealth[i];
							Debug.Log("H "+botInfo.curGradeHealth+"D "+botInfo.curGradeDamage);
							botsBuilded[avalableBots[i].id-1] = botsBuilded[avalableBots[i].id-1]+1;
						break;
					}
					
					// Buying from the first slot ends the highlight.
					if(i == 0) highglight = false;
				}
				// The frame is drawn only on ready slots, and only on alternate half-seconds.
				if(highglight){
					ss.background = blinfingFrame;
					st.normal = ss; 
					if(drawBlinking) GUI.Label (new Rect (posX - 7*scale, posY - 7*scale, blinfingFrame.width*scale, blinfingFrame.height*scale), string.Empty, st);
				}
			}
		}
	}
	
	public void drawSpellPanel(){
		float scale = Screen.height;
		scale /=  768f;
		if(scale>1)scale=1f;
		
		GUIStyle st = new GUIStyle();
		GUIStyleState ss = new GUIStyleState();
		int posX = (int) (Screen.width - 232*scale);
		int posY = (int) (Screen.height - 113*scale);
		// The same overlay scheme as the bot slots, with the cooldown measured against
		// spell.restorTime.
		if(currentMoney < spell.price || spellRestorTime!=0 || !enableSpell){
			ss.background = spell.icon;
			st.normal = ss;
			GUI.Label (new Rect (posX, posY, spell.icon.width*scale, spell.icon.height*scale), string.Empty, st);
			
			ss.background = botNA;
			st.normal = ss;
			
			float height = 0;
			if(spellRestorTime!=0) height = botNA.height - spellRestorTime*botNA.height/spell.restorTime;
			
			GUI.BeginGroup (new Rect (posX-5*scale, posY+(-4+height)*scale, botNA.width*scale, (botNA.height-height)*scale));
			GUI.Label (new Rect (0, -height*scale, botNA.width*scale, botNA.height*scale), string.Empty, st);
			GUI.EndGroup();
		}
		else {
			ss.background = spell.icon;
			st.normal = ss;
			if(GUI.Button(new Rect(posX, posY, spell.icon.width*scale, spell.icon.height*scale), string.Empty, st)){
				playClick();
				setMoney(currentMoney - spell.price);
				spellRestorTime = spell.restorTime;
				
				massSpellCasted++;
				
				// The spell prefab must carry a MassSpellManager; it is spawned at the origin and
				// then given the level width and our team.
				MassSpellManager spellManager = (MassSpellManager) ((GameObject) Instantiate(spell.gameObject, Vector3.zero, Quaternion.identity)).GetComponent(typeof(MassSpellManager));
				spellManager.Calculate(levelWidth, ourTeam);
			}
		}
	}
	
	/// <summary>
	/// The turret has no cooldown, so its overlay is full whenever the button is disabled. A
	/// purchase sets turretBuilded1, which keeps it disabled afterwards.
	/// </summary>
	public void drawTurret(){
		float scale = Screen.height;
		scale /=  768f;
		if(scale>1)scale=1f;
		
		GUIStyle st = new GUIStyle();
		GUIStyleState ss = new GUIStyleState();
		
		int posX = (int) (Screen.width - 116*scale);
		int posY = (int) (Screen.height - 113*scale);
		if(currentMoney < turret.price || turretBuilded1 || !enableTuret){
			ss.background = turret.icon;
			st.normal = ss;
			GUI.Label (new Rect (posX, posY, turret.icon.width*scale, turret.icon.height*scale), string.Empty, st);
			
			ss.background = botNA;
			st.normal = ss;
			
			float height = 0;
			
			GUI.BeginGroup (new Rect (posX-5*scale, posY+(-4+height)*scale, botNA.width*scale, (botNA.height-height)*scale));
			GUI.Label (new Rect (0, -height*scale, botNA.width*scale, botNA.height*scale), string.Empty, st);
			GUI.EndGroup();
		}
		else {
			ss.background = turret.icon;
			st.normal = ss;
			if(GUI.Button(new Rect(posX, posY, turret.icon.width*scale, turret.icon.height*scale), string.Empty, st)){
				playClick();
				setMoney(currentMoney - turret.price);
				Instantiate(turret.gameObject, turretRedPosition.position, Quaternion.identity);
				turretBuilded1 = true;
				
				if(SettingsManager.isSound == 1){
					soundSources.audio.clip = touretSound;
					soundSources.audio.loop = false;
					soundSources.audio.Play();
				}
			}
		}
	}
	
	public void Update(){
		
		if(wonTeam != 0 && !showLevelCompl){
				// Time.deltaTime is already scaled by timeScale, so dividing by it gives real
				// frame time. timeScale therefore falls by timeScaleSpd per real second, from 1 to
				// 0.1 in about 0.9 s at speed 1.
				Time.timeScale-=(timeScaleSpd*Time.deltaTime)/Time.timeScale;
				// Below 0.1, time stops, the camera is disabled, and the results screen replaces
				// the HUD.
				if(Time.timeScale <= 0.1f){
					Time.timeScale = 0;
					levelStarted = false;
					brifing = false;
					cameraMove.enabled = false;
					showLevelCompl = true;
				}
			}
		
		// Only the two desktop player platforms read the mouse here; touch is read only on the
		// iPhone player below.
		switch (Application.platform)
		{
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXPlayer:
			// A press immediately sends objectClicked to the first collider hit within 300 units;
			// receivers are optional.
			if (Input.GetMouseButtonDown(0)){
				buttonDown = true;
				mousePos = Input.mousePosition;
				
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Raycast(ray, out hit, 300)){
					Debug.Log("Clicked object " + hit.transform.gameObject.name);
					hit.transform.gameObject.SendMessage("objectClicked", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (Input.GetMouseButtonUp(0)){
				// A tap needs a press recorded here and a release closer than dragTreshold, so
				// camera drags do not trigger objectTapped.
				if(buttonDown) if((Input.mousePosition - mousePos).magnitude < dragTreshold){
					
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit = new RaycastHit();
					
					if (Physics.Raycast(ray, out hit, 300)){
						Debug.Log("Tapped object " + hit.transform.gameObject.name);
						hit.transform.gameObject.SendMessage("objectTapped", this, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				buttonDown = false;
			}
			
			break;
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			
			// Only the first touch is tracked, mirroring the mouse logic.
			if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
				buttonDown = true;
                mousePos = Input.touches[0].position;
				Ray ray = Camera.main.ScreenPointToRay(mousePos);
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Raycast(ray, out hit, 300)){
					Debug.Log("Clicked object " + hit.transform.gameObject.name);
					hit.transform.gameObject.SendMessage("objectClicked", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended){
				
				if(buttonDown) if((Input.touches[0].position - (Vector2)mousePos).magnitude < dragTreshold){
					Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
					RaycastHit hit = new RaycastHit();
				
					if (Physics.Raycast(ray, out hit, 300)){
						Debug.Log("Tapped object " + hit.transform.gameObject.name);
						hit.transform.gameObject.SendMessage("objectTapped", this, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				buttonDown = false;
			}
		}
		
		// Timers and cooldowns advance only during play, so the briefing and pause screens stop
		// them along with timeScale.
		if(levelStarted){
				
				// The wonTeam check stops this from firing again, because towerDestroyed sets
				// wonTeam.
				if(levelHasTime && wonTeam == 0){
					timeinSec-=Time.deltaTime;
					if(timeinSec < 0){
					    timeinSec=0;
						// Without timeAndTower, running out of time counts as losing our own
						// tower. With it set, the enemy tower counts as destroyed, which is a win
						// rated by coins.
						if(!timeAndTower)
							switch(ourTeam){
								case 1:	towerDestroyed(1); break;
								case 2:	towerDestroyed(2); break;
							}
						else
							switch(ourTeam){
								case 1:	towerDestroyed(2); break;
								case 2:	towerDestroyed(1); break;
							}
					}
				}
			
			for(int i=0; i<botRestorTime.Length; i++){
				if(botRestorTime[i]!=0){
					botRestorTime[i]-=Time.deltaTime;
					// Clamped to exactly 0 because the panels and this loop treat any nonzero
					// value as still cooling down.
					if(botRestorTime[i] < 0) botRestorTime[i]=0;
				}
			}
			
			if(spellRestorTime!=0){
				spellRestorTime-=Time.deltaTime;
				if(spellRestorTime < 0) spellRestorTime=0;
			}
			
			if(highglight){
				blinkTime-=Time.deltaTime;
				
				// Toggles the highlight frame every half-second of game time.
				if(blinkTime <= 0){
					drawBlinking=!drawBlinking;
					blinkTime = 0.5f;
				}
			}
		}
	}
}
