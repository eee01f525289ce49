/*
 * Counts destroyed bots of one type through botsDestroyed. Once the count reaches number, it calls
 * towerDestroyed(2) and destroys its own GameObject. Start registers the component as
 * fightFace.dispTask so that an outside caller can run drawGUI, which shows the enemy icon and how
 * many kills remain.
 */
using UnityEngine;
using System;

[Serializable]
public class KillBotWonLevel : MonoBehaviour {
	
	public FightGUIScript fightFace;
	public int bot;
	public int number;
	
	/// <summary>
	/// Cached remaining count. The initial -1 forces the number to be set and positioned on the
	/// first draw.
	/// </summary>
	private int curNum = -1;
	
	public virtual void Start() {
		fightFace.dispTask = this;
	}
	
	public virtual void Update() {
		if(criterion()){
			fightFace.towerDestroyed(2);
			Destroy(gameObject);
		}
	}
	
	public virtual bool criterion() {
		// bot is 1-based here: bot 5 reads botsDestroyed[4].
		return fightFace.botsDestroyed[bot - 1] >= number;
	}
	
	public virtual void drawGUI() {
		GUIStyle defStyle = new GUIStyle();
		defStyle.normal = new GUIStyleState();
		defStyle.normal.background = fightFace.timeBg;
		
		GUI.Label(new Rect(((Screen.width - fightFace.timeBg.width) / 2),5,fightFace.timeBg.width,fightFace.timeBg.height),"",defStyle);
		defStyle.normal.background = fightFace.botHover;
		GUI.Label(new Rect(((Screen.width - fightFace.botHover.width) / 2 + 5),((fightFace.timeBg.height - fightFace.botHover.height) / 2 + 5),fightFace.botHover.width,fightFace.botHover.height),"",defStyle);
		// The icon comes from enemyBots[bot - 5], so bot must be at least 5. Bot 5 shows
		// enemyBots[0] while counting botsDestroyed[4].
		GUI.Label(new Rect(((Screen.width - fightFace.botHover.width) / 2 + fightFace.botHover.width + 10),((fightFace.timeBg.height - 40) / 2 + 5),fightFace.botHover.width,fightFace.botHover.height),fightFace.enemyBots[bot - 5].icon,fightFace.guiSkin.GetStyle("brifingIcon"));
		defStyle.normal.background = fightFace.smBorder;
		GUI.Label(new Rect(((Screen.width - fightFace.botHover.width) / 2 + fightFace.botHover.width + 10),((fightFace.timeBg.height - 40) / 2 + 5),fightFace.smBorder.width,fightFace.smBorder.height),"",defStyle);
		// The number is updated only when the remaining count changes. For example, number 4 with
		// 1 destroyed displays 3.
		if(curNum != (number - fightFace.botsDestroyed[bot - 1])){
			fightFace.timeNum[0].setNumber(number - fightFace.botsDestroyed[bot - 1],false);
			int posx = ((Screen.width - fightFace.botHover.width) / 2 - 5 - fightFace.timeNum[0].getWidth() + 5);
			int posy = ((fightFace.timeBg.height - fightFace.timeNum[0].getHeight()) / 2 + 5);
			fightFace.timeNum[0].setPosition(posx,posy);
			curNum = (number - fightFace.botsDestroyed[bot - 1]);
		}
		fightFace.timeNum[0].drawNumber();
	}
}
