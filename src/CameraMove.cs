/*
 * Fits an orthographic camera to the screen and pans it sideways by touch or left-mouse drag,
 * clamped to the level width that FightGUIScript holds.
 */
using UnityEngine;

[System.Serializable]
public class CameraMove : MonoBehaviour
{
	// Level settings
	private FightGUIScript fightGUI;
	
	// Drag
	private bool dragging = false;
	private float lastX;
	
	public void adjustCamera()
	{
		// Screens taller than 768 pixels show one unit per pixel; smaller screens still show 768
		// units of height.
		if (Screen.height > 768)
		{
			camera.orthographicSize = Screen.height/2;
		}
		else
		{
			camera.orthographicSize = 384;
		}
		
		// Level's bottom left corner at the screen's bottom left
		Vector3 camPos = transform.position;
		// Size 384 on 1024x768 gives x 512 and y 384, which are half the view's width and height,
		// so the view's bottom-left corner sits at the world origin.
		camPos.x = camera.orthographicSize * Screen.width / Screen.height;
		camPos.y = camera.orthographicSize;
		transform.position = camPos;
	}
	
	public void Update()
	{
		// If we are on iPhone
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.touches[0];
				
				if (touch.phase == TouchPhase.Began)
				{
					dragging = true;
					lastX = touch.position.x;
				}
				else if (dragging && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended))
				{
					moveCamera(touch.position.x);
					
					if (touch.phase == TouchPhase.Ended)
						dragging = false;
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				dragging = true;
				lastX = Input.mousePosition.x;
			}
			else if (dragging && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
			{
				// The release frame moves too
				moveCamera(Input.mousePosition.x);
				
				if (Input.GetMouseButtonUp(0))
					dragging = false;
			}
		}
	}
	
	void moveCamera(float x)
	{
		if (fightGUI == null)
			fightGUI = (FightGUIScript)GameObject.FindWithTag("GameManager").GetComponent(typeof(FightGUIScript));
		
		float size = camera.orthographicSize;
		float halfWidth = size * Screen.width / Screen.height;
		
		// Drag left to see further right
		Vector3 camPos = transform.position;
		// Pixels to units: 2*size units span Screen.height pixels, so a 100 px drag to the right
		// at size 384 on a 768 px screen moves the camera 100 units left.
		camPos.x -= (x - lastX) * 2 * size / Screen.height;
		
		// Keep the camera inside the level
		if (camPos.x > fightGUI.levelWidth - halfWidth)
			camPos.x = fightGUI.levelWidth - halfWidth;
		// This clamp runs last, so a level narrower than the view pins the camera at halfWidth.
		if (camPos.x < halfWidth)
			camPos.x = halfWidth;
		
		transform.position = camPos;
		lastX = x;
	}
}
