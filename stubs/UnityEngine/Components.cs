// Stand-in for Unity's built-in components the scripts call: colliders and Physics.Raycast,
// Rigidbody, Animator, audio, lights, renderers, materials. It simulates no forces and renders
// nothing. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; } }
		/// <summary>Nearest entry distance along a unit ray, or null; a ray starting inside misses.</summary>
		internal virtual (float t, Vector3 normal)? Cast(Vector3 o, Vector3 d) => null;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override (float, Vector3)? Cast(Vector3 o, Vector3 d)
		{
			Vector3 lo = transform.InverseTransformPoint(o) - center;
			Vector3 ld = transform.InverseTransformPoint(o + d) - center - lo;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = 1;
			for (int i = 0; i < 3; i++)
			{
				float h = size[i] / 2;
				if (Math.Abs(ld[i]) < 1e-9f) { if (lo[i] < -h || lo[i] > h) return null; continue; }
				float t1 = (-h - lo[i]) / ld[i], t2 = (h - lo[i]) / ld[i];
				float s = -1;
				if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0) return null;
			Vector3 n = Vector3.zero; n[axis] = sign;
			return (tmin, transform.TransformDirection(n).normalized);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override (float, Vector3)? Cast(Vector3 o, Vector3 d)
		{
			Vector3 s = transform.lossyScale;
			return CastSphere(o, d, transform.TransformPoint(center), radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
		}
		internal static (float, Vector3)? CastSphere(Vector3 o, Vector3 d, Vector3 c, float r)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0) return null;
			float disc = b * b - cc;
			if (disc < 0 || b > 0) return null;
			float t = -b - (float)Math.Sqrt(disc);
			return (t, (o + d * t - c).normalized);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		internal override (float, Vector3)? Cast(Vector3 o, Vector3 d)
		{
			Vector3 s = transform.lossyScale, axis = Vector3.zero;
			axis[direction] = 1;
			// Unity scales a capsule's radius by the larger of the two scale axes across its
			// direction. Here all three axes count, so a large scale along the capsule's length
			// also widens it.
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			if (r <= 0) return null;
			float half = Math.Max(0, height / 2 * Math.Abs(s[direction]) - r);
			Vector3 c = transform.TransformPoint(center), w = transform.TransformDirection(axis).normalized;
			Vector3 a = c - w * half, b = c + w * half;
			Vector3 Closest(Vector3 p) => a + w * Mathf.Clamp(Vector3.Dot(p - a, w), 0, 2 * half);
			if ((o - Closest(o)).magnitude <= r) return null;
			// march to the surface, then refine: the distance to a capsule is a convex field
			float t = 0;
			for (int i = 0; i < 200; i++)
			{
				Vector3 p = o + d * t;
				float dist = (p - Closest(p)).magnitude - r;
				if (dist < 1e-4f) return (t, (p - Closest(p)).normalized);
				t += dist;
				if (t > 1e6f) break;
			}
			return null;
		}
	}

	/// <summary>
	/// No Cast override here, so Physics.Raycast in this stub never hits a MeshCollider; in Unity,
	/// rays do hit mesh colliders.
	/// </summary>
	public class MeshCollider : Collider { public bool convex; }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity;
		internal Vector3 force;
		public void AddForce(Vector3 f) { force += f; }
	}

	public class CharacterJoint : Component { }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct ContactPoint { public Vector3 point, normal; }

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collider collider;
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) => Raycast(origin, direction, out _, maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = maxDistance; bool found = false;
			foreach (var g in World.objects)
			{
				if (g.layer == 2 || !g.activeInHierarchy) continue;
				foreach (var c in g.components.OfType<Collider>())
				{
					if (!c.enabled) continue;
					var r = c.Cast(origin, d);
					if (r.HasValue && r.Value.t <= best)
					{
						best = r.Value.t; found = true;
						hit = new RaycastHit { point = origin + d * best, normal = r.Value.normal, collider = c };
					}
				}
			}
			return found;
		}
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo { public int nameHash; }

	public class AnimatorControllerParameter { public string name; }

	public class Animator : Behaviour
	{
		public float speed = 1;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<int, float> layers = new Dictionary<int, float>();
		Dictionary<AvatarIKGoal, (Vector3 pos, float pw, Quaternion rot, float rw)> ik = new Dictionary<AvatarIKGoal, (Vector3, float, Quaternion, float)>();
		/// <summary>
		/// Unity keeps a current state for each layer. This stub keeps a single one, and
		/// GetCurrentAnimatorStateInfo ignores its layer argument.
		/// </summary>
		int state;
		public Vector3 lookAtPosition { get; private set; }

		public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char ch in name) h = (h ^ ch) * 16777619; return h; } }
		public void Play(string stateName) { state = StringToHash(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { nameHash = state };
		/// <summary>
		/// Always false in this stub. In Unity, it is true while a transition on that layer is
		/// running.
		/// </summary>
		public bool IsInTransition(int layer) => false;
		/// <summary>
		/// Unity lists the parameters the controller declares. This stub lists only the names set
		/// so far through SetBool or SetFloat, and it also creates any name it is given, which
		/// Unity does not.
		/// </summary>
		public AnimatorControllerParameter[] parameters =>
			bools.Keys.Concat(floats.Keys).Select(n => new AnimatorControllerParameter { name = n }).ToArray();
		public void SetBool(string name, bool v) { bools[name] = v; }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetFloat(string name, float v) { floats[name] = v; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
		public void SetLayerWeight(int layer, float w) { layers[layer] = w; }
		public float GetLayerWeight(int layer) => layers.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;
		/// <summary>
		/// Empty body: the look-at weights are ignored in this stub, while Unity applies them to
		/// the head and body during the IK pass.
		/// </summary>
		public void SetLookAtWeight(float weight, float body = 0, float head = 1, float eyes = 0, float clamp = 0.5f) { }
		public void SetLookAtPosition(Vector3 p) { lookAtPosition = p; }
		public void SetIKPositionWeight(AvatarIKGoal g, float w) { var v = IK(g); v.pw = w; ik[g] = v; }
		public void SetIKPosition(AvatarIKGoal g, Vector3 p) { var v = IK(g); v.pos = p; ik[g] = v; }
		public void SetIKRotationWeight(AvatarIKGoal g, float w) { var v = IK(g); v.rw = w; ik[g] = v; }
		public void SetIKRotation(AvatarIKGoal g, Quaternion r) { var v = IK(g); v.rot = r; ik[g] = v; }
		public Vector3 GetIKPosition(AvatarIKGoal g) => IK(g).pos;
		public float GetIKPositionWeight(AvatarIKGoal g) => IK(g).pw;
		(Vector3 pos, float pw, Quaternion rot, float rw) IK(AvatarIKGoal g) => ik.TryGetValue(g, out var v) ? v : (Vector3.zero, 0, Quaternion.identity, 0);
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1, spatialBlend, minDistance = 1;
		public bool loop;
		float until = -1; int untilFrame = -1;
		bool playing;
		/// <summary>Every clip this source was asked to play, in order (the host's record).</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>Its own clip plays from Play until Stop, or until it ends while loop is off
		/// (loop is read as it is now); one-shots play their length, and at least to the next frame.</summary>
		public bool isPlaying
		{
			get
			{
				bool ended = Time.realTime >= until && Time.frameCount > untilFrame;
				if (ended && !loop) playing = false;
				return playing || !ended;
			}
		}
		void Run(AudioClip c, bool own)
		{
			if (c == null) return;
			played.Add(c);
			playing |= own;
			until = Math.Max(until, Time.realTime + c.length);
			untilFrame = Time.frameCount + 1;
		}
		public void Play() => Run(clip, true);
		public void PlayOneShot(AudioClip c) => Run(c, false);
		public void Stop() { playing = false; until = -1; untilFrame = -1; }
	}

	public enum LightType { Spot, Directional, Point, Area }
	public class Light : Behaviour { public float intensity = 1; public LightType type = LightType.Point; }

	public class Texture : Object { }
	public class MovieTexture : Texture
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
	public class Sprite : Object { }

	public class Material : Object
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Material source) { name = source.name; props = new Dictionary<string, object>(source.props); }
		internal Material(string name) { this.name = name; }
		public bool HasProperty(string p) => props.ContainsKey(p);
		public void SetColor(string p, Color c) { props[p] = c; }
		public Color GetColor(string p) => props.TryGetValue(p, out var v) && v is Color c ? c : Color.black;
		public void SetFloat(string p, float f) { props[p] = f; }
		public float GetFloat(string p) => props.TryGetValue(p, out var v) && v is float f ? f : 0;
		public void SetTextureOffset(string p, Vector2 o) { props[p] = o; }
		public Vector2 GetTextureOffset(string p) => props.TryGetValue(p, out var v) && v is Vector2 o ? o : Vector2.zero;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => props.TryGetValue("_MainTex#", out var t) ? (Texture)t : null; set => props["_MainTex#"] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>Whether a camera sees it; the host sets this.</summary>
		public bool isVisible = true;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;
		public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
		public Material[] materials
		{
			get { if (!instanced) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; } return sharedMaterials.ToArray(); }
			set { sharedMaterials = value.ToArray(); instanced = true; }
		}
		public Material material { get => materials.FirstOrDefault(); set => materials = new[] { value }; }
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] points = new Vector3[2];
		public void SetPosition(int i, Vector3 p) { points[i] = p; }
		public Vector3 GetPosition(int i) => points[i];
	}

	public class ParticleSystem : Component { [Obsolete] public bool loop = true; }

	public struct Keyframe { public float time, value; public Keyframe(float time, float value) { this.time = time; this.value = value; } }
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public int length => keys.Length;
		/// <summary>Linear between keys, held flat past the ends.</summary>
		public float Evaluate(float t)
		{
			// Unity interpolates between keys along Hermite curves built from each key's tangents.
			// The keys here have no tangents, so each segment is a straight line.
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}
}
