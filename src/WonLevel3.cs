/*
 * Calls towerDestroyed(2) and removes itself once at least five coins are collected.
 */
using UnityEngine;
using System;

[Serializable]
public class WonLevel3 : MonoBehaviour {
	
	public FightGUIScript fightFace;
	
	public virtual void Update() {
		if(criterion()){
			fightFace.towerDestroyed(2);
			Destroy(gameObject);
		}
	}
	
	public virtual bool criterion() {
		return fightFace.collectedCoinsCount >= 5;
	}
}
