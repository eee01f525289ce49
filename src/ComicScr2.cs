/*
 * Shows a comic page, then moves on after finalShowTime seconds or on a click (desktop) or touch
 * (iPhone), storing the next scene index in Loading.levelID and loading the Loading scene.
 */
using UnityEngine;

[System.Serializable]
public class ComicScr2 : MonoBehaviour
{
	// for shoeing
	public float finalShowTime = 2;
	
	
	public void Start()
	{
		// Time.timeScale persists across scene loads, so normal speed is restored here.
		Time.timeScale = 1;
		
		if (Screen.height > 768)
		{
			// Above 768 pixels, half the screen height keeps one world unit per pixel.
			Camera.main.orthographicSize = Screen.height/2;
		}
	}
	
	public void Update()
	{
		finalShowTime -= Time.deltaTime;
	
		if (finalShowTime < 0)
		{				
			Loading.levelID = Application.loadedLevel + 1;
			
			// Menu
			Application.LoadLevel("Loading");
		}
		
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{			
			if (Input.GetMouseButtonDown (0))
	    	{
				Loading.levelID = Application.loadedLevel + 1;
				
				// Menu
				Application.LoadLevel("Loading");
	    	}
		}
        
        // If we are on iPhpone
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        	if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        	{
        		Loading.levelID = Application.loadedLevel + 1;
				
				// Menu
				Application.LoadLevel("Loading");
        	}		
        }
	}
}
