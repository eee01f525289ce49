/*
 * One view zone of an AI_Range. The zone is centred on the holder and reaches out to this marker:
 * runtimeDistance is the holder-to-marker distance, and angleView is the width of the cone around
 * the direction to the marker (360 for a whole circle). The three anchors that PointInZone
 * compares are kept at the holder's position, facing the marker, with the side anchors turned to
 * the cone's edges. The zone is drawn as a gizmo in the marker's colour while the holder shows its
 * rings.
 */
using UnityEngine;

public class AI_RangeMarker : MonoBehaviour {
	
	public AI_Range holder;
	public Color color;
	public Color colorBack;
	public string zoneName;
	
	public float angleView		=360;
	public float runtimeDistance;
	
	public Transform anchorTarget;
	public Transform anchorLeft;
	public Transform anchorRight;
	
	
	void Awake()
	{
		anchorTarget			=new GameObject("AnchorTarget").transform;
		anchorLeft				=new GameObject("AnchorLeft").transform;
		anchorRight				=new GameObject("AnchorRight").transform;
	}
	
	void Start()
	{
		// The colour given by CreateMarker, which the queries restore when the target leaves.
		colorBack				=color;
		UpdateAnchors();
	}
	
	void Update()
	{
		UpdateAnchors();
	}
	
	public void UpdateAnchors()
	{
		Vector3 origin			=holder.transform.position;
		runtimeDistance			=Vector3.Distance(origin,transform.position);
		
		// Only the yaw changes, because the look point keeps the anchors' own height.
		Vector3 lookPoint		=new Vector3(transform.position.x,origin.y,transform.position.z);
		
		anchorTarget.position	=origin;
		anchorLeft.position		=origin;
		anchorRight.position	=origin;
		
		anchorTarget.LookAt(lookPoint);
		anchorLeft.LookAt(lookPoint);
		anchorRight.LookAt(lookPoint);
		
		// Seen from the marker's direction, the left edge then reads 360 - angleView / 2 and the
		// right edge angleView / 2, so PointInZone's test holds inside the cone.
		anchorLeft.Rotate(0,-angleView/2,0);
		anchorRight.Rotate(0,angleView/2,0);
	}
	
	void OnDrawGizmos()
	{
		if(!holder.showRings) return;
		
		Vector3 origin			=holder.transform.position;
		
		Gizmos.color			=color;
		Gizmos.DrawWireSphere(origin,runtimeDistance);
		
		if(angleView<360)
		{
			Gizmos.DrawLine(origin,origin+anchorLeft.forward*runtimeDistance);
			Gizmos.DrawLine(origin,origin+anchorRight.forward*runtimeDistance);
		}
	}
}
