/*
 * Casts a mass spell on a timer: first after firstCast seconds, then every castEvery seconds. Each
 * cast instantiates the spell prefab at the origin and passes the level width and this caster's
 * team to its MassSpellManager. firstCast is consumed as the countdown.
 */
using System;
using UnityEngine;

[Serializable]
public class SpellCaster : MonoBehaviour
{
	public GameObject spell;
	public FightGUIScript fightGui;
	public int team = 0;
	public float firstCast;
	public float castEvery;
	bool casted = false;
	float nextCast;
	public void  Update (){
		if (!casted)
		{
			firstCast -= Time.deltaTime;
			if (firstCast < 0)
			{
				castSpell();
				casted = true;
				nextCast = castEvery;
			}
				
		}
		else
		{
			nextCast -= Time.deltaTime;
			if (nextCast < 0)
			{
				castSpell();
				nextCast = castEvery;
			}
		}
	}
	
	public void  castSpell (){
		// The spell prefab must carry a MassSpellManager component for Calculate to be reached.
		var mass = (MassSpellManager)((GameObject)Instantiate(spell, Vector3.zero, Quaternion.identity)).GetComponent(typeof (MassSpellManager));
		mass.Calculate(fightGui.levelWidth, team);
	}
	
	public void  Main (){
	}
}
