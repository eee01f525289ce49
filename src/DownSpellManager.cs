/*
 * Deals a spell's damage on contact and plays its sound when it goes. A trigger hit on a living
 * bot of another team sends that bot "HitNoSparks" with the spell's damage in the vector's z. On
 * destruction the clip goes to the first idle object tagged Sound.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DownSpellManager : MonoBehaviour
{
	public Spell spell;
	public PackedSprite anim;
	private bool inited;
	public AudioClip sound;
	private GameObject[] soundSources;
	public virtual void Start ()
	{
		// Found once at start, so Sound objects created later are never used.
		soundSources = GameObject.FindGameObjectsWithTag("Sound");
	}

	public virtual void playSound (AudioClip audioCl)
	{
		if (SettingsManager.isSound == 1) {
			for (int i = 0; i < soundSources.Length; i++) {
				if (soundSources [i] && !soundSources [i].audio.isPlaying) {
					soundSources [i].audio.clip = audioCl;
					soundSources [i].audio.loop = false;
					soundSources [i].audio.Play ();
					break;
				}
			}
		}
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		BotManager botMngr = (BotManager)other.gameObject.GetComponent (typeof(BotManager));
		if (botMngr) {
			if (botMngr.isDead != true) {
				if (botMngr.botDesc.team != spell.team) {
					other.gameObject.SendMessage ("HitNoSparks", new Vector3 (0, 0, spell.damage), SendMessageOptions.RequireReceiver);
					// Removing the rigidbody and collider stops any further trigger hits, so each
					// spell damages at most one bot.
					Destroy (rigidbody);
					Destroy (collider);
				}
			}
		}
	}

	public virtual void OnDestroy ()
	{
		playSound (sound);
	}

	public virtual void Main ()
	{
	}
}
