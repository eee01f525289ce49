/*
 * Hides a GameObject and its descendants in the editor's Hierarchy window and unhides them when
 * play starts. In edit mode, Reset gives each direct child this component and hides the object.
 * RestoreEditing, also offered in the context menu, clears the flags down the tree.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class TakeYourHandOFF : MonoBehaviour
{
	public void  Start (){
		if (!Application.isPlaying)
			Reset ();
		else
			RestoreEditing ();
	}
	
	[ContextMenu ("Restore Editing Mode")]
	public void  RestoreEditing (){
		gameObject.hideFlags = HideFlags.None;
		int count = transform.childCount;
		for (int i = 0; i < count;i++)
			 ((TakeYourHandOFF)transform.GetChild (i).gameObject.GetComponent(typeof (TakeYourHandOFF))).RestoreEditing ();
	}
	
	public void  Reset (){
		int count = transform.childCount;
		for (int i = 0; i < count;i++)
			if (transform.GetChild (i).GetComponent(typeof (TakeYourHandOFF)) == null)
				transform.GetChild (i).gameObject.AddComponent(typeof (TakeYourHandOFF));
			else
				transform.GetChild (i).gameObject.hideFlags =  HideFlags.HideInHierarchy;
		gameObject.hideFlags = HideFlags.HideInHierarchy;
	}
	
	public void  Main (){
	}
}
