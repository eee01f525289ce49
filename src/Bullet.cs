using UnityEngine;

[System.Serializable]
public class Bullet : MonoBehaviour
{
	// Bullet speed
	public float speed = 300;
	
	// Team
	[HideInInspector]
	public int team;		
	
	// Damage
	[HideInInspector]
	public float damage;
	
	// direction -1 or 1
	[HideInInspector]
	public float direction;
	
	public void  Update()
	{
		transform.position += speed * direction*Time.deltaTime * Vector3.right;
	}
	
	public void OnTriggerEnter (Collider other)
	{
		// Поиск компонентова
		Bot bot = (Bot)other.gameObject.GetComponent(typeof (Bot));
		BotManager botManager = (BotManager)other.gameObject.GetComponent(typeof (BotManager));
		TowerManager towerManager = (TowerManager)other.gameObject.GetComponent(typeof (TowerManager));
		WallManager wallManager = (WallManager)other.gameObject.GetComponent(typeof (WallManager));
		
		// Стреляем в ботов
		if (bot)
		{			
			// OUR manager
			if (botManager || towerManager || wallManager)
			{				
				// If this is different team                                       	// or (for tower or wall) or (for bot) whem bot is not dead
		        if (bot.team != team && (towerManager || wallManager || !botManager.isDead))  
		        {
	            	other.SendMessage("Hit", new Vector3(0, transform.position.y, damage), SendMessageOptions.DontRequireReceiver);
	            	
	            	// Destroy bullet
	            	Object.Destroy(this.gameObject);		        	
		        }
			}
		}
	}
}
