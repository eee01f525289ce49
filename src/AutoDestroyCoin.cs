/*
 * A collectible coin that plays its pickup clip on the object tagged "Sound" when it appears, if
 * SettingsManager.isSound is 1. Until clicked, it counts `time` down and destroys itself when that
 * goes below zero. objectClicked credits moneyPerClick and one collected coin to the
 * FightGUIScript, then switches Update into a fly-away mode. In that mode the coin moves toward a
 * fixed screen-relative point and is destroyed within 100 units of it.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoDestroyCoin : MonoBehaviour
{
	public int moneyPerClick = 1;
	public float time;
	public float moveVelocity = 200;
	bool moveToCorner = false;
	public AudioClip dzin;
	GameObject soundSources;
	
	public void  Start (){
		soundSources = GameObject.FindGameObjectWithTag("Sound");
		if(SettingsManager.isSound == 1)//если звук включен, тогда играем
		{
			soundSources.audio.clip = dzin;
			soundSources.audio.loop = false;
			soundSources.audio.Play();
		}
	}
	
	public void  Update (){
		if (!moveToCorner)
		{
			    time -= Time.deltaTime;
				if (time < 0)
					Destroy (gameObject);
		}
		else
		{
			// The target is the camera position shifted left by half the screen width and up by
			// half the screen height; z is zeroed so only distance in the screen plane counts.
			var dis = Camera.main.transform.position + new Vector3(0 - Screen.width / 2, Screen.height / 2 , 0) - transform.position;
			dis.z = 0;
			if (dis.magnitude < 100){
					Destroy (gameObject);
				}
			else
			{
				dis = dis.normalized;
				transform.position += Time.deltaTime * moveVelocity * dis;
			}
		}
	}
	
	public void  objectClicked (FightGUIScript manager){
		Debug.Log ("Object tapped!!!!!!!!!!!!!!");
		manager.setMoney(manager.currentMoney + moneyPerClick);
		manager.collectedCoinsCount = manager.collectedCoinsCount + 1;
		moveToCorner = true;
		// Removing the rigidbody and collider leaves Update as the only thing moving the coin
		// during its flight.
		Destroy (rigidbody);
		Destroy (collider);
	}
	
	public void  Main (){
	}
}
