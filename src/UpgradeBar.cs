/*
 * Shows health and damage upgrade buttons above a bot when the player can afford the next grade.
 * Each frame it first destroys itself if the bot is dead. It then waits for the HealthBar to
 * report inited, finds FightGUIScript through the GameManager tag, and lays the buttons out once.
 * After that it refreshes visibility and horizontal placement only when currentMoney changes. Bots
 * not on ourTeam keep both buttons hidden.
 */
using UnityEngine;
using System;

[Serializable]
public class UpgradeBar : MonoBehaviour {
	
	public GameObject damageObj;
	public GameObject healthObj;
	public PackedSprite damageAnim;
	public PackedSprite healthAnim;
	
	public Transform parentTransform;
	public PackedSprite parentAnim;

	public Bot bot;
	public HealthBar hb;

	private FightGUIScript fightFace;

	/// <summary>
	/// Horizontal gap between the two buttons when both are shown.
	/// </summary>
	private int space = 10;
	/// <summary>
	/// Vertical distance above the top of the parent sprite.
	/// </summary>
	private int heightSpace = 50;
	
	private bool inited = false;
	/// <summary>
	/// Money value seen at the last layout. A difference from currentMoney triggers the refresh.
	/// </summary>
	private float money;

	public virtual void Update() {
		// Checked before anything else, so a dead bot's bar is removed even before initialisation.
		if(hb.botManager.isDead) {
			Destroy(gameObject);
			return;
		}
		if(!inited){
			// Setup is deferred until the HealthBar has finished its own setup. Until then, Update
			// does nothing beyond the death check.
			if(hb.inited){
				fightFace = ((FightGUIScript)GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript)));
				
				// Both buttons are placed at parent top + parent height + heightSpace, then
				// hidden. The branches below re-enable only the affordable ones.
				damageObj.active = true;
				Vector3 damagePos = damageObj.transform.position;
				damagePos.y = ((parentTransform.position.y + parentAnim.height) + heightSpace);
				damageObj.transform.position = damagePos;
				
				healthObj.active = true;
				Vector3 healthPos = healthObj.transform.position;
				healthPos.y = ((parentTransform.position.y + parentAnim.height) + heightSpace);
				healthObj.transform.position = healthPos;
				
				damageObj.active = false;
				healthObj.active = false;
				
				// Only the player's own bots get buttons. For others, inited still becomes true
				// and both stay hidden.
				if(fightFace.ourTeam == bot.team){
					money = fightFace.currentMoney;
					int hi = fightFace.botGradeHealth[bot.id - 1];
					int di = fightFace.botGradeDamage[bot.id - 1];
					bool showHealth = false;
					bool showDamage = false;
					
					// A grade is shown when the current level index is below the length of the
					// cost array, currentMoney is at least that level's cost, and the grade is
					// enabled.
					if(hi < bot.upHealth.Length && !(money < bot.upHealth[hi]) && fightFace.enableGradeHealth) showHealth = true;
					if(di < bot.upDamage.Length && !(money < bot.upDamage[di]) && fightFace.enableGradeDamage) showDamage = true;
								
					if(showHealth && (showDamage == true)) {
						damageObj.active = true;
						damagePos = damageObj.transform.position;
						// With both buttons shown, damage sits right of centre and health left.
						// For example, parent x 100 and width 80 give centre 140. With space 10
						// and button width 30, damage lands at 160 and health at 120.
						damagePos.x = ((parentTransform.position.x + parentAnim.width / 2) + (space + damageAnim.width) / 2);
						damageObj.transform.position = damagePos;
						damagePos = damageObj.transform.position;
						damagePos.y = ((parentTransform.position.y + parentAnim.height) + heightSpace);
						damageObj.transform.position = damagePos;
						
						healthObj.active = true;
						healthPos = healthObj.transform.position;
						healthPos.x = ((parentTransform.position.x + parentAnim.width / 2) - (space + healthAnim.width) / 2);
						healthObj.transform.position = healthPos;
						healthPos = healthObj.transform.position;
						healthPos.y = ((parentTransform.position.y + parentAnim.height) + heightSpace);
						healthObj.transform.position = healthPos;
					} else {
						// With only one affordable grade, that button is centred over the parent
						// and the other is hidden. With none, both remain hidden.
						if(showHealth){
							damageObj.active = false;
							healthObj.active = true;
							healthPos = healthObj.transform.position;
							healthPos.x = ((parentTransform.position.x + parentAnim.width / 2));
							healthObj.transform.position = healthPos;
							healthPos = healthObj.transform.position;
							healthPos.y = ((parentTransform.position.y + parentAnim.height) + heightSpace);
							healthObj.transform.position = healthPos;
						}
						if(showDamage){
							damageObj.active = true;
							damagePos = damageObj.transform.position;
							damagePos.x = ((parentTransform.position.x + parentAnim.width / 2));
							damageObj.transform.position = damagePos;
							damagePos = damageObj.transform.position;
							damagePos.y = ((parentTransform.position.y + parentAnim.height) + heightSpace);
							damageObj.transform.position = damagePos;
							healthObj.active = false;
						}
					}
				}
				inited = true;
			}
		}else{
			// Later refreshes hide both buttons first and then repeat the affordability test. Only
			// x is recalculated, keeping the y set at initialisation. Width comes from
			// hb.parentWidth instead of parentAnim.width.
			if(fightFace.ourTeam == bot.team && money != fightFace.currentMoney){
				damageObj.active = false;
				healthObj.active = false;
				money = fightFace.currentMoney;
				int hi = fightFace.botGradeHealth[bot.id - 1];
				int di = fightFace.botGradeDamage[bot.id - 1];
				bool showHealth = false;
				bool showDamage = false;
				
				if(hi < bot.upHealth.Length && !(money < bot.upHealth[hi]) && fightFace.enableGradeHealth) showHealth = true;
				if(di < bot.upDamage.Length && !(money < bot.upDamage[di]) && fightFace.enableGradeDamage) showDamage = true;
				
				if(showHealth && (showDamage == true)) {
					damageObj.active = true;
					Vector3 damagePos = damageObj.transform.position;
					// Same split as at initialisation: each button is offset by half of space plus
					// its own width from the parent's centre.
					damagePos.x = ((parentTransform.position.x + hb.parentWidth / 2) + (space + damageAnim.width) / 2);
					damageObj.transform.position = damagePos;
					
					healthObj.active = true;
					Vector3 healthPos = healthObj.transform.position;
					healthPos.x = ((parentTransform.position.x + hb.parentWidth / 2) - (space + healthAnim.width) / 2);
					healthObj.transform.position = healthPos;
				} else{
					if(showHealth){
						damageObj.active = false;
						healthObj.active = true;
						Vector3 healthPos = healthObj.transform.position;
						healthPos.x = ((parentTransform.position.x + hb.parentWidth / 2));
						healthObj.transform.position = healthPos;
					}
					if(showDamage){
						damageObj.active = true;
						Vector3 damagePos = damageObj.transform.position;
						damagePos.x = ((parentTransform.position.x + hb.parentWidth / 2));
						damageObj.transform.position = damagePos;
						healthObj.active = false;
					}
				}
			}
		}
	}

}
