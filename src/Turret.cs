/*
 * Turret holds a turret's stats, and TurretManager alternates between scanning and firing. While
 * idle it casts a ray toward the enemy side each frame, and when an enemy is in range and the
 * cooldown is over it starts the "fire" animation. Once that animation ends it sets the cooldown
 * from attackSpeed and launches a bullet at the target stored by the raycast. firePause counts
 * down to 0 every frame in either state.
 */
using UnityEngine;

[System.Serializable]
public class Turret : MonoBehaviour
{
    public int team;
    public int price;
    public int damageLow;
    public int damageHigh;
    public Speed attackSpeed;
    public int attackRange;
    public Texture2D icon;
    public Transform bullet;
}

[System.Serializable]
public class TurretManager : MonoBehaviour
{                                                        
    public Turret turret;
    public PackedSprite anim;

    private int sellSize = 170;
    private bool hitting = false;
    private bool firring = false;
    private float firePause = 0;
    /// <summary>
    /// Filled by the scanning raycast and read when the fire animation ends, possibly several
    /// frames later, so the target may be gone by then.
    /// </summary>
    public RaycastHit hit;
    private float slowFireSpeed = 3;
    private float averageFireSpeed = 2.3f;
    private float fastFireSpeed = 1.7f;
    public Vector2 bulletPlace = new Vector2(1f, 0.5f); 

    private GameObject[] soundSources;
	public AudioClip fire;

	public void Start () {
		soundSources = GameObject.FindGameObjectsWithTag("Sound");		
	}

    public void playSound(AudioClip audioCl)
    {
    	if(SettingsManager.isSound == 1)
    	{
			foreach(GameObject ua in soundSources)
			{	
				if(!ua.audio.isPlaying)
				{
					ua.audio.clip = audioCl;
	        		ua.audio.loop = false;
	        		ua.audio.Play();
	        		break;
				}
			}
		}
    }

    public void Update () {
        if(hitting)
        {
        	//wait until animation is complited
        	if(!anim.IsAnimating()  || (anim.animations[anim.CurAnimIndex].name != "fire" && anim.animations[anim.CurAnimIndex].name != "fight"))
        	{
	        	hitting = false;
	        	// Cooldown in seconds after each shot: 3 for slow, 2.3 for average and 1.7 for
	        	// fast.
	        	switch(turret.attackSpeed)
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
	        	firring = false;
	        	// If the target was destroyed during the animation, no bullet is fired, but the
	        	// cooldown still applies.
	        	if(hit.transform == null)
	        		return;
	        	Vector3 from = Vector3.zero;
	        	Vector3 to = hit.transform.position;
	        	PackedSprite pkSpr = hit.transform.gameObject.GetComponent<PackedSprite>();
		        switch(turret.team)
   				{
	   				case 1:
				        // bulletPlace is a fraction of the sprite size. The default (1, 0.5) puts
				        // team 1's muzzle at its right edge at mid height and mirrors team 2's to
				        // its left edge. Bullets aim at the top of the target, and team 2 aims at
				        // its right corner.
				        from = transform.position + new Vector3(anim.width * bulletPlace.x, anim.height * bulletPlace.y,-1);
				        to+=new Vector3(0,pkSpr.height,0);
					break;

	        		case 2:
				        from = transform.position + new Vector3((1-bulletPlace.x)*anim.width, anim.height * bulletPlace.y,-1);
				        to+=new Vector3(pkSpr.width,pkSpr.height,0);
					break;
				}
        		Transform bullet = (Transform)Instantiate(turret.bullet, from, Quaternion.identity);
        		ParabolicBullet parabolicBullet = bullet.GetComponent<ParabolicBullet>();
        		print("Target "+to);
        		parabolicBullet.team = turret.team;
        		parabolicBullet.damage = Random.Range(turret.damageLow, turret.damageHigh + 1);
        		parabolicBullet.init(to);
        	}
        } else {
        	float dir = 0;
        	int mask = 0;
        	float length = 0;
        	switch(turret.team)
        	{
	   				case 1:
		        dir = 1;
		        mask = 1 << LayerMask.NameToLayer("Team2");
		        // Range is 170 units per attackRange step, so attackRange 3 gives 510. Team 1 also
		        // adds its sprite width, since it faces right from transform.position.
		        length = (sellSize * turret.attackRange + anim.width);
					break;

	        		case 2:
		        dir = -1;
		        mask = 1 << LayerMask.NameToLayer("Team1");
		        length = (sellSize * turret.attackRange);
					break;
			}
	        Ray ray = new Ray(transform.position + new Vector3(0,20,0), dir*Vector3.right);
	        // The raycast runs even during the cooldown, but firing waits until firePause reaches
	        // 0.
	        if( Physics.Raycast(ray, out hit, length, mask) && firePause==0)
	        {		
			       	anim.PlayAnim("fire");
		        	hitting = true;
		        	firring = true;
					playSound(fire);
		    }
        }

        if(firePause>0)
        {
        	firePause -= Time.deltaTime;
        	if(firePause<0)
        		firePause = 0;
        }
    }
}
