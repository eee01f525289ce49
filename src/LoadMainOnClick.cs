/*
 * Returns to the main menu on a mouse click in Windows or OSX players, or on a new touch on
 * iPhone, by setting Loading's static target and loading the "Loading" scene. Other platforms,
 * including the editor, get no response.
 */
using UnityEngine;

[System.Serializable]
public class LoadMainOnClick : MonoBehaviour
{
    public void Update() {

    if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
    	if(Input.GetMouseButtonDown(0))
    	{
    		Loading.levelID = -1;
			Loading.levelName = "MainMenu";
    		Application.LoadLevel("Loading");
    	}

    if(Application.platform == RuntimePlatform.IPhonePlayer)
	    if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) {
			Loading.levelID = -1;
			Loading.levelName = "MainMenu";
    		Application.LoadLevel("Loading");
	    }
	}
}
