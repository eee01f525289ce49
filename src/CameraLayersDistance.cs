/*
 * Pushes per-layer cull distances to the attached camera on Awake, or whenever UpdateLayers is
 * called, and answers whether the camera's culling mask includes a given layer.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraLayersDistance : MonoBehaviour {

	public float[]					layerCullDistances;
	
	void Awake()
	{
		UpdateLayers();
	}
	
	public void UpdateLayers()
	{
		// A null array leaves the camera's current distances as they are.
		if(layerCullDistances==null)
		{
			return;
		}
		else
		{
			camera.layerCullDistances	=layerCullDistances;
		}
	}
	
	LayerMask CampareLayers(LayerMask mask)
	{
		LayerMask outResult	=camera.cullingMask;
		
		for(int i=0;i<32;i++)
		{
			// Each test checks one bit. OR-ing in bit i leaves the mask unchanged only when that
			// bit is already set.
			if(mask ==(mask|(1<<i)))									// Mask has a layer
			{
				if(outResult !=(outResult|(1<<i)))						// Cam does not have a layer
				{
					outResult			+=(int)Mathf.Pow(2,i);	// Let's add it
				}
			}
			else if(outResult==(outResult|(1<<i)))						// Mask does not have, but cam has a layer
			{
				outResult				-=(int)Mathf.Pow(2,i);	// Let's remove a layer
			}
		}
		return outResult;
	}
	
	/// <summary>
	/// Determines whether specified layer is contained in this instance.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has layer the specified layerID; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='layerID'>
	/// Layer Mask
	/// </param>
	public bool HasLayer(int layerID)
	{
		
		
		// For example, a cullingMask of 5 (layers 0 and 2) with layerID 2 gives 5|4 = 5, so the
		// method returns true. With layerID 1 it gives 5|2 = 7, so it returns false.
		if(camera.cullingMask		==(camera.cullingMask|(1<<layerID)))
		{
			return true;
		}
		else return false;
	}
	
	public bool HasLayer(string layerName)
	{
		// The name is turned into a layer index and then tested with the same bit check as the
		// integer overload.
		int layer					=LayerMask.NameToLayer(layerName);
		if(camera.cullingMask		==(camera.cullingMask|(1<<layer)))
		{
			return true;
		}
		else return false;
	}
}
