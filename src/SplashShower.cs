/*
 * Restores a saved screen resolution, or picks one on first run, then loads every image matching
 * searchPattern under path into textures. Update steps current forward every time seconds. OnGUI
 * draws the texture at current, centred on screen. Once current passes the last texture, it draws
 * loadingPic and loads the MainMenu scene, so with no matching files the menu loads at once.
 */
using UnityEngine;
using System.IO;

public class SplashShower : MonoBehaviour {

	private float time2show;

	public float time = 2;

	public Texture2D loadingPic;

	private Texture2D[] textures;

	public string path = string.Empty;

	public string searchPattern = "splash*.jpg";
	
	private int current;
	
	// Use this for initialization
	void Start () {
		time2show = time;

		int resX = SettingsManager.loadResolutionX ();
		int resY = SettingsManager.loadResolutionY ();
		int fullscreen = SettingsManager.loadFullScreen ();

		if (resX == 0 || resX > 1600) {	// БП первый запуск игры или битый реестр
			setResolutionFirstTime();
				} else {
			bool fullScreen = true;

			if(fullscreen == 0){
				fullScreen = false;
			}

			// Only calls SetResolution when the size or fullscreen mode differs from the saved
			// values.
			if(Screen.width != resX || Screen.height != resY || Screen.fullScreen != fullScreen){
				Screen.SetResolution (resX, resY, fullScreen);
			}
			Debug.Log("Setting resolution from here");
		}

		
		string[] imagesPaths;
		// In the Windows player the path is resolved as given; elsewhere it is taken relative to
		// Application.dataPath.
		if (Application.platform == RuntimePlatform.WindowsPlayer){
			imagesPaths = Directory.GetFiles(path, searchPattern, SearchOption.AllDirectories);
		} else {
			imagesPaths = Directory.GetFiles(Application.dataPath+"/"+path, searchPattern, SearchOption.AllDirectories);
		}
		
		textures = new Texture2D[imagesPaths.Length];
		
		int index = 0;
		foreach (var imgPath in imagesPaths) {
			var tex = new Texture2D(4, 4);
			Debug.Log(imgPath);
			FileStream fileStream = new FileStream(imgPath,FileMode.Open,FileAccess.Read);
			byte[] bindata = new byte[fileStream.Length];
			fileStream.Read(bindata,0,(int)fileStream.Length);
			fileStream.Close();
			
			// Load the data into the texture (size is set automatically)
			tex.LoadImage(bindata);
			
			// Assign the created texture
			textures[index] = tex;
			index++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		time2show -= Time.deltaTime;

		if (time2show <= 0) {
			// current is never capped; OnGUI treats any value from textures.Length upward as
			// finished.
			current++;
			time2show = time;
		}
	}
	
	void OnGUI(){
		GUIStyle myStyle = new GUIStyle();
		GUIStyleState st = new GUIStyleState();
		if(current < textures.Length){
			st.background = textures[current];
			myStyle.normal = st;
			// Integer centring: for a 1280-wide screen and an 800-wide texture, x = (1280-800)/2 =
			// 240.
			GUI.Label(new Rect((Screen.width-textures[current].width)/2, (Screen.height-textures[current].height)/2,textures[current].width,textures[current].height),string.Empty, myStyle);
		} else {
			st.background = loadingPic;
			myStyle.normal = st;
			GUI.Label(new Rect((Screen.width-loadingPic.width)/2, (Screen.height-loadingPic.height)/2,loadingPic.width,loadingPic.height),string.Empty, myStyle);
			Application.LoadLevel("MainMenu");
		}
	}

	void setResolutionFirstTime(){
        Debug.Log(Screen.currentResolution.width + "x" + Screen.currentResolution.height);
        // Desktops up to 1280 wide use the desktop resolution itself, saved and set fullscreen.
        if (Screen.currentResolution.width <= 1280){
            SettingsManager.saveResolution(Screen.currentResolution.width, Screen.currentResolution.height);

            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        } else {
            // Wider desktops keep their aspect ratio: 1920x1080 gives about 1.778. The loop takes
            // the first listed mode taller than 600 within 0.01 of it, such as 1280x720. If no
            // mode matches, nothing is saved or set.
            float maxRes = Screen.currentResolution.width;
		    maxRes /= Screen.currentResolution.height;
			
            foreach (var res in Screen.resolutions) {
				if(res.height > 600){
					float testVal = res.width;
					testVal /= res.height;
					
					if (testVal <= maxRes + 0.01 && testVal >= maxRes - 0.01){
                        Debug.Log(res.width + "x" + res.height);
                        SettingsManager.saveResolution(res.width, res.height);
                        Screen.SetResolution(res.width, res.height, true);
                        break;
                    }
                }
            }
           
        }
    }
}
