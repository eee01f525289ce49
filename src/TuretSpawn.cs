/*
 * Builds one turret for its team after timeSec seconds, using FightGUIScript's turretBuilded1 or
 * turretBuilded2 flag to know whether one stands. While that flag is true, the countdown is held
 * at its starting value. If the flag turns false again, a full delay passes before the next turret
 * appears.
 */
using System;
using UnityEngine;

[Serializable]
public class TuretSpawn : MonoBehaviour
{
	public GameObject turet;
	public Transform spawn;
	public float timeSec;
	private FightGUIScript fightGUI;
	private int team;
	float  time2Build;
	
	public void  Start (){
		fightGUI = (FightGUIScript)GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript));
		// The team comes from the turret prefab's own Turret component, which decides which flag
		// to read and set.
		team = ((Turret)turet.GetComponent(typeof (Turret))).team;
		time2Build = timeSec;
	}
	
	public void  Update (){
		var builded = false;
		switch (team)
		{
			case 1 :
				builded = fightGUI.turretBuilded1;
				break;
			case 2 :
				builded = fightGUI.turretBuilded2;
				break;
		}
		if (!builded)
		{
			timeSec -= Time.deltaTime;
			if (timeSec < 0)
			{
				Instantiate (turet, spawn.position, Quaternion.identity);
				switch (team)
				{
					case 1 :
						fightGUI.turretBuilded1 = true;
						break;
					case 2 :
						fightGUI.turretBuilded2 = true;
						break;
				}
			}
		}
		else
			timeSec = time2Build;
		
			
	}
	
	public void  Main (){
	}
}
