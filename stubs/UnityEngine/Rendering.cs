// Stand-in for UnityEngine's rendering side: Camera and Screen (one simple projection), renderers, materials, textures, Animation, particles. They keep state and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768; Unity reports the real screen or window size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	public enum TransparencySortMode { Orthographic }

	public class Camera : Behaviour
	{
		float? fixedAspect;
		/// <summary>
		/// Constants here, where Unity's field of view and clip planes can be set per camera; 60,
		/// 0.3 and 1000 are Unity's defaults.
		/// </summary>
		internal const float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic { get; set; }
		/// <summary>
		/// Fixed at Unity's default of 5 and cannot be set, unlike Unity.
		/// </summary>
		public float orthographicSize => 5f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public TransparencySortMode transparencySortMode { get; set; }
		public int pixelWidth => (int)(rect.width * (targetTexture != null ? targetTexture.width : Screen.width));
		public int pixelHeight => (int)(rect.height * (targetTexture != null ? targetTexture.height : Screen.height));
		public float aspect { get { return fixedAspect ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); } set { fixedAspect = value; } }
		public void ResetAspect() => fixedAspect = null;

		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		float Offset(bool x) => x ? rect.x * Screen.width : rect.y * Screen.height;
		float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
			else
			{
				float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
				nx = v.x / (z * TanHalf * aspect); ny = v.y / (z * TanHalf);
			}
			return new Vector3(Offset(true) + (nx + 1) / 2 * pixelWidth, Offset(false) + (ny + 1) / 2 * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = (position.x - Offset(true)) / pixelWidth * 2 - 1, ny = (position.y - Offset(false)) / pixelHeight * 2 - 1;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane), r * Vector3.forward);
			Vector3 d = new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1);
			return new Ray(transform.position + r * (d * nearClipPlane), r * d);
		}
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near, far; normals point inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
			float n = Camera.nearClipPlane, fa = Camera.farClipPlane;
			if (camera.orthographic)
			{
				float h = camera.orthographicSize, w = h * camera.aspect;
				return new[] { new Plane(r, p - r * w), new Plane(-r, p + r * w), new Plane(u, p - u * h), new Plane(-u, p + u * h), new Plane(f, p + f * n), new Plane(-f, p + f * fa) };
			}
			float th = (float)Math.Tan(Camera.fieldOfView * Mathf.Deg2Rad / 2), tw = th * camera.aspect;
			Vector3 left = f - r * tw, right = f + r * tw, bottom = f - u * th, top = f + u * th;
			return new[] {
				new Plane(Vector3.Cross(left, u).normalized * -1, p), new Plane(Vector3.Cross(right, u).normalized, p),
				new Plane(Vector3.Cross(bottom, r).normalized, p), new Plane(Vector3.Cross(top, r).normalized * -1, p),
				new Plane(f, p + f * n), new Plane(-f, p + f * fa) };
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
	public class Texture2D : Texture { }
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Gives each renderer one new empty Material; Unity's instantiates a copy of the shared
		/// material.
		/// </summary>
		public Material material => mat ?? (mat = new Material());
		/// <summary>
		/// A box from the object's position and scale, not the mesh's bounds as in Unity.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) => Array.Resize(ref positions, Math.Max(0, count));
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	/// <summary>Any other value (0, the default) plays once.</summary>
	public enum WrapMode { Loop = 1, ClampForever }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		internal bool playing;
		public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
		public AnimationClip clip { get; }
		public string name { get; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip.length;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0 ? speed / length : 0; } set { speed = value * length; } }
	}

	public class Animation : Behaviour, ITicking
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		bool autoPlayed;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public bool isPlaying => states.Any(s => s.playing);
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(clip, newName));
			if (this.clip == null) this.clip = clip;
		}
		public bool Play() => clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name);
		public bool Play(string animation)
		{
			autoPlayed = true;
			var s = this[animation];
			if (s == null) { Debug.LogWarning("Animation: no clip named " + animation); return false; }
			foreach (var o in states) if (o != s) { o.playing = false; o.time = 0; }
			if (!s.playing || s.time >= s.length) s.time = s.speed < 0 ? s.length : 0;
			s.playing = true;
			return true;
		}
		public void Stop() { foreach (var s in states) { s.playing = false; s.time = 0; } }

		void ITicking.Tick(float dt)
		{
			if (!autoPlayed) { autoPlayed = true; if (playAutomatically && enabled) Play(); }
			if (!enabled) return;
			foreach (var s in states.Where(s => s.playing))
			{
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.ClampForever) continue;
				if (s.time >= s.length || s.time < 0) { s.playing = false; s.time = 0; }
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public Vector3 worldVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public int particleCount { get; private set; }
		/// <summary>
		/// Only adds to the count, which never falls as it would in Unity when particles die.
		/// </summary>
		public void Emit() => particleCount++;
		public void Emit(int count) => particleCount += count;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float startRotation { get; set; }
		/// <summary>
		/// isPlaying stays true until Stop, while Unity's clears once a non-looping system
		/// finishes.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
