/*
 * Builds small scenes for the editor and gameplay tools through a replaceable Tools scene. It then
 * checks curves, interpolators, AI zones, camera layer culling, gizmo output, hierarchy hiding and
 * terrain neighbours. Load puts each test's build action into Host.scenes, so every test gets a
 * fresh scene, and objects are captured into locals from inside that lambda. Make and CurveObject
 * assemble GameObjects with components and parents. Many assertions compare Vector3 strings, which
 * show one decimal place, so positions are checked only to 0.1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The interpolator assigns itself to the field named by its fieldName, and this field receives it.
/// </summary>
public class Follower : MonoBehaviour
{
	public ObvobexInterpolator interpolator;
}

public class ToolsTests : EngineTest
{
	static void Load(Action build)
	{
		// Any earlier Tools entry is removed first, so only this test's build action is registered
		// under that name.
		Host.scenes.RemoveAll(s => s.Key == "Tools");
		Host.scenes.Add(new KeyValuePair<string, Action>("Tools", build));
		Host.Load("Tools");
	}

	static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.position = position;
		// Unity's bool conversion treats a null or destroyed parent as no parent.
		go.transform.parent = parent ? parent.transform : null;
		return go;
	}

	static GameObject CurveObject(int smoothPoints, params Vector3[] points)
	{
		// Each point becomes a child carrying ObvobexCurvePoint, in argument order, and that order
		// sets the order of the control points.
		var go = Make("Curve", null, Vector3.zero, typeof(ObvobexBezierController), typeof(LineRenderer));
		go.GetComponent<ObvobexBezierController>().smoothPoints = smoothPoints;
		foreach (Vector3 p in points)
			Make("Point", go, p, typeof(ObvobexCurvePoint));
		return go;
	}

	/// <summary>
	/// A linear ramp from 0 to 1 over one time unit, with slope 1 at both keys so it stays
	/// straight.
	/// </summary>
	static AnimationCurve Ramp() { return new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)); }

	[Fact]
	public void CurveEditsItsControlPoints()
	{
		GameObject go = null;
		Load(() => go = CurveObject(5, new Vector3(0, 0, 0), new Vector3(2, 2, 0), new Vector3(4, 0, 0)));
		var curve = new Curve(go);
		Assert.Equal(3, curve.GetCurveControlPointsCount());
		Assert.Equal(5, curve.GetCurveSmoothPointsCount());

		// Passing false counts the new point but leaves curvePoints unchanged until RefreshCurve
		// runs.
		curve.AddCurveControlPoint(new Vector3(8, 0, 0), false);
		Assert.Equal(4, curve.GetCurveControlPointsCount());
		Assert.Equal("(4.0, 0.0, 0.0)", curve.curvePoints.Last().ToString());
		curve.RefreshCurve();
		Assert.Equal("(8.0, 0.0, 0.0)", curve.curvePoints.Last().ToString());

		// Passing true refreshes at once, so the last smoothed point is back at 4.
		curve.RemoveCurveControlPoint(3, true);
		Assert.Equal(3, curve.GetCurveControlPointsCount());
		Assert.Equal("(4.0, 0.0, 0.0)", curve.curvePoints.Last().ToString());
		// Without a refresh, the old first point (0, 0, 0) is still stored.
		curve.RemoveCurveControlPoint(0, false);
		Assert.Equal(2, curve.GetCurveControlPointsCount());
		Assert.Equal("(0.0, 0.0, 0.0)", curve.curvePoints[0].ToString());

		// InvertCurve reverses the stored points at once, so the first becomes (4, 0, 0).
		curve.InvertCurve();
		Assert.Equal("(4.0, 0.0, 0.0)", curve.curvePoints[0].ToString());
		curve.RefreshCurve();
		curve.RefreshLineRenderers();
		var line = go.GetComponent<LineRenderer>();
		// With 5 smooth points the line gets 5 positions. After inversion it starts at (4, 0, 0)
		// and ends at the remaining control point (2, 2, 0).
		Assert.Equal(5, line.positionCount);
		Assert.Equal("(4.0, 0.0, 0.0)", line.GetPosition(0).ToString());
		Assert.Equal("(2.0, 2.0, 0.0)", line.GetPosition(4).ToString());
	}

	[Fact]
	public void CurveLengthSumsTheSmoothedSegmentsWhenAskedAgain()
	{
		GameObject go = null;
		Load(() => go = CurveObject(3, new Vector3(0, 0, 0), new Vector3(2, 2, 0), new Vector3(4, 0, 0)));
		// Smoothed points (0, 0), (2, 1), (4, 0).
		var curve = new Curve(go);
		// The length as built is two segments, each sqrt(2² + 1²) = sqrt 5.
		Assert.Equal(2 * Mathf.Sqrt(5), curve.curveLength, 4);
		// Smoothed points (0, 0), (2.75, 1.25), (4, 4).
		curve.AddCurveControlPoint(new Vector3(4, 4, 0), true);
		// false returns the stored length, while true recomputes it. Here 2.75² + 1.25² = 9.125
		// for both segments.
		Assert.Equal(2 * Mathf.Sqrt(5), curve.GetCurveLength(false), 4);
		Assert.Equal(2 * Mathf.Sqrt(9.125f), curve.GetCurveLength(true), 4);
	}

	[Fact]
	public void NearestPointsOfACurve()
	{
		GameObject go = null;
		Load(() => go = CurveObject(5, new Vector3(0, 0, 0), new Vector3(2, 2, 0), new Vector3(4, 0, 0)));
		var curve = new Curve(go);
		// The point (3, 2, 0) is closest to the middle control point, so that child is returned. A
		// point far away gives null, so the search has a distance cut-off.
		Assert.Same(go.transform.GetChild(1).gameObject, curve.GetNearestControlPoint(new Vector3(3, 2, 0)));
		Assert.Null(curve.GetNearestControlPoint(new Vector3(20000, 0, 0)));
		// Smoothed points (0, 0), (1, 0.75), (2, 1), (3, 0.75), (4, 0).
		Assert.Equal(3, curve.GetNearestCurvePoint(new Vector3(3, 2, 0)));
		// -1 means no smoothed point was close enough.
		Assert.Equal(-1, curve.GetNearestCurvePoint(new Vector3(200000, 0, 0)));
		Assert.Equal(1, curve.GetNearestCurveSmoothPoint(7));
	}

	[Fact]
	public void InterpolatorRegistersOnItsTarget()
	{
		Follower follower = null, other = null;
		Load(() =>
		{
			follower = Make("Follower", null, Vector3.zero, typeof(Follower), typeof(ObvobexInterpolator)).GetComponent<Follower>();
			var interpolator = follower.GetComponent<ObvobexInterpolator>();
			// A target missing the named field stays unset, and an interpolator with no target
			// logs "Interpolator has no target!".
			interpolator.target = follower;
			interpolator.fieldName = "interpolator";
			interpolator.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 2), new Keyframe(1, 0));
			other = Make("Other", null, Vector3.zero, typeof(Follower), typeof(ObvobexInterpolator)).GetComponent<Follower>();
			other.GetComponent<ObvobexInterpolator>().target = other;
			other.GetComponent<ObvobexInterpolator>().fieldName = "missing";
			Make("Loose", null, Vector3.zero, typeof(ObvobexInterpolator));
		});
		Assert.Same(follower.GetComponent<ObvobexInterpolator>(), follower.interpolator);
		// 0.25 is halfway up to the key of 2 at 0.5. Zero tangents make that exactly 1, and 3 lies
		// past the last key, so it gives that key's 0.
		Assert.Equal(1, follower.interpolator.Evaluate(0.25f), 4);
		Assert.Equal(2, follower.interpolator.Evaluate(0.5f), 4);
		Assert.Equal(0, follower.interpolator.Evaluate(3), 4);
		Assert.Null(other.interpolator);
		Assert.Contains(new KeyValuePair<LogType, string>(LogType.Log, "Interpolator has no target!"), Host.log);
	}

	[Fact]
	public void InterpolatorRunsToTheLastKeyThenStartsOver()
	{
		ObvobexInterpolator interpolator = null;
		Load(() => (interpolator = Make("Interpolator", null, Vector3.zero, typeof(ObvobexInterpolator)).GetComponent<ObvobexInterpolator>()).curve = Ramp());
		// The value tracks elapsed time: halfway after 25 frames. After 55 it has passed the last
		// key and started again from 0.
		Assert.Equal(0, interpolator.EvaluateAutomatically());
		Host.Frames(25);
		Assert.Equal(0.5f, interpolator.EvaluateAutomatically(), 3);
		Host.Frames(30);
		Assert.Equal(0, interpolator.EvaluateAutomatically());
		Host.Frames(10);
		// Reset restarts the timing, so the next value is 0 again.
		interpolator.Reset();
		Assert.Equal(0, interpolator.EvaluateAutomatically());

		// Outside play mode, Reset clears the curve instead.
		Application.isPlaying = false;
		interpolator.Reset();
		Assert.Null(interpolator.curve);
	}

	[Fact]
	public void ZonesHoldingATarget()
	{
		AI_Range range = null;
		Transform target = null;
		Load(() =>
		{
			range = Make("Guard", null, new Vector3(5, 0, 0), typeof(AI_Range)).GetComponent<AI_Range>();
			// Turning 90 degrees about y points the guard along +x, toward the target 1.5 away.
			range.transform.rotation = Quaternion.Euler(0, 90, 0);
			// Three markers are named Zone 0 to Zone 2 and coloured red, yellow and green. The
			// third is expected at (8, 0, 0), 3 in front of the guard.
			for (int i = 0; i < 3; i++)
				range.CreateMarker();
			range.markersComponents[2].angleView = 90;
			target = Make("Target", null, new Vector3(6.5f, 0, 0)).transform;
			// A two-vertex mesh spans a 1 by 1 square in x and z, which gives the target a box for
			// ObjectInZoneBoxed.
			Make("Box", target.gameObject, target.position, typeof(MeshFilter)).GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, 0.5f) } };
		});
		Host.Frame();
		var markers = range.markersComponents;
		Assert.Equal(new[] { "Zone 0", "Zone 1", "Zone 2" }, markers.Select(m => m.zoneName));
		Assert.Equal(new[] { Color.red, Color.yellow, Color.green }, markers.Select(m => m.color));
		Assert.Equal("(8.0, 0.0, 0.0)", markers[2].transform.position.ToString());

		// A zone holding the target turns magenta and goes back to yellow once empty.
		Assert.Equal(new[] { "Zone 1", "Zone 2" }, range.ObjectInZoneSimple(target));
		Assert.Equal(Color.magenta, markers[1].color);
		// 2.2 to the guard's left: too far for Zone 1, outside Zone 2's 90 degrees; a box corner is 1.77 away.
		target.position = new Vector3(5, 0, 2.2f);
		Assert.Empty(range.ObjectInZoneSimple(target));
		Assert.Equal(Color.yellow, markers[1].color);
		// The boxed check uses the child mesh's corners rather than the centre, so Zone 1 counts
		// the target again.
		Assert.Equal(new[] { "Zone 1" }, range.ObjectInZoneBoxed(target));
	}

	[Fact]
	public void ZoneAngleEdges()
	{
		AI_Range range = null;
		Transform target = null;
		Load(() =>
		{
			range = Make("Guard", null, Vector3.zero, typeof(AI_Range)).GetComponent<AI_Range>();
			range.CreateMarker();
			range.markersComponents[0].angleView = 90;
			target = Make("Target", null, Vector3.zero).transform;
		});
		Host.Frame();
		// A 90-degree view reaches 45 degrees to either side: at distance 0.9, 44 degrees is
		// inside and 46 is outside.
		foreach (var (angle, inside) in new[] { (0f, true), (44f, true), (-44f, true), (46f, false), (-46f, false) })
		{
			target.position = Quaternion.Euler(0, angle, 0) * new Vector3(0, 0, 0.9f);
			Assert.Equal(inside, range.ObjectInZoneSimple(target).Count == 1);
		}
	}

	[Fact]
	public void CameraLayersReachTheCamera()
	{
		Camera camera = null;
		Load(() =>
		{
			camera = Make("Camera", null, Vector3.zero, typeof(Camera), typeof(CameraLayersDistance)).GetComponent<Camera>();
			// Only layer 8 is in the culling mask. The distances set on the component are expected
			// on the camera once the scene has loaded.
			camera.cullingMask = 1 << 8;
			var distances = new float[32];
			distances[8] = 50;
			camera.GetComponent<CameraLayersDistance>().layerCullDistances = distances;
		});
		Assert.Equal(50, camera.layerCullDistances[8]);
		var layers = camera.GetComponent<CameraLayersDistance>();
		Assert.True(layers.HasLayer(8));
		Assert.False(layers.HasLayer(9));
		Assert.True(layers.HasLayer("Team1"));
		Assert.False(layers.HasLayer("Team2"));
	}

	[Fact]
	public void GizmoPassDrawsCurvePointsLevelAndBones()
	{
		GameObject curve = null, pelvis = null, stray = null;
		Load(() =>
		{
			curve = CurveObject(5, new Vector3(1, 0, 0), new Vector3(3, 0, 0));
			var level = Make("Level", null, Vector3.zero, typeof(Level)).GetComponent<Level>();
			level.isActive = true;
			level.levelSize = new Vector2(4, 2);
			level.selectionButtom = new Vector2(1, 1);
			level.mousePosition = new Vector3(1, 0.5f, 0);
			var biped = Make("Bip01", null, Vector3.zero, typeof(CsBiped));
			pelvis = Make("Bip01 Pelvis", biped, new Vector3(0, 1, 0), typeof(CsBipedBone));
			Make("Bip01 Spine", pelvis, new Vector3(0, 1.08f, 0), typeof(CsBipedBone));
			Make("Bip01 Footsteps", biped, new Vector3(0, -0.5f, 0), typeof(CsBipedBone));
			stray = Make("Stray", null, Vector3.zero, typeof(CsBipedBone));
		});
		// With the pelvis selected, every drawn shape becomes one line of text.
		string drawn = string.Join("\n", Host.DrawGizmos(pelvis));
		// Each curve point draws an icon. The level draws its outline from its size, and a
		// one-unit selection line from the mouse position.
		Assert.Contains("Icon (1.0, 0.0, 0.0) Obvobex", drawn);
		Assert.Contains("Icon (3.0, 0.0, 0.0) Obvobex", drawn);
		Assert.Contains("Line (0.0, 2.0, 0.0) (4.0, 2.0, 0.0)", drawn);
		Assert.Contains("Line (1.0, 0.5, 0.0) (2.0, 0.5, 0.0)", drawn);
		// Bones draw a sphere and a line to their parent, except the footsteps bone. The spine
		// draws a smaller 0.005 sphere, and the selected pelvis is drawn again in yellow.
		Assert.Contains("Sphere (0.0, 1.0, 0.0) 0.01 " + Color.white + "\nLine (0.0, 1.0, 0.0) (0.0, 0.0, 0.0)", drawn);
		Assert.Contains("Sphere (0.0, 1.1, 0.0) 0.005 ", drawn);
		Assert.Contains("Sphere (0.0, -0.5, 0.0) 0.01 ", drawn);
		Assert.DoesNotContain("Line (0.0, -0.5, 0.0)", drawn);
		Assert.Contains("Sphere (0.0, 1.0, 0.0) 0.01 " + Color.yellow, drawn);
		// A bone outside a CsBiped hierarchy ends up without its component.
		Assert.Null(stray.GetComponent<CsBipedBone>());

		// hideGizmos stops the curve's point icons.
		curve.GetComponent<ObvobexBezierController>().hideGizmos = true;
		Assert.DoesNotContain(Host.DrawGizmos(null), d => d.StartsWith("Icon"));
	}

	[Fact]
	public void TakeYourHandOFFHidesChildrenInEditMode()
	{
		GameObject hands = null;
		// In edit mode, after a few frames every transform under Hands carries the component and
		// is hidden in the hierarchy. RestoreEditing clears those flags.
		Application.isPlaying = false;
		Load(() =>
		{
			hands = Make("Hands", null, Vector3.zero, typeof(TakeYourHandOFF));
			Make("Finger", Make("Palm", hands, Vector3.zero), Vector3.zero);
		});
		Host.Frames(3);
		var all = hands.GetComponentsInChildren<Transform>();
		Assert.All(all, t => Assert.NotNull(t.GetComponent<TakeYourHandOFF>()));
		Assert.All(all, t => Assert.Equal(HideFlags.HideInHierarchy, t.gameObject.hideFlags));
		hands.GetComponent<TakeYourHandOFF>().RestoreEditing();
		Assert.All(all, t => Assert.Equal(HideFlags.None, t.gameObject.hideFlags));
	}

	[Fact]
	public void TerrainGetsItsNeighboursEachFrameWhenDynamic()
	{
		TerrainSetNeighbors setter = null;
		Terrain[] around = null;
		Load(() =>
		{
			setter = Make("Terrain", null, Vector3.zero, typeof(Terrain), typeof(TerrainSetNeighbors)).GetComponent<TerrainSetNeighbors>();
			around = new[] { "West", "North", "East", "South" }.Select(n => Make(n, null, Vector3.zero, typeof(Terrain)).GetComponent<Terrain>()).ToArray();
			setter.left = around[0];
			setter.top = around[1];
			setter.right = around[2];
			setter.bottom = around[3];
		});
		// Neighbours are set on the first frame. Later changes take effect only once dinamic is
		// set, and then on every frame.
		Host.Frame();
		var terrain = setter.GetComponent<Terrain>();
		Assert.Equal(around, new[] { terrain.leftNeighbor, terrain.topNeighbor, terrain.rightNeighbor, terrain.bottomNeighbor });
		setter.left = around[2];
		Host.Frame();
		Assert.Same(around[0], terrain.leftNeighbor);
		setter.dinamic = true;
		Host.Frame();
		Assert.Same(around[2], terrain.leftNeighbor);
	}
}
