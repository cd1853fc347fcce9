// Stand-in for the Unity engine's built-in components, assets and physics. Not Unity's code; nothing is
// rendered or simulated beyond what the scripts read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object
	{
		public Texture mainTexture;
	}
	public class GUIText : Behaviour { }

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Rigidbody : Component
	{
		/// <summary>The sum of the forces added.</summary>
		public Vector3 force;
		public void AddForce (Vector3 force) => this.force += force;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => EngineHost.ClipsPlayed.Add (clip);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		/// <summary>The triggers set, in order.</summary>
		public readonly List<int> triggers = new List<int> ();
		public static int StringToHash (string name) => name.GetHashCode ();
		public void SetTrigger (int id) => triggers.Add (id);
		/// <summary>With no controller asset the animator stays in its entry state, Idle.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) => new AnimatorStateInfo ();
	}
	public struct AnimatorStateInfo
	{
		public bool IsName (string name) => name == "Idle";
	}

	public class AnimationClip : Object
	{
		public float length;
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1;
		public int layer;
	}
	/// <summary>Legacy animation: Play (name) plays that state for its clip's length at its speed.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		float playingUntil = -1;
		public void AddClip (AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };
		public AnimationState this[string name] => states.TryGetValue (name, out var s) ? s : null;
		public void Play (string animation)
		{
			if (states.TryGetValue (animation, out var s)) playingUntil = Time.time + s.clip.length / Math.Abs (s.speed);
		}
		public bool isPlaying => Time.time < playingUntil;
	}

	public class Collider : Behaviour { }
	public class CharacterController : Collider { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>The enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main => EngineHost.objects.Where (g => g.Live && g.tag == "MainCamera")
			.Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
		/// <summary>From the camera's position through a viewport point (0..1 each way) at its field of view.</summary>
		public Ray ViewportPointToRay (Vector3 position)
		{
			float tan = MathF.Tan (fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
			var local = new Vector3 ((2 * position.x - 1) * tan * aspect, (2 * position.y - 1) * tan, 1);
			return new Ray (transform.position, transform.rotation * local.normalized);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled collider of an active object in front of the ray's origin; each collider is the
		/// axis-aligned box that its object's position and scale span.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float best = float.MaxValue;
			foreach (var c in EngineHost.objects.Where (g => g.Live).SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled).ToList ()) {
				Vector3 centre = c.transform.position, size = c.transform.lossyScale;
				float near = float.MinValue, far = float.MaxValue;
				int axis = 0;
				for (int i = 0; i < 3; i++) {
					float o = i == 0 ? ray.origin.x - centre.x : i == 1 ? ray.origin.y - centre.y : ray.origin.z - centre.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float half = Math.Abs (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
					if (Math.Abs (d) < 1e-9f) { if (Math.Abs (o) > half) far = -1; continue; }
					float t1 = (-half - o) / d, t2 = (half - o) / d;
					if (Math.Min (t1, t2) > near) { near = Math.Min (t1, t2); axis = i; }
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near > far || near <= 0 || near >= best) continue;
				best = near;
				float sign = -Math.Sign (axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z);
				hitInfo = new RaycastHit {
					point = ray.origin + ray.direction * near, collider = c,
					normal = new Vector3 (axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0)
				};
			}
			return hitInfo.collider != null;
		}
	}
}
