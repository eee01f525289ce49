using UnityEngine;

[System.Serializable]
public class ComicScript : MonoBehaviour
{
	// List of frames
	public Transform[] frames;
	
	// Index
	private PackedSprite[] anims;
	
	private bool showNext = true;
	private int curFrame = -1;
	
	private Vector3 pos;
	private Vector3 scale;
	
	private Vector3 posSpd;
	private Vector3 scaleSpd;
	
	// Move to strecth time
	private float moveToTime = 0.5f;
	
	private float showTime = 2;
	private float leftToShow;
	
	// for shoeing
	public float finalShowTime = 2;
	
	public void Start()
	{
		anims = new PackedSprite[frames.Length];
	
		for (int i = 0; i < frames.Length; i++)
		{		
			anims[i] = (PackedSprite)frames[i].gameObject.GetComponent(typeof(PackedSprite));
		
			Vector3 framePos = frames[i].position;
			framePos.z = -i;
			frames[i].position = framePos;
			
			frames[i].gameObject.active = false;
		}
	}
	
	public void Update()
	{
		if (showNext == true && curFrame < frames.Length - 1)
		{
			showNext = false;
		
			// Add new frame		
			curFrame++;	
		
			// Show it		
			frames[curFrame].active = true;
		
			// Save all we need to animate it
			pos = frames[curFrame].position;
			scale = frames[curFrame].localScale;
			
			// Set normall(1, 1, 1) scale
			frames[curFrame].localScale = Vector3.one;
			
			// Экран может быть уже чем 768 (Это видно на динимикал скролинг)					
			
			// Set center x position
			Vector3 framePos = frames[curFrame].position;
			framePos.x = ((0-anims[curFrame].width)/2);
			frames[curFrame].position = framePos;
			
			// Set center y position
			framePos = frames[curFrame].position;
			framePos.y = ((0-anims[curFrame].height)/2);
			frames[curFrame].position = framePos;
			
			// Calculate Speed of scaling deltaScale/moveToTime
			scaleSpd = (Vector3.one - scale) / moveToTime;
			
			// Calculate speed of position
			posSpd = (frames[curFrame].position - pos) / moveToTime;
			
			leftToShow = showTime;
		}   	
		
		if (curFrame >= frames.Length-1 && showNext == true || frames.Length == 0 || frames == null)
		{            
			finalShowTime -= Time.deltaTime;
			
			if (finalShowTime < 0)
			{	
					
				Loading.levelID = Application.loadedLevel + 1;
				
				// Menu
				Application.LoadLevel("Loading");
			}
		}   	
		
		// Scale and move frame
		if (showNext == false)
		{
			// Wait some time
			if (leftToShow == 0)
			{							
				// Scale
				frames[curFrame].localScale -= scaleSpd*Time.deltaTime;
				
				// Move
				frames[curFrame].position -= posSpd*Time.deltaTime;
				
				// When finished - stop						
				if (frames[curFrame].localScale.x <= scale.x)
				{							
					// Final Animation stretch
					frames[curFrame].localScale = scale;
					frames[curFrame].position = pos;
					showNext = true;
				}
			}
			else
			{
				leftToShow -= Time.deltaTime;
			
				if (leftToShow < 0)
					leftToShow = 0;
			}
		}  
		
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			if (Input.GetMouseButtonDown (0))
	    	{	    		
	    		// So we may load it in any level
	    		Loading.levelID = Application.loadedLevel + 1;
	    		
	    		// Menu
	    		Application.LoadLevel("Loading");
	    	}
		}
		
		// If we are on iPhpone (8 == iPhone)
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
