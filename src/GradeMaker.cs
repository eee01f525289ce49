/*
 * Periodically raises the health or damage grade of one randomly chosen bot type, stored in
 * FightGUIScript's per-id arrays. The first raise comes after firstGrade seconds, then one every
 * gradeEvery seconds. The candidate types come from the BotFabric on the same GameObject, and
 * increments stop once a grade reaches 3. Each raise is then pushed to every live bot of that id,
 * which also shows an upgrade effect.
 */
using System;
using UnityEngine;

public enum GradeType
{
	health,
	damage
}

[Serializable]
public class GradeMaker : MonoBehaviour
{
	public GradeType type; // 0 - health 1 - damage
	public float firstGrade;
	public float gradeEvery;
	public Transform upgradeEffect;
	bool casted = false;
	float nextCast;
	FightGUIScript fightGUI;
	BotFabric botFabric;
	public void  Start (){
		fightGUI = (FightGUIScript)GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript));
		botFabric = (BotFabric)this.gameObject.GetComponent(typeof (BotFabric));
	}
	
	public void  Update (){
		if (!casted)
		{
			// firstGrade itself is used as the countdown, so its configured value is consumed.
			firstGrade -= Time.deltaTime;
			if (firstGrade < 0)
			{
				castSpell();
				casted = true;
				nextCast = gradeEvery;
			}
				
		}
		else
		{
			nextCast -= Time.deltaTime;
			if (nextCast < 0)
			{
				castSpell();
				nextCast = gradeEvery;
			}
		}
	}
	
	
	public void  castSpell (){
		int num = UnityEngine.Random.Range(0,botFabric.bot.Length);
		// The grade arrays are indexed by the prefab's Bot id minus one, so ids start at 1.
		var botId = ((Bot)botFabric.bot[num].GetComponent(typeof (Bot))).id;
		int curGrade;
		switch (type)
		{
			case GradeType.damage :
				curGrade = fightGUI.botGradeDamage[botId - 1];
				if  (curGrade < 3)
				{
					fightGUI.botGradeDamage[botId - 1] = fightGUI.botGradeDamage[botId - 1] + 1;
					fixAlreadyCreated (fightGUI, botId);
				}
				break;
			case GradeType.health :
				curGrade = fightGUI.botGradeHealth[botId - 1];
				if  (curGrade < 3)
				{
					fightGUI.botGradeHealth[botId - 1] = fightGUI.botGradeHealth[botId - 1] + 1;
					fixAlreadyCreated (fightGUI, botId);
				}
				break;
		}
	}
	
	public void  fixAlreadyCreated (FightGUIScript gui, int bot){
		GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
		foreach (GameObject tbot in bots)
		{
			Bot b = (Bot)tbot.GetComponent(typeof (Bot));
			if (b.id == bot)
			{
				// Both grades are recopied, so the bot matches FightGUIScript whichever grade
				// changed.
				b.curGradeDamage = gui.botGradeDamage[bot - 1];
				b.curGradeHealth = gui.botGradeHealth[bot - 1];
				BotManager manager = (BotManager)tbot.GetComponent(typeof (BotManager));
				if (type == GradeType.health)
					manager.curHealth = (int)(b.hp * Bot.grade[b.curGradeHealth]);
				Transform effect = null;
				var ps = (PackedSprite)tbot.GetComponent(typeof (PackedSprite));
				// The effect sits at the sprite's horizontal middle, one unit nearer on z, and is
				// parented so it follows the bot.
				effect = (Transform)Instantiate (upgradeEffect, tbot.transform.position + new Vector3(ps.width / 2,0,-1), Quaternion.identity);
				effect.parent = tbot.transform;
				switch (type)
				{
					case GradeType.health :
					((PackedSprite)effect.gameObject.GetComponent(typeof (PackedSprite))).PlayAnim("health");
					break;
					case GradeType.damage :
					((PackedSprite)effect.gameObject.GetComponent(typeof (PackedSprite))).PlayAnim("damage");
					break;
				}
				Debug.Log ("Health " + manager.curHealth);
			}
		}
	}
	
	public void  Main (){
	}
}
