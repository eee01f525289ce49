/*
 * Ends the level once collectedDelights for team reaches number.
 */
using UnityEngine;
using System;

[Serializable]
public class DelightsWinCheck : MonoBehaviour {
	
	public FightGUIScript fightFace;
	public int team;
	public int number;
	
	public virtual void Update() {
		if(criterion()){
			// Team 1 reports 2 and team 2 reports 1. Any other team value reports nothing, yet the
			// component is still destroyed.
			if(team == 1) fightFace.towerDestroyed(2);
			else if(team == 2) fightFace.towerDestroyed(1);
			Destroy(gameObject);
		}
	}
	
	public virtual bool criterion() {
		return fightFace.collectedDelights[team - 1] >= number;
	}
}
