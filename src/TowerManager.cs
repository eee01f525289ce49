/*
 * Tower is a plain team and hp record. TowerManager tracks a tower's health, takes damage through
 * Hit messages and reports destruction to the FightGUIScript on the GameManager-tagged object.
 * Each hit also plays a sound and spawns an explosion at the tower's edge.
 */
using UnityEngine;

[System.Serializable]
public class Tower : MonoBehaviour //just desc
{
    public int team;
    public int hp;

}

[System.Serializable]
public class TowerManager : MonoBehaviour
{
    public Transform explosion;
    public Bot tower;
    [HideInInspector] public int curHealth;
    public PackedSprite anim;

    private GameObject[] soundSources;
	public AudioClip beingHit;

	public void Start () {
		curHealth = tower.hp;
		soundSources = GameObject.FindGameObjectsWithTag("Sound");		
	}

    public void Hit(Vector3 value) 
    {
        // Damage arrives in value.z and is truncated to int after the subtraction, and health is
        // clamped at 0.
        curHealth = (int)(curHealth - value.z);
        if(curHealth<=0)
        {
        	curHealth = 0;
        	towerDestroyed();
        }
        playSound(beingHit);
        Vector3 pos = Vector3.zero;
        // Team 1 towers show hits on their right edge (x plus sprite width) and team 2 towers at
        // transform x. z-1 draws the explosion in front, and any other team places it at the
        // origin.
        switch(tower.team)
        {
        	case 1:
        	pos = new Vector3(transform.position.x + anim.width, value.y, transform.position.z-1);
        	break;

        	case 2:
        	pos = new Vector3(transform.position.x, value.y, transform.position.z-1);
        	break;
        }
        Instantiate(explosion, pos, Quaternion.identity);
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

    public void towerDestroyed() 
    {
    	Debug.Log("Tower destroyed !!");
    	FightGUIScript fightGUIScript = GameObject.FindWithTag("GameManager").GetComponent<FightGUIScript>();
    	fightGUIScript.towerDestroyed(tower.team);
    }
}
