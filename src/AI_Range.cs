/*
 * Marks out view zones around an object and reports which of them currently hold a target.
 * CreateMarker adds child markers, each placed one step further forward and given a colour and a
 * zone name by its order. Both query methods first turn each marker's anchorTarget towards the
 * target. They then run PointInZone, on the target's position or on corners of its child meshes,
 * and recolour the marker by the result. PointInZone checks distance first, then checks the angle
 * by briefly reparenting the marker's anchors under a temporary object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Range : MonoBehaviour {
	
	public bool showRings	=true;
	public List<AI_RangeMarker> markersComponents = new List<AI_RangeMarker>();
	
	
	// This function create marker
	public void CreateMarker()
	{
		// The new marker starts at the holder's position and rotation, so the forward step below
		// runs along the holder's facing.
		Transform trsMarker		= new GameObject("RangeMarker",typeof(AI_RangeMarker)).transform;
		trsMarker.rotation		= transform.rotation;
		trsMarker.position		= transform.position;
		
		AI_RangeMarker mrk		= trsMarker.GetComponent<AI_RangeMarker>();	// Reference to component AI_RangeMarker
		mrk.holder				= this;
		
		// The marker count taken before adding picks both the colour and the zone number, so the
		// first marker is red and named "Zone 0", and every marker past the sixth is gray.
		int count				= markersComponents.Count;
		
		switch(count)
		{
			case 0: 
				mrk.color=Color.red;
			break;
			case 1:
				mrk.color=Color.yellow;
			break;
			case 2: 
				mrk.color=Color.green;
			break;
			case 3:
				mrk.color=Color.blue;
			break;
			case 4:
				mrk.color=Color.cyan;
			break;
			case 5:
				mrk.color=Color.magenta;
			break;
			default:
				mrk.color=Color.gray;
			break;
		}
		
		mrk.zoneName		="Zone "+count;
		
		markersComponents.Add(mrk);
		// The step uses the count after adding and is measured in the holder's space. For example,
		// the third marker (count 2) is green, named "Zone 2" and placed 3 units ahead of the
		// holder.
		trsMarker.Translate(Vector3.forward*markersComponents.Count,transform);
		trsMarker.parent	=transform;
	}
	
	// This function calculates whether target is in zone or not and returns a list of names of the zones which contain the target
	public List<string> ObjectInZoneSimple(Transform target)
	{
		int count				=markersComponents.Count;
		List<string> zones		=new List<string>();
		
		for(int i=0;i<count;i++)
		{
			AI_RangeMarker marker					=markersComponents[i];
			// Only the yaw changes, because the look point keeps the anchor's own height.
			// PointInZone compares this rotation with the side anchors.
			marker.anchorTarget.LookAt(new Vector3(	// Make anchor look at target
				target.position.x,
				marker.anchorTarget.position.y,
				target.position.z));
			
			
			if(PointInZone(target.position,marker))
			{
				// A marker holding the target turns magenta until a later query finds it outside,
				// which restores colorBack.
				marker.color	=Color.magenta;
				
				zones.Add(marker.zoneName);
			}
			else
			{
				marker.color	=marker.colorBack;
			}
		}
		
		return zones;
	}
	
	public List<string> ObjectInZoneBoxed(Transform target)
	{
		int count				=markersComponents.Count;
		List<string> zones		=new List<string>();

		for(int i=0; i<count; i++)
		{
			AI_RangeMarker marker					=markersComponents[i];
			marker.anchorTarget.LookAt(new Vector3(	// Make anchor look at target
				target.position.x,
				marker.anchorTarget.position.y,
				target.position.z));
			
			
			if(BoxInZone(target,marker))
			{
				marker.color	=Color.magenta;
				zones.Add(marker.zoneName);
			}
			else
			{
				marker.color	=marker.colorBack;
			}
		}
		
		return zones;
	}
	
	// Helper function for selecting ObjectInZoneBoxed();
	bool BoxInZone(Transform target, AI_RangeMarker marker)
	{
		// Only the max and min corners of each child mesh's bounds are tested, mapped through the
		// target's transform. The first corner found inside ends the search, and a target with no
		// meshes is never in a zone.
		MeshFilter[] filters	=target.gameObject.GetComponentsInChildren<MeshFilter>();
		int filter_count		=filters.Length;
		
		for(int i=0;i<filter_count;i++)
		{
			Bounds bound		=filters[i].mesh.bounds;
			Vector3 point		=target.TransformPoint(bound.max);
			if(PointInZone(point,marker))
			{
				return true;
			}
			point				=target.TransformPoint(bound.min);
			if(PointInZone(point,marker))
			{
				return true;
			}
		}
		
		return false;
	}
	
	// Function for detecting whether point is in zone or not
	bool PointInZone(Vector3 point, AI_RangeMarker marker)
	{
		// Calculating distance
		if(Vector3.Distance(marker.anchorTarget.position,point)>marker.runtimeDistance) return false;
		
		// If angle is equal to 360 then radius is the choice
		if((marker.angleView)== 360f) return true;
		// If angle is not 360 then calculate whether point is in angle
		else
		{
			// Set-up marker's anchors
			GameObject tmpAnchor	=new GameObject();
			// The temporary anchor sits on anchorTarget and faces the marker, so after
			// reparenting, each anchor's local yaw is measured from the marker's direction.
			Transform trsAnchor		=tmpAnchor.transform;
			Transform trsTarget		=marker.anchorTarget;
			
			trsAnchor.position		=marker.anchorTarget.position;
			trsAnchor.LookAt		(marker.transform);
			
			marker.anchorRight.parent=trsAnchor;
			marker.anchorLeft.parent =trsAnchor;
			trsTarget.parent		 =trsAnchor;
			
			// Both branches detach the three anchors and destroy the temporary object before
			// returning, so each call leaves the marker's hierarchy as it found it.
			if(trsTarget.localEulerAngles.y>marker.anchorLeft.localEulerAngles.y ||trsTarget.localEulerAngles.y<marker.anchorRight.localEulerAngles.y)
			{
				trsTarget.parent=null;
				marker.anchorRight.parent=null;
				marker.anchorLeft.parent =null;
				Destroy(tmpAnchor);
				
				return true;
			}
			else
			{
				trsTarget.parent=null;
				marker.anchorRight.parent=null;
				marker.anchorLeft.parent =null;
				Destroy(tmpAnchor);
				
				return false;
			}
		}
	}
}
