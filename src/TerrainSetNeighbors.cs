/*
 * Links this GameObject's Terrain to its four neighbouring terrains with Terrain.SetNeighbors.
 * This happens once at Start, and again every physics step while `dinamic` is set. Start must run
 * first because it caches the Terrain reference.
 */
using System;
using UnityEngine;

[Serializable]
public class TerrainSetNeighbors : MonoBehaviour
{
	public Terrain left;
	public Terrain top;
	public Terrain right;
	public Terrain bottom;
	public bool dinamic = false;
	Terrain terr;
	public void  Start (){
		terr = (Terrain)GetComponent(typeof (Terrain));
		SetNeoNeighbors ();	
	}
	
	public void FixedUpdate() {
		if (dinamic)
			SetNeoNeighbors ();
	}
	
	[ContextMenu ("SetNeoNeighbors")]
	public void  SetNeoNeighbors (){
		terr.SetNeighbors(left, top, right, bottom);
	}
	
	public void  Main (){
		new RequireComponent(typeof (Terrain));
	}
}
