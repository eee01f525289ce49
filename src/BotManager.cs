/*
 * Drives one combat unit each frame. When idle, Update either melees an enemy in the contact list,
 * fires when a raycast finds an enemy within reach, or walks forward. A running attack is finished
 * before anything new starts. After death the unit rises as a soul and is destroyed. Trigger
 * callbacks keep the contact list and ally-blocking state that Update and moveBot read. Hit
 * arrives by SendMessage from other units and bullets. Team 1 faces +x and team 2 faces -x, and
 * most offsets depend on that.
 */
using UnityEngine;

[System.Serializable]
public class BotManager : MonoBehaviour
{
	public Bot botDesc;
	
	public PackedSprite anim;
	
	public Transform coinPrefab; 

	/// <summary>
	/// True while a friendly unit other than a tower or wall touches our front; moveBot does
	/// nothing while it is set.
	/// </summary>
	private bool weAreCollidingWithAlly = false;
	
	private object moveDirection;	
	
	/// <summary>
	/// Walk speeds in units per second, scaled by Time.deltaTime and the team direction in moveBot.
	/// </summary>
	private float slowMoveSpeed = 90;
	private float averageMoveSpeed = 110;
	private float fastMoveSpeed = 130;
	
	/// <summary>
	/// Cooldown in seconds stored in firePause when an attack ends, e.g. 0.6 s for fast attackers.
	/// </summary>
	private float slowFireSpeed = 2;
	private float averageFireSpeed = 1.3f;
	private float fastFireSpeed = 0.6f;
	
	/// <summary>
	/// Counts down to zero at the end of Update; a new attack starts only when it is exactly zero.
	/// </summary>
	private float firePause;	
	
	/// <summary>
	/// hitting spans an attack animation until its strike resolves; firring marks that attack as
	/// ranged.
	/// </summary>
	private bool hitting = false;
	private bool firring = false;	
	
	/// <summary>
	/// Enemies touching our front, in arrival order; the last entry takes melee strikes.
	/// </summary>
	private UnityScript.Lang.Array collidingGameObject = new UnityScript.Lang.Array();
	/// <summary>
	/// Enemies that left mid-attack; they leave collidingGameObject only after the strike resolves,
	/// so the target still takes it.
	/// </summary>
	private UnityScript.Lang.Array toRemove = new UnityScript.Lang.Array();
	
	[HideInInspector]
	public int curHealth;
	
	// It's random chance to produce money than bot die
	private int coinRandom = 20; 
	
	private FightGUIScript fightGUI;
	
	// SoulVelocity
	private int soulVeocity = 200;
	// Size of sell (costant)
	private int sellSize = 170;
	
	public Transform hitExplosion;
	
	/// <summary>
	/// Muzzle point as fractions of sprite width and height; team 2 mirrors x as 1 - x.
	/// </summary>
	public Vector2 bulletPlace = new Vector2(1, 0.5f);
	
	private float stopPause = 1;
	
	public float stopTime;
	
	private GameObject[] soundSources;
	
	// sound
	public AudioClip beingHit;
	public AudioClip death;
	public AudioClip fire;
	
	[HideInInspector]
	public bool isDead = false;
	
	private bool isSoul = false;
	
	public void  Start()
	{
		// Base hp times the health grade multiplier, truncated, e.g. 100 × 1.5 gives 150.
		curHealth = (int) (botDesc.hp * Bot.grade[botDesc.curGradeHealth]);
		Debug.Log("Bot health: " +curHealth);	
		
		// Requires an object tagged GameManager carrying FightGUIScript; coins, rewards and kill
		// counts all go through it.
		fightGUI = (FightGUIScript) GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript));
		
		soundSources = GameObject.FindGameObjectsWithTag("Sound");
	}

	public void  Update()
	{	
		if (!isDead)
		{
			if (hitting)
			{	
				// Если битая все еще идет - выводим 
				if (!anim.IsAnimating () || ( anim.animations[anim.CurAnimIndex].name != "fire" && anim.animations[anim.CurAnimIndex].name != "fight")  )
				{	
					// Clearing this first returns the next frame to target selection.
					hitting = false;
				
					// Задержка после атаки	
					
					switch(botDesc.attackSpeed)
					{
						case Speed.slow:
							firePause = slowFireSpeed;
						break;
						
						case Speed.average:
							firePause = averageFireSpeed;
						break;
					
						case Speed.fast:
							firePause = fastFireSpeed;
						break;
					}
					
					// Наносим удар
				
					if (firring == false)
					{
						// Melee hits the newest contact: x = 0 lets the receiver use its own edge,
						// y is our mid-height, z is damage scaled by the damage grade. The +1
						// makes damageHigh reachable when the bounds are integers.
						if (collidingGameObject.length >= 1)
						{										
							(collidingGameObject[collidingGameObject.length-1] as GameObject).SendMessage("Hit", new Vector3(0, transform.position.y + anim.height/2, Random.Range(botDesc.damageLow, botDesc.damageHigh + 1) * Bot.grade[botDesc.curGradeDamage] ), SendMessageOptions.RequireReceiver);
						}
					}					
					else
					{
						firring = false;
					
						float dir = 0;
						Vector3 pos = Vector3.zero;
						
						// This is fire
						switch(botDesc.team)
						{
						case 1:							
							dir = 1;
							// With width 100, height 80 and bulletPlace (1, 0.5), a team 1 bullet
							// spawns 100 right and 40 up.
							pos = transform.position + new Vector3(anim.width * bulletPlace.x, anim.height * bulletPlace.y, -1);
						break;
						
						case 2:						
							dir = -1;
							pos = transform.position + new Vector3((1-bulletPlace.x) * anim.width, anim.height * bulletPlace.y, -1);
						break;					
						}
					
							Transform newTransform = Instantiate(botDesc.bullet, pos, Quaternion.identity) as Transform;
							Bullet bullet = (Bullet)newTransform.GetComponent(typeof(Bullet));
							bullet.team = botDesc.team;
							bullet.damage = Random.Range(botDesc.damageLow, botDesc.damageHigh + 1) * Bot.grade[botDesc.curGradeDamage];
							bullet.direction = dir;
					}
					
					
					// Удаляем помреших
					foreach (GameObject gm in toRemove)
					{
						// Deferred removals are applied only after the strike has used the list.
						Remove(gm);
					}
					
					toRemove.Clear();
				}
			}
			else
			{
				// Коиидируем
				bool needToCheckIfRayCast = false;			
			
				if (collidingGameObject.length >= 1)
				{
					// A destroyed entry 0 reads as null; one such slot is cleared per frame, and
					// remaining entries still count as contact.
					if ((collidingGameObject[0] as GameObject) != null)
					{
						needToCheckIfRayCast = true;
					}
					else
					{
						collidingGameObject.RemoveAt(0);
				
						needToCheckIfRayCast = collidingGameObject.length >= 1;
					}
				}
				
				// No contact: units with attackRange above 1 look ahead for an enemy, the others
				// just walk.
				if (!needToCheckIfRayCast)
				{
					// Если бот атакует большой области, мы будем проверять есть ли в зоне башня или стена или противник)
					if (botDesc.attackRange > 1)
					{					
						
						float dir = 0;
						int mask = 0;
						float length = 0;
						
						switch(botDesc.team)
						{
						case 1:
							dir = 1;
							mask = 1 << LayerMask.NameToLayer("Team2");							
							// Reach is 170 units per range step; team 1 adds its width because it
							// looks toward +x from its left-side origin, e.g. range 2 and width 60
							// give 400.
							length = sellSize * botDesc.attackRange + anim.width;
						break;
						
						case 2:
							dir = -1;
							mask = 1 << LayerMask.NameToLayer("Team1");
							length = sellSize * botDesc.attackRange;
						break;					
						}
					
						Ray ray = new Ray(transform.position + new Vector3(0, 20, 0), dir * Vector3.right);
	            		RaycastHit hit = new RaycastHit();
						
						if (Physics.Raycast(ray, out hit, length, mask))
						{						
							// An enemy in range during cooldown does not hold the bot; it keeps
							// walking.
							if (firePause == 0)
							{
								anim.PlayAnim("fire");
								playSound(fire);
								hitting = true;
								firring = true;
							}
							else
							{
								moveBot();
							}
						}
						else
						{						
							moveBot();
						}
					}
					else
					{
						moveBot();
					}
				}
				else
				{
					// With several contacts the attack starts directly; the dead check below
					// covers a single contact only.
					if (collidingGameObject.length > 1)
					{
						if (firePause == 0)
						{
							anim.PlayAnim("fight");						
							hitting = true;
						}
					}
					else
					{
						// A lone dead enemy bot is not attacked; towers and walls have no
						// BotManager and always are.
						GameObject gm = (collidingGameObject[0] as GameObject);
						
						// Если это тоже бот
						BotManager bm = (BotManager)gm.GetComponent(typeof(BotManager));
						
						// Проверяем если бот уже лежит то мы его не боцаем
						if (bm != null && bm.isDead)
						{												
						}
						else
						{
							if (firePause == 0)
							{
								anim.PlayAnim("fight");						
								hitting = true;
							}
						}												
						
						
					}
				}
			}
			
			
		}
		else
		{			
			// Once the death animation stops, the soul phase begins; isSoul keeps it from
			// restarting.
			if (!anim.IsAnimating() || ( anim.animations[anim.CurAnimIndex].name != "death" && !isSoul)  )
			{
				isSoul = true;
				anim.PlayAnim("soul");
			}			
			
			if (isSoul)
			{
				transform.position += soulVeocity * Time.deltaTime * Vector3.up;
			
				// Destory
				if (transform.position.y > 768)
				{
					Object.Destroy(this.gameObject);
					return;
				}
			}
		}
		
		// Надо почистить задержку поставленную на атаку
		if (firePause > 0)
		{
			// Both timers clamp at zero because attack start and moveBot test for exact zero.
			firePause -= Time.deltaTime;
			
			if (firePause < 0)
			{
				firePause = 0;
			}
		}
		
		// Часть кода для задержки
		if (stopTime > 0)
		{
			stopTime -= Time.deltaTime;
			
			if (stopTime < 0)
			{
				stopTime = 0;
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{		
		// Если бот с которым мы столкнулись
		Bot bot = (Bot)other.gameObject.GetComponent(typeof (Bot));
        
        if (bot)
        {
        	// Only contacts ahead count: larger x for team 1, smaller x for team 2.
        	if ( ( (other.transform.position.x > this.transform.position.x) && botDesc.team == 1 ) || ( (other.transform.position.x < this.transform.position.x) && botDesc.team == 2 ) )
        	{
		        if (botDesc.team != bot.team)
		        {		        	
		        	// Removing from both lists before adding keeps an enemy from being stored
		        	// twice.
		        	toRemove.Remove(other.gameObject);
		        	
		        	Remove(other.gameObject);	        	
		        	
		        	collidingGameObject.Add(other.gameObject);        
		        }
		        else
		        {
		        	// Т.к. у каждой башни и стены id == 0 ( т.к. так было проще) нам надо исслючать случай этих юнитов и бить в их сторону
		        	if (bot.id != 0)
		        	{
				        // Towers and walls share id 0, so a friendly one never stops the bot.
				        weAreCollidingWithAlly = true;		
				        	        
				        // Stop bot
				        
				        stopTime = stopPause;
		        	}
		        }
		        
		        if (!isDead)
		   		{	        
					anim.PlayAnim("idle");
		   		}
	    	}
        }
        
        // Если столкнулись с мороженным 
		if (other.gameObject.layer == LayerMask.NameToLayer("IceCream"))
        {
        	IceCreamManager ieManager = (IceCreamManager)other.gameObject.GetComponent(typeof (IceCreamManager));
        	
        	// Если наше сабытие
        	if (botDesc.team == ieManager.team)
        	{
        		// Our own team's ice cream is counted in slot team - 1 and consumed.
        		fightGUI.collectedDelights[ieManager.team-1]++;
        		Destroy(other.gameObject);
        	}
        }
	}
	
	public void OnTriggerExit(Collider other)
	{
		// Если бот с которым мы столкнулись
		Bot bot = (Bot)other.gameObject.GetComponent(typeof (Bot));
		
		if (bot)
        {
        	if ( ( (other.transform.position.x > this.transform.position.x) && botDesc.team == 1 ) || ( (other.transform.position.x < this.transform.position.x) && botDesc.team == 2 ) )
        	{
		        if (botDesc.team != bot.team)
		        {		     				   	
		        	// Проверяем что мы не бьемся ...
		        	// Если бьемся , то из списка на Destory
		        	if (!hitting)
		            {
		            	// Проста удаляем
		   				Remove(other.gameObject);  			   		
				   	            
					}
					else
					{
						// Иначе добавляем в спискок для удаления
						toRemove.Add(other.gameObject);
					}
		        }
		        else
		        {		        
		        	weAreCollidingWithAlly = false;						        	        
		        }		   	
	    	}
        }
	}
	
	public void Remove(GameObject gm)
	{		
		int i = 0;
		
		// Removes only the first match; breaking right after RemoveAt stops iterating the changed
		// list.
		foreach (GameObject obj in collidingGameObject)
		{
			if (gm == obj)
			{
				collidingGameObject.RemoveAt(i);
				
				// Breake from foreach
				break;
			}
			
			i++;
		}
	}
	
	public void Hit(Vector3 value)
	{
		Hit(value, true);
	}
	
	public void HitNoSparks(Vector3 value)
	{
		Hit(value, false);
	}
	
	public void Hit(Vector3 value, bool showSparks)
	{
		if (!isDead)
		{
			Vector3 spark = Vector3.zero;
			
			// For x = 0 the spark goes at our front edge: position.x + width for team 1,
			// position.x for team 2.
			if (value.x == 0)
			{
				switch(botDesc.team)
				{
					case 1:
						spark = new Vector3(this.transform.position.x + anim.width, value.y, this.transform.position.z - 1);
					break;
					
					case 2:
						spark = new Vector3(this.transform.position.x, value.y, this.transform.position.z - 1);
					break;
				}
			}
			else
			{
				spark = new Vector3(value.x, value.y, this.transform.position.z - 1);
			}
					
			
			// Instantiate spark			
			if (showSparks)
			{
				Instantiate(hitExplosion, spark, Quaternion.identity);
			}
			
			// Play hit animation
			if (!anim.IsAnimating () || ( anim.animations[anim.CurAnimIndex].name != "fire" && anim.animations[anim.CurAnimIndex].name != "fight") )
			{
				// A hit reaction never interrupts a running fire or fight animation.
				anim.PlayAnim("hit");
			}
			
			// Damage is subtracted then truncated, so 150 minus 12.7 leaves 137.
			curHealth = (int) (curHealth - value.z);
			
			Debug.Log("Team " + botDesc.team + " Hitted " + value);
			
			// try produce coin
			instantiateCoin();
			
			// Check if he is not dead
			if (curHealth <= 0)
			{
				// Runs once, since isDead set by playDead makes Hit ignore later blows.
				giveMoney();
				playDead();
				playSound(death);
			}
			else
			{								
				playSound(beingHit);
			}
		}
	}
	
	public void playSound(AudioClip audioCl)
	{
		// Uses the first idle tagged source; if all are busy the clip is not played.
		if (SettingsManager.isSound == 1)
		{
			foreach (var ua in soundSources)
			{			
				if (ua.audio.isPlaying == false)
				{
					ua.audio.clip = audioCl;
					ua.audio.loop = false;
					
					ua.audio.Play();
					break;
				}
			}
		}
	}
	
	public void instantiateCoin()
	{
		// Integer range 0..99, so coinRandom 20 gives a 20% chance on every hit taken while alive.
		if (Random.Range(0, 100) < coinRandom)
		{
			Instantiate(coinPrefab, transform.position + new Vector3(anim.width/2, anim.height, -4), Quaternion.identity);		
			fightGUI.totalCoinsCount++;
		}		
	}
	
	public void giveMoney()
	{
		if (fightGUI.ourTeam != botDesc.team)
		{
			// Only units not on the player's team pay out, a tenth of base hp.
			fightGUI.setMoney(fightGUI.currentMoney + botDesc.hp/10);
		}
	}
	
	public void playDead()
	{
		isDead = true;
		
		// Заставляет анимацию FSM закончиться
        anim.PlayAnim("death");		
	}
	
	public void moveBot()
	{	
		// Стоим из за каких то препятствий впереди
		if (!weAreCollidingWithAlly && stopTime == 0)
		{
			// Play walking annimation
			if (anim.IsAnimating ())
			{
				// Если это анимация получения урона ничего не делаем
				if ( anim.animations[anim.CurAnimIndex].name == "hit")
				{
					return;
				}
				else
				{
					// For some reason 'walk' radomly stops, so i check if we have to play it
					if ( anim.animations[anim.CurAnimIndex].name != "walk")
					{	
						anim.PlayAnim("walk");	
					}
				}
			}
			else
			{	
				anim.PlayAnim("walk");	
			}
			
			// Move bot forward
			
			float dir = 1;
			if (botDesc.team == 2)
				dir = -1;
			
			// Motion is along x only; any team other than 2 moves toward +x.
			switch(botDesc.walkSpeed)
			{
				case Speed.slow:
					transform.position = new Vector3(transform.position.x + Time.deltaTime*slowMoveSpeed*dir, transform.position.y, transform.position.z);
				break;
				
				case Speed.average:
					transform.position = new Vector3(transform.position.x + Time.deltaTime*averageMoveSpeed*dir, transform.position.y, transform.position.z);
				break;
				
				case Speed.fast:
					transform.position = new Vector3(transform.position.x + Time.deltaTime*fastMoveSpeed*dir, transform.position.y, transform.position.z);
				break;
			}
		}
	}
	
	public void OnDestroy()
	{	
		// Kill counter per bot type, indexed by id minus one.
		fightGUI.botsDestroyed[botDesc.id-1]++;
	}
}
