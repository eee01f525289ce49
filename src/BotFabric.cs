/*
 * Spawns bot prefabs at `spawn` every deltaT seconds, skipping a tick while a team-2 bot overlaps
 * the spawn x position. The prefab is chosen uniformly unless `probability` has exactly one entry
 * per prefab. In that case a 1 to 100 roll picks a prefab through cumulative percentages. Each new
 * Bot copies FightGUIScript's current damage and health grade for its 1-based id.
 */
using System;
using UnityEngine;

[Serializable]
public class BotFabric : MonoBehaviour
{
	public GameObject[] bot;
	public Transform spawn;
	public float deltaT;
	public int[]    probability;
	float timeToCreate;
	FightGUIScript fightGUI;
	
	public void  Start (){
		fightGUI = (FightGUIScript)GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript));
	}
	
	public void  Update (){
		timeToCreate += Time.deltaTime;
		if (timeToCreate > deltaT) {
			// The timer resets even when spawning is blocked, so a blocked tick waits a full
			// deltaT before the next try.
			timeToCreate = 0;
			GameObject newBot = null;
			Bot botInfo = null;
			if (!checkBotOver()) {
				if ((probability == null) || (probability.Length != bot.Length))
				{
				newBot = (GameObject)Instantiate (bot[UnityEngine.Random.Range(0,bot.Length)], spawn.position, Quaternion.identity);
				botInfo = (Bot)newBot.GetComponent(typeof(Bot));
				botInfo.curGradeDamage = fightGUI.botGradeDamage[botInfo.id - 1];
				botInfo.curGradeHealth = fightGUI.botGradeHealth[botInfo.id - 1];
				}
				else
				{
					var cur = 0;
					var index = 0;
					// With probability {50, 30, 20}, a roll of 65 falls in (50, 80] and spawns
					// bot[1]. If the entries sum to less than 100, rolls above the sum spawn
					// nothing.
					var num = UnityEngine.Random.Range(1, 101);
					Debug.Log ("Value : " + num);
					foreach (var chance in probability)
					{
						if ((num > cur) && (num <= (cur + chance)))
						{
							newBot = (GameObject)Instantiate (bot[index], spawn.position, Quaternion.identity);
							botInfo = (Bot)newBot.GetComponent(typeof(Bot));
							botInfo.curGradeDamage = fightGUI.botGradeDamage[botInfo.id - 1];
							botInfo.curGradeHealth = fightGUI.botGradeHealth[botInfo.id - 1];
							break;
						}
						cur += chance;
						index ++;
					}
				}
			}
		}
	}
	
	public bool checkBotOver ()
	{
		GameObject[] bots  = GameObject.FindGameObjectsWithTag("Bot");
		foreach (GameObject tbot in bots)
		{
			Bot  b = (Bot)tbot.GetComponent(typeof (Bot));
			if (b.team == 2)
			{
				var sprite = (PackedSprite)tbot.GetComponent(typeof (PackedSprite));
				// Overlap means the bot's left edge is at or left of the spawn and its right edge,
				// x plus sprite width, is at or beyond it.
				if ((tbot.transform.position.x <= spawn.position.x)&&(tbot.transform.position.x + sprite.width >= spawn.position.x))
				{
					Debug.Log ("Stop produsing!");
					return true;
				}
			}
		}
		return false;
	}
	
	public void  Main (){
	}
}
