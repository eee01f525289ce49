// Stand-in for the game engine's camera, audio, textures, curves, meshes, terrain, line renderer
// and gizmos (not served by any registry). Nothing renders or sounds: sizes, timings and calls are
// kept so that the scripts and the host can read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int cullingMask = -1;
		public float[] layerCullDistances = new float[32];

		public static Camera main
		{
			get { return Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}

		// Orthographic: the screen point's offset from the centre, in world units, along +z.
		public Ray ScreenPointToRay(Vector3 position)
		{
			// Every camera is treated as orthographic here, with no perspective case and no
			// orthographic flag to switch on, whereas the engine's default camera is perspective.
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.forward);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float startedAt = -1;

		public bool isPlaying
		{
			get { return startedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop() { startedAt = -1; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// The image's size; its pixels are not kept.
		public bool LoadImage(byte[] data)
		{
			try
			{
				var info = StbImageSharp.ImageInfo.FromStream(new System.IO.MemoryStream(data));
				if (info == null)
					return false;
				width = info.Value.Width;
				height = info.Value.Height;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class Material : Object { }
	public class AnimationClip : Object { }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

		// Hermite between keys, clamped outside them.
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			if (time >= keys[keys.Length - 1].time)
				return keys[keys.Length - 1].value;
			int i = 0;
			while (time > keys[i + 1].time)
				i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0)
					return new Bounds();
				var min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
				var max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The getter hands back the shared mesh itself, whereas the engine's mesh getter makes a
		/// copy for this filter on first use and keeps it.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Terrain : Component
	{
		public Terrain leftNeighbor { get; private set; }
		public Terrain topNeighbor { get; private set; }
		public Terrain rightNeighbor { get; private set; }
		public Terrain bottomNeighbor { get; private set; }
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
		{
			leftNeighbor = left;
			topNeighbor = top;
			rightNeighbor = right;
			bottomNeighbor = bottom;
		}
	}

	public class LineRenderer : Component
	{
		readonly List<Vector3> positions = new List<Vector3>();
		public int positionCount { get { return positions.Count; } }
		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	// Records what is drawn for the host's gizmo pass.
	public static class Gizmos
	{
		internal static readonly List<string> drawn = new List<string>();
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("Line " + from + " " + to + " " + color); }
		public static void DrawSphere(Vector3 center, float radius) { drawn.Add("Sphere " + center + " " + radius + " " + color); }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("WireSphere " + center + " " + radius + " " + color); }
		public static void DrawIcon(Vector3 center, string name) { drawn.Add("Icon " + center + " " + name); }
	}
}
