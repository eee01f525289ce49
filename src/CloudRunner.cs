/*
 * Moves a cloud right at a speed set once from its mesh size, wrapping it back to the left after
 * it passes the level width.
 */
using UnityEngine;

public class CloudRunner : MonoBehaviour 
{
	private float cloudSqure;
	private float width;
	private float moveSpeed;
	
	// Constant
	private float levelWidth = 3072;
	private float maxSpeed = 80;
	private float minSpeed = 30;
	private float sqMax = 50000;
	private float sqMin = 500;
	
	// Use this for initialization
	void Start () 
	{
		var vertice = gameObject.GetComponent<MeshFilter>().sharedMesh.vertices[3];

		cloudSqure = vertice.x*vertice.y;
		width = vertice.x;
		// Speed is a + b / area, giving 30 at area 50000 and 80 at area 500, so smaller clouds
		// move faster; an area of 5000 gives about 34.5. Area is x times y of vertex 3 of the
		// shared mesh.
		var areaFactor = sqMax*sqMin*(maxSpeed-minSpeed)/(sqMax-sqMin);
		var baseSpeed = minSpeed-areaFactor/sqMax;
		moveSpeed = baseSpeed+areaFactor/cloudSqure;
	}
	
	void Update () 
	{
		Vector3 tempPosition = transform.position;
		tempPosition.x+=(moveSpeed)*Time.deltaTime;
		// Past the parent's x plus 3072, the cloud restarts one width left of the parent's x.
		if(tempPosition.x>(levelWidth+transform.parent.position.x))
		{
			tempPosition.x = -width+transform.parent.position.x;
		}
		transform.position = tempPosition;
	}
}
