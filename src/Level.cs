/*
 * Draws editor gizmos for a level while isActive is set. They are a white outline of the level's
 * size in the object's local space, plus a selection rectangle anchored at mousePosition. The
 * rectangle's size is the difference between the two selection corners.
 */
using UnityEngine;

public class Level : MonoBehaviour 
{
	// Public member data
	public Material levelMaterial;
	public bool isActive = false;
	public Vector2 levelSize = new Vector2(3072,768);
	public Vector2 selectionTop = new Vector2(0,0);
	public Vector2 selectionButtom = new Vector2(0,0);
	public Vector3 mousePosition = new Vector3(0,0,0);
	
	// Constructor
	public Level() 
	{
		
	}
	
	// Use this to draw the gizmos
	void OnDrawGizmos()
	{
		if(isActive)
		{
			Gizmos.color = new Color(1,1,1,1);
			var transformBackup = transform;
			// Outline corners are local (0,0), (levelSize.x,0), (0,levelSize.y) and levelSize. The
			// default 3072 by 768 rectangle therefore starts at the object's origin and follows
			// its position, rotation and scale.
			Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(0,0,0)), transformBackup.TransformPoint(new Vector3(levelSize.x,0,0)));
			Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(0,0,0)), transformBackup.TransformPoint(new Vector3(0,levelSize.y,0)));
			Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(0,levelSize.y,0)), transformBackup.TransformPoint(new Vector3(levelSize.x,levelSize.y,0)));
			Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(levelSize.x,levelSize.y,0)), transformBackup.TransformPoint(new Vector3(levelSize.x,0,0)));
			
			// Equal corners mean no selection. Example: top (10,20), bottom (110,70) and
			// mousePosition (5,5) give a rectangle from (5,5) to (105,55).
			if(selectionTop != selectionButtom)
			{
				Gizmos.color = new Color(1f,1f,1f,1f);
				var selectionStart = mousePosition;
				var selectionEnd = mousePosition + new Vector3(selectionButtom.x-selectionTop.x, selectionButtom.y-selectionTop.y, 0);
				Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(selectionStart.x ,selectionStart.y,0)), transformBackup.TransformPoint(new Vector3(selectionStart.x ,selectionEnd.y)));
				Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(selectionStart.x ,selectionStart.y,0)), transformBackup.TransformPoint(new Vector3(selectionEnd.x ,selectionStart.y)));
				Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(selectionStart.x ,selectionEnd.y,0)), transformBackup.TransformPoint(new Vector3(selectionEnd.x ,selectionEnd.y)));
				Gizmos.DrawLine(transformBackup.TransformPoint(new Vector3(selectionEnd.x ,selectionStart.y,0)), transformBackup.TransformPoint(new Vector3(selectionEnd.x ,selectionEnd.y)));
			}
		}
	}
}
