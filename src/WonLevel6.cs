/*
 * Ends the level once bot botId (1-based) has reached at least damage grade dmg and health grade
 * hl. Both conditions are required.
 */
using UnityEngine;
using System;

[Serializable]
public class WonLevel6 : MonoBehaviour {
	
	public FightGUIScript fightFace;
	public int dmg;
	public int hl;
	public int botId;
	
	public virtual void Update() {
		if(criterion()){
			fightFace.towerDestroyed(2);
			Destroy(gameObject);
		}
	}
	
	public virtual bool criterion() {
		return fightFace.botGradeDamage[botId - 1] >= dmg && fightFace.botGradeHealth[botId - 1] >= hl;
	}
}
