/*
 * Shared enums, plus Bot, a component that holds one bot kind's stats: price, base hp, damage
 * range, upgrade costs for each grade, speeds and attack range.
 */
using System;
using UnityEngine;

[Serializable]
public enum BulletType {Parabolic, Sky}

[Serializable]
public enum Speed {fast, slow, average}

[Serializable]
public enum LevelState {Complite, Avalable, NA, ALREADY_COMPLITED = Complite, CAN_BE_PLAYED = Avalable, NOT_AVALABLE = NA}

[Serializable]
public enum UpgradeType {Health, Damage}

[Serializable]
public class Bot : MonoBehaviour
{
	/// <summary>
	/// Multipliers for upgrade grades 0 to 3; DoUgrade sets health to hp times
	/// grade[curGradeHealth], so hp 100 at grade 2 gives 350.
	/// </summary>
	public static float[] grade = new float[]
	{
		1.0f,
		2.5f,
		3.5f,
		5.0f
	};
	
	
	public int  team;
	
	public int id;
	public int price;
	
	public int hp;
	public int[]  upHealth;
	
	[HideInInspector]
	public int curGradeDamage = 0;
	[HideInInspector]
	public int curGradeHealth = 0;
	
	public int damageLow;
	public int damageHigh;
	public int[]  upDamage;
	
	public Speed attackSpeed;
	public Speed walkSpeed;
	public int attackRange;
	public float time2Build;
	
	public Texture2D  icon;
	
	public Transform  bullet;
	
	public void  Main (){
	}
}
