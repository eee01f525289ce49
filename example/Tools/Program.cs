// Does the callers' and the editor's part for the tool kit (curve, interpolator, view zones, camera
// layers) and the editor helpers (gizmo drawers, TakeYourHandOFF, TerrainSetNeighbors), and prints
// what comes back. Objects are built in code, one scene for play mode and one for edit mode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// A caller of the interpolator: the interpolator's Awake puts itself into speed.
public class Mover : MonoBehaviour
{
	public ObvobexInterpolator speed;
	public float value;

	/// <summary>
	/// Runs once per host frame, so value holds the latest sample when Main reads it after
	/// Host.Frames.
	/// </summary>
	void Update()
	{
		value = speed.EvaluateAutomatically();
	}
}

public static class Program
{
	/// <summary>
	/// Kept static so Main can inspect the objects after Host.Load has run Play or Edit.
	/// </summary>
	static GameObject curve, mover, guard, target, cam, level, biped, terrain, hands;

	static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.position = position;
		// The position is set first as a world position and only then is the parent assigned,
		// unlike the player's Obj.
		go.transform.parent = parent ? parent.transform : null;
		return go;
	}

	static void Play()
	{
		curve = Make("Curve", null, Vector3.zero, typeof(ObvobexBezierController), typeof(LineRenderer));
		curve.GetComponent<ObvobexBezierController>().smoothPoints = 5;
		// Three control points as children of the curve, forming an arch: (0, 0), (2, 2), (4, 0).
		Make("P0", curve, new Vector3(0, 0, 0), typeof(ObvobexCurvePoint));
		Make("P1", curve, new Vector3(2, 2, 0), typeof(ObvobexCurvePoint));
		Make("P2", curve, new Vector3(4, 0, 0), typeof(ObvobexCurvePoint));

		mover = Make("Mover", null, Vector3.zero, typeof(Mover), typeof(ObvobexInterpolator));
		var interpolator = mover.GetComponent<ObvobexInterpolator>();
		interpolator.target = mover.GetComponent<Mover>();
		// fieldName must match the Mover field that receives the interpolator.
		interpolator.fieldName = "speed";
		// Keys rise from 0 at time 0 to 2 at time 0.5 and back to 0 at time 1.
		interpolator.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 2), new Keyframe(1, 0));
		// A second interpolator with no target or field.
		Make("Loose", null, Vector3.zero, typeof(ObvobexInterpolator));

		guard = Make("Guard", null, Vector3.zero, typeof(AI_Range));
		var range = guard.GetComponent<AI_Range>();
		for (int i = 0; i < 3; i++)
			range.CreateMarker();
		// Three markers are created; only the third gets a 90-degree view angle.
		range.markersComponents[2].angleView = 90;
		// The target starts 1.5 in front on z. Its child box spans x and z from −0.5 to 0.5 around
		// it.
		target = Make("Target", null, new Vector3(0, 0, 1.5f));
		Make("Box", target, target.transform.position, typeof(MeshFilter)).GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, 0.5f) } };

		cam = Make("Camera", null, Vector3.zero, typeof(Camera), typeof(CameraLayersDistance));
		// The mask holds layers 0 and 8: 1 | 256 = 257.
		cam.GetComponent<Camera>().cullingMask = 1 << 0 | 1 << 8;
		// One distance per layer (32); only layer 8 gets 50, the rest stay 0.
		var distances = new float[32];
		distances[8] = 50;
		cam.GetComponent<CameraLayersDistance>().layerCullDistances = distances;

		level = Make("Level", null, Vector3.zero, typeof(Level));
		var l = level.GetComponent<Level>();
		l.isActive = true;
		l.levelSize = new Vector2(4, 2);
		l.selectionButtom = new Vector2(1, 1);
		l.mousePosition = new Vector3(1, 0.5f, 0);

		biped = Make("Bip01", null, Vector3.zero, typeof(CsBiped));
		// Pelvis and Footsteps are children of Bip01, and Spine is a child of Pelvis; "Stray" is a
		// bone with no biped above it.
		var pelvis = Make("Bip01 Pelvis", biped, new Vector3(0, 1, 0), typeof(CsBipedBone));
		Make("Bip01 Spine", pelvis, new Vector3(0, 1.08f, 0), typeof(CsBipedBone));
		Make("Bip01 Footsteps", biped, new Vector3(0, -0.5f, 0), typeof(CsBipedBone));
		Make("Stray", null, Vector3.zero, typeof(CsBipedBone));

		terrain = Make("Terrain", null, Vector3.zero, typeof(Terrain), typeof(TerrainSetNeighbors));
		var neighbors = terrain.GetComponent<TerrainSetNeighbors>();
		neighbors.left = Make("West", null, Vector3.zero, typeof(Terrain)).GetComponent<Terrain>();
		neighbors.top = Make("North", null, Vector3.zero, typeof(Terrain)).GetComponent<Terrain>();
		// Only left and top are set here; right is assigned later in Main.
		neighbors.dinamic = true;
	}

	static void Edit()
	{
		hands = Make("Hands", null, Vector3.zero, typeof(TakeYourHandOFF));
		// Hands > Palm > Finger, three levels deep.
		Make("Finger", Make("Palm", hands, Vector3.zero), Vector3.zero);
	}

	static string Names(IEnumerable<string> names) { return "[" + string.Join(", ", names) + "]"; }

	public static void Main()
	{
		// Prefs go to a file in the temp folder, separate from the player's PlayerPrefs.txt.
		Host.Reset(Path.Combine(Path.GetTempPath(), "Tools-PlayerPrefs.txt"));
		Host.scenes.Add(new KeyValuePair<string, Action>("Play", Play));
		Host.scenes.Add(new KeyValuePair<string, Action>("Edit", Edit));
		Host.Load("Play");
		// One frame runs before anything is inspected, so the components' start-up has happened.
		Host.Frame();

		Console.WriteLine("-- Curve");
		var c = new Curve(curve);
		Console.WriteLine("control points " + c.GetCurveControlPointsCount() + ", smooth points " + c.GetCurveSmoothPointsCount() + ", length " + c.curveLength.ToString("F3"));
		Console.WriteLine("smooth points " + Names(c.curvePoints.Select(p => p.ToString())));
		Console.WriteLine("nearest control point to (3, 1) " + c.GetNearestControlPoint(new Vector3(3, 1, 0)).name + ", nearest curve point " + c.GetNearestCurvePoint(new Vector3(3, 1, 0)) + ", smooth point at 7: " + c.GetNearestCurveSmoothPoint(7));
		// The first add is not refreshed and the second is; the printed end point shows each one's
		// effect on curvePoints.
		c.AddCurveControlPoint(new Vector3(6, 2, 0), false);
		Console.WriteLine("added (6, 2) without refresh: " + c.GetCurveControlPointsCount() + " control points, ends at " + c.curvePoints.Last());
		c.AddCurveControlPoint(new Vector3(8, 0, 0), true);
		Console.WriteLine("added (8, 0) with refresh: " + c.GetCurveControlPointsCount() + " control points, ends at " + c.curvePoints.Last() + ", length " + c.GetCurveLength(true).ToString("F3"));
		c.RemoveCurveControlPoint(4, true);
		Console.WriteLine("removed point 4 with refresh: " + c.GetCurveControlPointsCount() + " control points, ends at " + c.curvePoints.Last());
		c.RemoveCurveControlPoint(3, false);
		Console.WriteLine("removed point 3 without refresh: " + c.GetCurveControlPointsCount() + " control points, ends at " + c.curvePoints.Last());
		c.InvertCurve();
		Console.WriteLine("inverted: starts at " + c.curvePoints[0] + ", first control point " + curve.transform.GetChild(0).name);
		c.RefreshCurve();
		c.RefreshLineRenderers();
		var line = curve.GetComponent<LineRenderer>();
		Console.WriteLine("line renderer " + line.positionCount + " positions from " + line.GetPosition(0) + " to " + line.GetPosition(line.positionCount - 1));

		Console.WriteLine("-- Interpolator");
		var interpolator = mover.GetComponent<Mover>().speed;
		Console.WriteLine("in Mover.speed: " + (interpolator != null) + "; Evaluate(0.25) " + interpolator.Evaluate(0.25f).ToString("F3") + ", Evaluate(0.5) " + interpolator.Evaluate(0.5f));
		var values = new List<string>();
		// Seven samples, 10 frames apart, cover 70 frames in all.
		for (int i = 0; i < 7; i++)
		{
			Host.Frames(10);
			values.Add(mover.GetComponent<Mover>().value.ToString("F2"));
		}
		Console.WriteLine("Mover's EvaluateAutomatically every 10 frames " + Names(values));
		// Reset is followed by 10 more frames, so the value printed is the sample taken after it.
		interpolator.Reset();
		Host.Frames(10);
		Console.WriteLine("10 frames after Reset " + mover.GetComponent<Mover>().value.ToString("F2"));

		Console.WriteLine("-- View zones");
		var range = guard.GetComponent<AI_Range>();
		foreach (var m in range.markersComponents)
			Console.WriteLine(m.zoneName + " " + m.color + " at " + m.transform.position + ", distance " + m.runtimeDistance + ", angle " + m.angleView);
		Console.WriteLine("target at " + target.transform.position + " in " + Names(range.ObjectInZoneSimple(target.transform)) + ", Zone 1 now " + range.markersComponents[1].color);
		// Moved from (0, 0, 1.5) to (2.2, 0, 0), then tested by both the simple and the boxed zone
		// checks.
		target.transform.position = new Vector3(2.2f, 0, 0);
		Console.WriteLine("target at " + target.transform.position + " in " + Names(range.ObjectInZoneSimple(target.transform)) + ", boxed in " + Names(range.ObjectInZoneBoxed(target.transform)) + ", Zone 1 now " + range.markersComponents[1].color);

		Console.WriteLine("-- Camera layers");
		var layers = cam.GetComponent<CameraLayersDistance>();
		Console.WriteLine("camera cull distance of layer 8: " + cam.GetComponent<Camera>().layerCullDistances[8] + "; HasLayer(8) " + layers.HasLayer(8) + ", HasLayer(9) " + layers.HasLayer(9) + ", HasLayer(\"Team1\") " + layers.HasLayer("Team1"));

		Console.WriteLine("-- Terrain neighbours");
		var t = terrain.GetComponent<Terrain>();
		Console.WriteLine("left " + t.leftNeighbor.name + ", top " + t.topNeighbor.name + ", right " + (t.rightNeighbor ? t.rightNeighbor.name : "none"));
		// The new right neighbour is read back only after one Host.Frame.
		terrain.GetComponent<TerrainSetNeighbors>().right = t.leftNeighbor;
		Host.Frame();
		Console.WriteLine("after setting right and a frame: right " + t.rightNeighbor.name);

		Console.WriteLine("-- Gizmo pass, Bip01 Pelvis selected");
		foreach (string drawn in Host.DrawGizmos(biped.transform.GetChild(0).gameObject))
			Console.WriteLine(drawn);
		curve.GetComponent<ObvobexBezierController>().hideGizmos = true;
		// Nothing is selected on this pass; only output lines starting with "Icon" are counted
		// once the curve hides its gizmos.
		Console.WriteLine("curve points hidden: " + Host.DrawGizmos(null).Count(d => d.StartsWith("Icon")) + " icons");

		Console.WriteLine("-- Edit mode");
		// isPlaying is cleared before loading Edit so that scene runs as edit mode.
		Application.isPlaying = false;
		Host.Load("Edit");
		Host.Frames(3);
		foreach (Transform x in hands.GetComponentsInChildren<Transform>())
			Console.WriteLine(x.name + ": " + (x.GetComponent<TakeYourHandOFF>() != null) + ", " + x.gameObject.hideFlags);
		hands.GetComponent<TakeYourHandOFF>().RestoreEditing();
		// The same hierarchy's hideFlags are printed again after RestoreEditing, to compare with
		// the lines above.
		Console.WriteLine("Restore Editing: " + Names(hands.GetComponentsInChildren<Transform>().Select(x => x.gameObject.hideFlags.ToString())));
	}
}
