/*
 * Turns this object's AudioSource on and playing, or off and stopped, to match
 * SettingsManager.isSound; soundChanged can be called again to reapply it.
 */
using UnityEngine;

[System.Serializable]
public class SndMan : MonoBehaviour
{
	public void Start () {
		soundChanged();
	}
	public void soundChanged () {
		Debug.Log("Snd chg " + SettingsManager.isSound);
		if(SettingsManager.isSound == 1)
		{
			audio.enabled = true;
			audio.Play();
		}
		else
		{
			audio.enabled = false;
			audio.Stop();
		}
	}
}
