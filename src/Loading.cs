/*
 * Shows guiTex centred on screen and loads the level named by the static fields, which callers set
 * before loading this scene.
 */
using UnityEngine;

[System.Serializable]
public class Loading : MonoBehaviour
{
    public Texture2D guiTex;
	public static int levelID;
	public static string levelName = "";
	public void OnGUI() {
        GUIStyle style = new GUIStyle(); 
        GUIStyleState state = new GUIStyleState();
        state.background = guiTex;
        style.normal = state;
        GUI.Label(new Rect((Screen.width - guiTex.width) / 2,(Screen.height - guiTex.height) / 2, guiTex.width, guiTex.height),"",style);
		// A levelID of -1 means load by levelName instead of by index.
		if(levelID!=-1)
	        Application.LoadLevel(levelID);
        else
        	Application.LoadLevel(levelName);
    }
}
