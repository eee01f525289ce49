/*
 * Wraps a ObvobexBezierController so callers can add, remove and find control points, refresh or
 * invert the curve, and measure its length. After every call that changes the controller,
 * curvePoints is read again from the controller's wayPoints, so the wrapper's copy of the smoothed
 * points keeps up with it. curveLength is filled once in the constructor. It changes only when
 * GetCurveLength is called with true.
 */
using System;
using UnityEngine;
using System.IO;

public class Curve : IDisposable {
	
	private ObvobexBezierController curveController;
	public float curveLength;
	public Vector3[] curvePoints;
	protected bool disposed;

	private static string _pathToGizmos = string.Empty;
	public static string pathToGizmos
	{
		get
		{
			// The path is built on first use, with the platform's directory separator appended
			// after the folder name.
			if (_pathToGizmos == string.Empty) 
			{		
				_pathToGizmos = "Obvobex" + Path.DirectorySeparatorChar;
			}
			return _pathToGizmos;
		}
	}
	
	public Curve(GameObject curveObject)
	{
		curveController						=curveObject.GetComponent<ObvobexBezierController>();
		// The length is measured from the controller's wayPoints before curvePoints is assigned.
		GetCurveLength(true);
		curvePoints						=curveController.wayPoints;
	}
	
	public void Dispose()
	{
		// A second Dispose does nothing. After the first one, the controller reference is gone and
		// other members can no longer reach it.
		if(disposed)
			return;
		disposed			=true;
		curvePoints			=null;
		curveController		=null;
	}
	
	public int GetCurveControlPointsCount()
	{
		return curveController.transform.GetComponentsInChildren<ObvobexCurvePoint>().Length;
	}
	
	public int GetCurveSmoothPointsCount()
	{
		return curveController.wayPoints.Length;
	}
	 
	public void RefreshCurve()
	{
		curveController.RefreshCurve();
		curvePoints						=curveController.wayPoints;
	}
	
	public void AddCurveControlPoint(Vector3 postion, bool refreshCarve)
	{
		curveController.AddCurvePointDuringRuntime(postion);
		if (refreshCarve)
		{
			curveController.RefreshCurve(); 
		}
		curvePoints						=curveController.wayPoints;
	}
	
	public void RemoveCurveControlPoint(int indexOfPoint, bool refreshCarve)
	{
		int count							=curveController.transform.GetComponentsInChildren<ObvobexCurvePoint>().Length;
		// Indexes outside the count of ObvobexCurvePoint children are ignored. A valid index
		// removes the transform's child at that position.
		if(indexOfPoint<0||  indexOfPoint>=count)
		{
			return;
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(curveController.
				transform.GetChild(indexOfPoint).gameObject);
			if (refreshCarve)
			{
				curveController.RefreshCurve(); 
			}
			curvePoints						=curveController.wayPoints;
		}
	}

	public void RefreshLineRenderers()
	{
		curveController.RefreshLineRenderers();
		curvePoints						=curveController.wayPoints;
	}
	
	public GameObject GetNearestControlPoint(Vector3 position)
	{
		ObvobexCurvePoint[] points			=curveController.transform.GetComponentsInChildren<ObvobexCurvePoint>();
		int count							=points.Length;
		// A point counts only if it is closer than this starting distance, so null is returned
		// when there are no points or none lies within 10000 units.
		float lastDistance					=10000.0f;
		GameObject lastNearest				=null;
		
		for(int i=0;i<count;i++)
		{
			float distance					=Vector3.Distance(position,points[i].transform.position);
			
			if(distance<lastDistance)
			{
				lastDistance				=distance;
				lastNearest					=points[i].gameObject;
			}
		}
		
		return lastNearest;
	}
	
	public int GetNearestCurvePoint(Vector3 position)
	{
		Vector3[] points					=curveController.wayPoints;
		int count							=points.Length;
		float lastDistance					=100000.0f;
		// The method returns -1 when there are no wayPoints or none lies within 100000 units.
		int lastNearest						=-1;
		
		for(int i=0;i<count;i++)
		{
			float distance					=Vector3.Distance(position,points[i]);
			
			if(distance<lastDistance)
			{
				lastDistance				=distance;
				lastNearest					=i;
			}
		}
		
		return lastNearest;
	}
	
	public int GetNearestCurveSmoothPoint(float position)
	{
		float smoothPointRatio				=(1f/curveController.wayPoints.Length);
		
		return (int)(position*smoothPointRatio);
	}
	
	public void InvertCurve()
	{
		curveController.InvertCurve();
		curvePoints						=curveController.wayPoints;
	}
	
	public float GetCurveLength(bool calculateAgain)
	{
		if(!calculateAgain)
			return curveLength;
		
		// The length is the sum of the straight segments between consecutive smoothed points. For
		// example, (0,0,0), (3,0,0) and (3,4,0) give 3 + 4 = 7. With fewer than two points, the
		// loop does not run and the length is 0.
		Vector3[] points					=curveController.wayPoints;
		int pointsCountMinusOne				=points.Length-1;
		curveLength							=0;
		
		for(int i=0;i<pointsCountMinusOne;i++)
		{
			curveLength						+=Vector3.Distance(points[i],points[i+1]);
		}
		
		return curveLength;
	}
}
