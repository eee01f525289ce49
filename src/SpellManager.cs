/*
 * Spell carries a falling spell element's damage and team, where team 0 means inactive.
 * SpellManager waits until a nonzero team is set, then moves the element on a slanted downward
 * path. When it hits the floor or a live enemy bot, it explodes, plays a sound and removes its
 * rigidbody and collider.
 */
using UnityEngine;

[System.Serializable]
public class Spell : MonoBehaviour
{
    [HideInInspector] public int damage;
    [HideInInspector] public int team;
}

[System.Serializable]
public class SpellManager : MonoBehaviour
{
    public Spell spell;
    public PackedSprite anim;
    public float angle;
    public float velocity;

    private Vector3 dirVec;
    private bool inited = false;

    private GameObject[] soundSources;
	public AudioClip sound;
	public void Start () {
		soundSources = GameObject.FindGameObjectsWithTag("Sound");		
	}

    public void Update () {
    	// The team is set after instantiation, so the direction is chosen on the first frame it
    	// becomes nonzero rather than in Start.
    	if(spell.team!=0 && !inited)
    	{
    		inited = true;
    		init();
    	}
    	if(inited)
        	transform.position = transform.position + dirVec * velocity * Time.deltaTime;
    }   

    public void playSound(AudioClip audioCl)
    {
    	if(SettingsManager.isSound == 1)
    	{
			// Uses the first Sound-tagged source that is not already playing; if all are busy, the
			// clip is skipped.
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

    public void OnTriggerEnter(Collider other) 
	{
        if(other.gameObject.layer == LayerMask.NameToLayer("Flor"))
        {
    		anim.PlayAnim("explode");
    		inited = false;
    		// Resetting team to 0 with inited false stops movement and keeps Update from starting
    		// again.
    		spell.team = 0;
    		playSound(sound);
    		Destroy(rigidbody);
    		Destroy(collider);
        } else {
			BotManager botManager = other.gameObject.GetComponent<BotManager>();
			if(botManager!=null && !botManager.isDead)
			if(botManager.botDesc.team != spell.team)
			{
	        	// RequireReceiver makes Unity log an error if the bot has no HitNoSparks receiver.
	        	other.gameObject.SendMessage("HitNoSparks",  new Vector3(0, 0, spell.damage), SendMessageOptions.RequireReceiver);
        		anim.PlayAnim("explode");
        		inited = false;
        		spell.team = 0;
        		playSound(sound);
        		Destroy(rigidbody);
        		Destroy(collider);
    		}
        }
	}


    public void init()
    {
    	switch(spell.team)
    	{
    		case 1:
    		anim.doMirror = true;
    		// angle is measured from straight down: 45 gives (1, -1) normalized, about (0.71,
    		// -0.71), and team 2 mirrors x. Any other team leaves dirVec at zero.
    		dirVec =  new Vector3(Mathf.Tan(angle*Mathf.Deg2Rad), -1, 0).normalized;
    		break;

    		case 2:
    		dirVec = new Vector3(-Mathf.Tan(angle*Mathf.Deg2Rad), -1, 0).normalized;
    		break;
    	}
    }
}
