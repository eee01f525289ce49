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
	public Vector2 selectionTop = Vector2.zero;
	public Vector2 selectionButtom = Vector2.zero;
	public Vector3 mousePosition = Vector3.zero;
	
	// Constructor
	public Level() 
	{
		
	}
	
	// Use this to draw the gizmos
	void OnDrawGizmos()
	{
		if(isActive)
		{
			Gizmos.color = Color.white;
			// Outline corners are local (0,0), (levelSize.x,0), (0,levelSize.y) and levelSize. The
			// default 3072 by 768 rectangle therefore starts at the object's origin and follows
			// its position, rotation and scale.
			Gizmos.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(new Vector3(levelSize.x,0,0)));
			Gizmos.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(new Vector3(0,levelSize.y,0)));
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(0,levelSize.y,0)), transform.TransformPoint(new Vector3(levelSize.x,levelSize.y,0)));
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(levelSize.x,levelSize.y,0)), transform.TransformPoint(new Vector3(levelSize.x,0,0)));
			
			// Equal corners mean no selection. Example: top (10,20), bottom (110,70) and
			// mousePosition (5,5) give a rectangle from (5,5) to (105,55).
			if(selectionTop != selectionButtom)
			{
				Gizmos.color = Color.white;
				var selectionEnd = mousePosition + new Vector3(selectionButtom.x-selectionTop.x, selectionButtom.y-selectionTop.y, 0);
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(mousePosition.x ,mousePosition.y,0)), transform.TransformPoint(new Vector3(mousePosition.x ,selectionEnd.y)));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(mousePosition.x ,mousePosition.y,0)), transform.TransformPoint(new Vector3(selectionEnd.x ,mousePosition.y)));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(mousePosition.x ,selectionEnd.y,0)), transform.TransformPoint(new Vector3(selectionEnd.x ,selectionEnd.y)));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(selectionEnd.x ,mousePosition.y,0)), transform.TransformPoint(new Vector3(selectionEnd.x ,selectionEnd.y)));
			}
		}
	}
}
