/*
 * Ends the level once currentMoney reaches money, which defaults to 300 and can be set per
 * instance.
 */
using UnityEngine;
using System;

[Serializable]
public class WonLevel9 : MonoBehaviour {
	
	public FightGUIScript fightFace;
	public int money = 300;
	
	public virtual void Update() {
		if(criterion()){
			fightFace.towerDestroyed(2);
			Destroy(gameObject);
		}
	}
	
	public virtual bool criterion() {
		return fightFace.currentMoney >= money;
	}
}
