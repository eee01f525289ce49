/*
 * Draws an icon gizmo for a curve control point, unless the controller found under the point's
 * parent has hideGizmos set.
 */
using UnityEngine;

public class ObvobexCurvePoint : MonoBehaviour {
	
	private ObvobexBezierController bc;
	private Color color	= Color.Lerp(Color.white,Color.cyan,0.25f);
	
	
	public Vector3 CurrentPosition
	{
		get
		{
			return transform.position;
		}
	}
	
	void OnDrawGizmos()
	{
		if(bc==null && transform.parent != null)
		{
			// The lookup is cached after the first successful find, so it runs only while no
			// controller is stored.
			bc = transform.parent.GetComponentInChildren(typeof(ObvobexBezierController)) as ObvobexBezierController;
		}

		if(bc != null && bc.hideGizmos == true )return;
		Gizmos.DrawIcon(transform.position, Curve.pathToGizmos +"KLIK_10.tif");
		Gizmos.color=color;
	}
}
