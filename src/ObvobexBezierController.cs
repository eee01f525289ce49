/*
 * Builds one Bezier curve from the child objects that carry ObvobexCurvePoint, taken in child
 * order, and samples it into wayPoints: smoothPoints points spread evenly in t from the first
 * control point to the last. The curve is sampled on Awake and again on each RefreshCurve.
 * Control points can be added at runtime, the curve can be inverted, and the wayPoints can be
 * pushed into a LineRenderer on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObvobexBezierController : MonoBehaviour {
	
	public int smoothPoints		=20;
	public bool hideGizmos		=false;
	public Vector3[] wayPoints	=new Vector3[0];
	
	
	void Awake()
	{
		RefreshCurve();
	}
	
	public void RefreshCurve()
	{
		List<Transform> points	=GetControlPoints();
		int count				=points.Count;
		
		if(count==0)
		{
			wayPoints			=new Vector3[0];
			return;
		}
		
		Vector3[] positions		=new Vector3[count];
		for(int i=0;i<count;i++)
		{
			positions[i]		=points[i].position;
		}
		
		if(count==1)
		{
			wayPoints			=positions;
			return;
		}
		
		wayPoints				=new Vector3[smoothPoints];
		float lastIndex			=smoothPoints-1;
		
		for(int i=0;i<smoothPoints;i++)
		{
			wayPoints[i]		=GetCurvePoint(positions,i/lastIndex);
		}
	}
	
	// De Casteljau: repeated blending of neighbouring points gives the Bernstein polynomial of
	// degree count-1 at t. At t 0 and 1 the result is exactly the first and the last point.
	Vector3 GetCurvePoint(Vector3[] positions, float t)
	{
		int count				=positions.Length;
		Vector3[] temp			=new Vector3[count];
		
		for(int i=0;i<count;i++)
		{
			temp[i]				=positions[i];
		}
		
		for(int level=count-1;level>0;level--)
		{
			for(int i=0;i<level;i++)
			{
				temp[i]			=(1-t)*temp[i]+t*temp[i+1];
			}
		}
		
		return temp[0];
	}
	
	List<Transform> GetControlPoints()
	{
		List<Transform> points	=new List<Transform>();
		int count				=transform.childCount;
		
		for(int i=0;i<count;i++)
		{
			Transform child		=transform.GetChild(i);
			if(child.GetComponent<ObvobexCurvePoint>()!=null)
			{
				points.Add(child);
			}
		}
		
		return points;
	}
	
	public void AddCurvePointDuringRuntime(Vector3 position)
	{
		Transform point			=new GameObject("CurvePoint",typeof(ObvobexCurvePoint)).transform;
		point.position			=position;
		point.parent			=transform;
	}
	
	public void InvertCurve()
	{
		// Detached points come back in reverse order, each one appended as the last child.
		List<Transform> points	=GetControlPoints();
		int count				=points.Count;
		
		for(int i=0;i<count;i++)
		{
			points[i].parent	=null;
		}
		
		for(int i=count-1;i>=0;i--)
		{
			points[i].parent	=transform;
		}
		
		System.Array.Reverse(wayPoints);
	}
	
	public void RefreshLineRenderers()
	{
		LineRenderer lineRenderer	=GetComponent<LineRenderer>();
		
		if(lineRenderer!=null)
		{
			int count				=wayPoints.Length;
			lineRenderer.SetVertexCount(count);
			
			for(int i=0;i<count;i++)
			{
				lineRenderer.SetPosition(i,wayPoints[i]);
			}
		}
	}
}
