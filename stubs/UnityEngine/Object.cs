// Stand-in for the Unity engine: objects, components and the transform hierarchy. Not Unity's code;
// written from what the project's scripts call. EngineHost runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead (Object o) => ReferenceEquals (o, null) || o.destroyed;
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || Dead (a) && Dead (b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => !Dead (o);
		public override bool Equals (object o) => o is Object other ? this == other : o == null && Dead (this);

		/// <summary>
		/// Only a GameObject can be cloned here. Unity also accepts a component and returns the
		/// matching component of the cloned object.
		/// </summary>
		public static Object Instantiate (Object original) => EngineHost.Clone ((GameObject)original, null);
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
			=> EngineHost.Clone ((GameObject)original, g => { g.transform.position = position; g.transform.rotation = rotation; });
		public static void Destroy (Object obj, float t = 0f) => EngineHost.destroys.Add ((obj, Time.time + t));
		public static void DontDestroyOnLoad (Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T> () => go.GetComponent<T> ();
		public Component GetComponent (Type type) => go.GetComponent (type);
		public T GetComponentInParent<T> () => go.GetComponentInParent<T> ();
		public T GetComponentInChildren<T> () => go.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				if (awoken && go.Live) EngineHost.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) => EngineHost.invokes.Add ((this, methodName, Time.time + time));
		public void CancelInvoke (string methodName) => EngineHost.invokes.RemoveAll (i => i.owner == this && i.method == methodName);
		/// <summary>
		/// Returns nothing, whereas Unity's StartCoroutine returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) => EngineHost.Step (this, routine);
		public static void print (object message) => Debug.Log (message);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool prefab, keep;
		bool self = true;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			EngineHost.objects.Add (this);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool Live => activeInHierarchy && !prefab && !destroyed;
		internal IEnumerable<GameObject> Tree () => new[] { this }.Concat (transform.kids.SelectMany (k => k.gameObject.Tree ()));

		public void SetActive (bool value)
		{
			if (self == value) return;
			var was = Tree ().Where (g => g.Live).ToList ();
			self = value;
			if (value && !EngineHost.building) foreach (var g in Tree ().Where (g => g.Live).Except (was).ToList ()) EngineHost.Wake (g);
			else foreach (var g in was) EngineHost.Sleep (g);
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			if (type != typeof (Transform) && Live && !EngineHost.building) EngineHost.Wake (c);
			return c;
		}

		public Component GetComponent (Type type) => components.FirstOrDefault (c => type.IsInstanceOfType (c) && !c.destroyed);
		public T GetComponent<T> () => (T)(object)GetComponent (typeof (T));
		public T GetComponentInParent<T> ()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent (typeof (T)) is Component c) return (T)(object)c;
			return default;
		}
		/// <summary>
		/// Inactive children are searched too. Unity's GetComponentInChildren without arguments
		/// finds components only on active objects.
		/// </summary>
		public T GetComponentInChildren<T> () => (T)(object)Tree ().Select (g => g.GetComponent (typeof (T))).FirstOrDefault (c => c != null);

		/// <summary>
		/// Only whole names are matched. Unity's GameObject.Find also treats a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) => EngineHost.objects.FirstOrDefault (g => g.name == name && g.Live);
	}

	public class Transform : Component
	{
		[NonSerialized] Transform up;
		[NonSerialized] internal readonly List<Transform> kids = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		/// <summary>Keeps the local values, as SetParent (parent, false) does.</summary>
		public Transform parent {
			get => up;
			set { up?.kids.Remove (this); up = value; value?.kids.Add (this); }
		}
		/// <summary>
		/// Searches direct children by exact name only. Unity's Transform.Find also accepts a path
		/// separated by '/'.
		/// </summary>
		public Transform Find (string name) => kids.FirstOrDefault (k => k.name == name);

		public Vector3 lossyScale => up == null ? localScale : Vector3.Scale (up.lossyScale, localScale);
		public Quaternion rotation {
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : Quaternion.Inverse (up.rotation) * value;
		}
		public Vector3 position {
			get => up == null ? localPosition : up.position + up.rotation * Vector3.Scale (up.lossyScale, localPosition);
			set {
				if (up == null) { localPosition = value; return; }
				Vector3 p = Quaternion.Inverse (up.rotation) * (value - up.position), s = up.lossyScale;
				localPosition = new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent) { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
