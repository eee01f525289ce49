/*
 * Root of a biped rig. Holds the settings that its CsBipedBone components read: whether bones are
 * drawn, their colors, and the name prefixes that mark a bone's parent as part of the biped.
 */
using UnityEngine;

public class CsBiped : MonoBehaviour {
	
	public bool showBones			=true;
	public Color colorBone			=Color.white;
	public Color colorSelected		=Color.yellow;
	public string[] boneNamePrefix	=new string[] { "Bip" };
}
