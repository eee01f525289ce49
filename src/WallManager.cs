/*
 * Tracks a wall's hit points, taken from tower.hp at Start. Hit subtracts damage, picks a damage
 * animation frame, plays a hit sound and spawns an explosion. At zero health it destroys the
 * object instead, and OnDestroy clears the turretBuilded flag for the wall's team on
 * FightGUIScript.
 */
using UnityEngine;
using System;

[Serializable]
public class WallManager : MonoBehaviour {
	
	public Transform explosion;
	
	public Bot tower;
	[HideInInspector]public int curHealth;
	
	public PackedSprite anim;
	private int numAnims;
	
	public AudioClip beingHit;
	
	private FightGUIScript fightGUI;
	
	private GameObject[] soundSources;
	
	public virtual void Start() {
		Debug.Log("Tower " + tower.hp);
		curHealth = tower.hp;
		numAnims = anim.States.Length;
		fightGUI = ((FightGUIScript)GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript)));
		soundSources = GameObject.FindGameObjectsWithTag("Sound");
	}
	
	public virtual void Hit(Vector3 value) {
		// value.z carries the damage and value.y the explosion height. The cast truncates, so 10 -
		// 2.5 gives 7.
		curHealth = (int)(curHealth - value.z);
		if(curHealth <= 0) {
			curHealth = 0;
			Destroy(gameObject);
		}else{
			playSound(beingHit);
			// Maps health to a frame index from 0 to numAnims-1. For example, hp 100 with 4 states
			// gives 25 per state: health 60 is 2.4, ceil 3, index 1; health 100 is index 0; health
			// 1 is index 3.
			float healthPerAnim = tower.hp;
			healthPerAnim /= numAnims;
			healthPerAnim = curHealth / healthPerAnim;
			int animIndex = ((int)(numAnims - Mathf.Ceil(healthPerAnim)));
			if(anim.CurAnimIndex != animIndex) anim.PlayAnim(animIndex);
			Vector3 pos = new Vector3();
			// Team 1 walls explode at their right edge and team 2 at their left x, one unit lower
			// in z. Any other team leaves pos at the zero vector.
			if(tower.team == 1) pos = (new Vector3(((transform.position.x + anim.width)),value.y,((transform.position.z)) - 1));
			else if(tower.team == 2) pos = (new Vector3(((transform.position.x)),value.y,((transform.position.z)) - 1));
			Instantiate(explosion, pos, Quaternion.identity);
		}
	}
	
	public virtual void playSound( AudioClip audioCl  ){
		if(SettingsManager.isSound == 1){
			int ua;
			// Uses the first "Sound"-tagged source that is not playing. If every source is busy,
			// the clip is skipped.
			for(ua = 0; ua < soundSources.Length; ua++){
				GameObject src = soundSources[ua];
				if(!src.audio.isPlaying){
					src.audio.clip = audioCl;
					src.audio.loop = false;
					src.audio.Play();
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs whenever the wall is destroyed, including the zero-health case in Hit.
	/// </summary>
	public virtual void OnDestroy() {
		if(tower.team == 1) fightGUI.turretBuilded1 = false;
		else if(tower.team == 2) fightGUI.turretBuilded2 = false;
	}
}
