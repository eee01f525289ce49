/*
 * MassSpell holds a mass spell's tuning values, and MassSpellManager rains copies of a spell
 * prefab across the level in timed waves. Calculate must run first to set the team, the elements
 * per wave and the wave interval, and Update does nothing until then. Start can loop a background
 * clip on the last Sound-tagged object. That clip stops when the final wave spawns and the manager
 * destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class MassSpell : MonoBehaviour
{
    public int damageLow;
    public int damageHight;
    public float territoryPercent;
    public float restorTime;
    public int price;
    public float castTime;
    public int waveCount;
    public int multiplier;
    public Texture2D icon;
}

[System.Serializable]
public class MassSpellManager : MonoBehaviour
{
    public Transform spellPrefab;
    public PackedSprite spellAnimation;
    public MassSpell spell;


    private float time;
    private float waveEvery;
    private float count; //countPerWave
    private float waveCount;
    private bool inited = false;
    private int levelWidth;
    private int team;
    public bool spawnDown = false;

    private GameObject[] soundSources;
	public AudioClip soundFon;
	public void Start () {
		soundSources = GameObject.FindGameObjectsWithTag("Sound");	
		if(soundFon!=null && SettingsManager.isSound == 1)
		{
			soundSources[soundSources.Length-1].audio.clip = soundFon;
    		soundSources[soundSources.Length-1].audio.loop = true;
    		soundSources[soundSources.Length-1].audio.Play();
		}
	}

    public void Calculate(float width, int ourTeam)
    {
    	team = ourTeam;
    	levelWidth = (int)width;
    	// E.g. multiplier 2, width 1000, territoryPercent 50 and sprite width 50 give 20 elements.
    	// With 4 waves that is 5 per wave, and castTime 2 gives a wave every 0.5 s.
    	count = ((spell.multiplier * levelWidth) * spell.territoryPercent/100) / spellAnimation.width;
    	Debug.Log("Spell elements count " + count);
    	count = count / spell.waveCount;
    	Debug.Log("Count per wave " + count);
    	waveCount = spell.waveCount;
    	waveEvery = spell.castTime / waveCount;
    	Debug.Log("Wave every " + waveEvery + " Wave count " + waveCount);
    	inited = true;
    }

    public void Update () {
    if(inited)
    {
        // time starts at 0, so the first wave spawns on the first Update after Calculate. The
        // countdown below clamps to 0 to trigger each later wave.
        if(time==0)
    	{
    		time = waveEvery;
	        int x;
	        int y = (int)(768 + spellAnimation.height);
	        if(spawnDown)
	        	y = 135;
	        int z = -4;
	        // count is a float, so 5.5 per wave spawns 5 elements.
	        for(int i = 1; i <= count; i++)
        	{
        		x = UnityEngine.Random.Range(0, levelWidth);
		        Transform newSpell = (Transform)Instantiate(spellPrefab, new Vector3(x, y, z), Quaternion.identity);
		        Spell sp = newSpell.GetComponent<Spell>();
		        // Random.Range on ints excludes the upper bound, so the +1 makes damageHight
		        // reachable.
		        sp.damage = UnityEngine.Random.Range(spell.damageLow, spell.damageHight + 1);
		        sp.team = team;
		    }
       		waveCount--;
        	if(waveCount==0)
			{
				if(soundFon!=null)
				{
					soundSources[soundSources.Length-1].audio.loop = false;
					soundSources[soundSources.Length-1].audio.Stop();
				}
				Destroy(gameObject);
			}
		} else {
        	time = time - Time.deltaTime;
        	if(time<0)
        		time = 0;
    	}
	}
    }
}
