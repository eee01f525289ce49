/*
 * Draws editor gizmos for bones of a CsBiped found on the transform's root: a small sphere at the
 * bone and a line to its parent. It uses the biped's bone color, or its selected color when the
 * object is selected, and draws only while showBones is on. FindBiped caches the biped and decides
 * once whether this bone is drawn; a bone with no biped on its root removes this component.
 */
using UnityEngine;

public class CsBipedBone : MonoBehaviour {
 	
	public CsBiped biped;

	public bool containBip = false;
	public bool drawLine = true;
	
	void OnDrawGizmos()
	{
		FindBiped();

		if (!biped)
		{
			DestroyImmediate(this);
			return;
		}
		
		if (!biped.showBones)
			return;
		
		Gizmos.color = biped.colorBone;

		DrawSingleBone(transform);
	}
	
	
	void OnDrawGizmosSelected()
	{
		FindBiped();
		
		if (!biped)
		{
			DestroyImmediate(this);
			return;
		}
		
		if (!biped.showBones)
			return;
		
		Gizmos.color = biped.colorSelected;	
		DrawSingleBone(transform);
	}	
	
	void DrawSingleBone (Transform bone)
	{
		if ( containBip)
		{
			// A bone within 0.1 of its parent gets a half-size sphere, radius 0.005 instead of
			// 0.01.
			if (Vector3.Distance(bone.position,bone.parent.position) < 0.1f)
			{
				Gizmos.DrawSphere(bone.position, 0.005f);
			}
			else
			{
				Gizmos.DrawSphere(bone.position, 0.01f);
			}
			
			if (drawLine)
			{
				Gizmos.DrawLine(bone.position, bone.parent.position);
			}
		}
	}
	
	void DrawSingleBoneWired (Transform bone)
	{
		if ( containBip)
		{
			if (Vector3.Distance(bone.position,bone.parent.position) < 0.1f)
			{
				Gizmos.DrawWireSphere(bone.position, 0.005f);
			}
			else
			{
				Gizmos.DrawWireSphere(bone.position, 0.01f);
			}
			
			if (drawLine)
			{
				Gizmos.DrawLine(bone.position, bone.parent.position);
			}
		}
	}
	
	
	CsBiped FindBiped()
	{
		if (biped!=null) {
			return biped;
		}		
		
		biped = transform.root.GetComponent<CsBiped>();
		
		// An object whose name contains "Footsteps" draws no line to its parent.
		drawLine = !gameObject.name.Contains("Footsteps");

		if (!biped) {
			return biped;
		}

		containBip = false;
		// A bone is drawn only if its parent's name contains a non-empty entry of boneNamePrefix;
		// this check runs only on the lookup that first finds the biped.
		foreach (string boneName in biped.boneNamePrefix) {
			if (!string.IsNullOrEmpty(boneName) && transform.parent.gameObject.name.Contains(boneName)) {
				containBip = true;
				break;
			}
		}

		return biped;
	}	
	
	
}
