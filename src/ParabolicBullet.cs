/*
 * Moves a turret bullet toward a target along one of two paths. It damages a live enemy bot on
 * contact or explodes on the floor. init must be called after spawning, and until then Update does
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class ParabolicBullet : MonoBehaviour
{
    [HideInInspector] public int team;
    [HideInInspector] public int damage;
    public Transform hitExplosion;
    public float acceleration = 1000;//gravity
    public float speed = 1000;
    public BulletType bulletType;

    private Vector3 velocity;
    private Vector3 destination;
    private bool inited = false;

    public void init(Vector3 dest)
    {
    	destination = dest;
    	switch(bulletType)
    	{
    		case BulletType.Parabolic:
    		velocity.x = Mathf.Sign(dest.x-transform.position.x)*speed;
	   		// time is |dx|/speed, and vy = g·t/2 brings the arc back to the launch height at
	   		// dest.x; e.g. dx 500, speed 1000 and gravity 1000 give t 0.5 and vy 250. dest.y is
	   		// not used.
	   		float time = (dest.x-transform.position.x)/velocity.x;
	   		velocity.y = (acceleration * time)/2;
	   		velocity.z = 0;
	   		break;

   			case BulletType.Sky:
	   		velocity.y = speed;
	   		velocity.x = 0;
	   		velocity.z = 0;
    		break;
    	}
    	inited = true;
    }

    public void Update () {
  		if(inited)
   		switch(bulletType)
   		{
   			case BulletType.Parabolic:
			transform.position = transform.position + velocity*Time.deltaTime;
	   		velocity = velocity  - new Vector3(0,acceleration*Time.deltaTime,0);
	   		break;

	   		case BulletType.Sky:
			transform.position = transform.position + velocity*Time.deltaTime;
			// Sky bullets rise straight up. Past y 968 they jump to the target's x at y 868 and
			// fall back down with the reversed speed.
			if(transform.position.y>968)
			{
				Vector3 turnPos = transform.position;
				turnPos.x = destination.x;
				transform.position = turnPos;
				velocity = -velocity;
				turnPos = transform.position;
				turnPos.y = 868;
				transform.position = turnPos;
			}
			break;
		}
	}

	public void OnTriggerEnter(Collider other) 
	{
		Bot bot = other.gameObject.GetComponent<Bot>();
		BotManager botManager = other.gameObject.GetComponent<BotManager>();
		TowerManager towerManager = other.gameObject.GetComponent<TowerManager>();
		if( bot != null && botManager!=null && bot.team!=team && !botManager.isDead)
		{
			// Damage travels in z and the impact point in x and y; TowerManager.Hit reads z as
			// damage and y for the explosion height.
			other.SendMessage("Hit",  new Vector3(transform.position.x, transform.position.y, damage), SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
		if( other.gameObject.layer == LayerMask.NameToLayer("Flor"))
		{
			Instantiate(hitExplosion, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
