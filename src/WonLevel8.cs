/*
 * Ends the level when the combined kills in botsDestroyed slots 4 to 7, bot ids 5 to 8, reach
 * four.
 */
using UnityEngine;
using System;

[Serializable]
public class WonLevel8 : MonoBehaviour {
	
	public FightGUIScript fightFace;
	
	public virtual void Update() {
		if(criterion()){
			fightFace.towerDestroyed(2);
			Destroy(gameObject);
		}
	}
	
	public virtual bool criterion() {
		int total = fightFace.botsDestroyed[4] + fightFace.botsDestroyed[5] + fightFace.botsDestroyed[6] + fightFace.botsDestroyed[7];
		return total >= 4;
	}
}
