using UnityEngine;

[System.Serializable]
public class DoUgrade : MonoBehaviour
{
	public UpgradeType upType;
	public Bot bot;
	// For moving he slider	
	public Transform botTransform;
	public PackedSprite botAnim;
		
	public Transform upgradeEffect;
	
	public void objectTapped(FightGUIScript gui)
	{ 
		Debug.Log("Upgrading");
		
		int grade = 0;
		
		switch(upType)
		{
			case UpgradeType.Health:
			
				grade = gui.botGradeHealth[bot.id-1];
			
			// If we can buy it ...
		 	if (grade < 3 && gui.currentMoney >= bot.upHealth[grade])
			{							
				// Buy it
				gui.setMoney(gui.currentMoney - bot.upHealth[grade]);
				
				// Up bot grade
				gui.botGradeHealth[bot.id-1]++;				
				
				// PLay sound 'grade up'
				gui.playSndGradeHealth();								
				
				// little hack for instantiated objects
				fixAlreadyCreated(gui);
			}
			
			break;
			
			case UpgradeType.Damage:
				grade = gui.botGradeDamage[bot.id-1];
				
			// If we can buy it ...
		 	if (grade < 3 && gui.currentMoney >= bot.upDamage[grade])
			{							
				// Buy it
				gui.setMoney(gui.currentMoney - bot.upDamage[grade]);
				
				// Up bot grade
				gui.botGradeDamage[bot.id-1]++;
				
				// PLay sound 'grade up'
				gui.playSndGradeDamage();
					
				// little hack for instantiated objects
				fixAlreadyCreated(gui);
			}
			
			break;
		}
	}
	
	public void fixAlreadyCreated(FightGUIScript gui)
	{
		// Update all created bots of this kind
		GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
		
		Bot botInfo;
		
		Transform upEff;
	
		foreach (var botObject in bots)
		{
			botInfo = (Bot)botObject.GetComponent(typeof(Bot));
			
			if (botInfo.id == bot.id)
			{
				botInfo.curGradeDamage = gui.botGradeDamage[bot.id-1];
				botInfo.curGradeHealth = gui.botGradeHealth[bot.id-1];
			
				BotManager manager = (BotManager)botObject.GetComponent(typeof(BotManager));
			
				if (upType == UpgradeType.Health)
					manager.curHealth = (int) (botInfo.hp * Bot.grade[botInfo.curGradeHealth]);
			
				// Start FX
				upEff = null;
					
				// Instatiate spark			
				upEff = (Transform)Object.Instantiate(upgradeEffect, botObject.transform.position + new Vector3(botAnim.width/2, 0, -1), Quaternion.identity);
				
				upEff.parent = botObject.transform;
				
				switch(upType)
				{
					case UpgradeType.Health:
					((PackedSprite)upEff.gameObject.GetComponent(typeof(PackedSprite))).PlayAnim ("health");						
					break;
					
					case UpgradeType.Damage:
					((PackedSprite)upEff.gameObject.GetComponent(typeof(PackedSprite))).PlayAnim ("damage");
					break;				
				}			
				
				// End FX	
				
				Debug.Log("Health " + manager.curHealth);
			}
		}
	}
}
