// Stand-in for the Unity engine's player loop, scene loading and messaging. Not Unity's code. The host
// program (example/, the tests) registers scene builders, opens a scene and runs frames; nothing is rendered,
// what would be drawn or played is recorded here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)> ();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)> ();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> (StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<int, string> buildIndex = new Dictionary<int, string> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static bool building;
		static string nextScene;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static bool tapped;
		internal static Vector3 mouse;

		/// <summary>The log, the scenes asked for, what OnGUI drew this frame, the URLs opened and the clips played.</summary>
		public static readonly List<string> Log = new List<string> ();
		public static readonly List<string> ScenesLoaded = new List<string> ();
		public static readonly List<(Rect rect, object content)> Drawn = new List<(Rect, object)> ();
		public static readonly List<string> UrlsOpened = new List<string> ();
		public static readonly List<AudioClip> ClipsPlayed = new List<AudioClip> ();
		public static string Scene { get; private set; }

		/// <summary>Forgets every object, timer, record, input and pref; keeps the registered scenes.</summary>
		public static void Reset ()
		{
			foreach (var g in objects) g.destroyed = true;
			foreach (var c in objects.SelectMany (g => g.components)) c.destroyed = true;
			objects.Clear (); invokes.Clear (); destroys.Clear (); routines.Clear (); keys.Clear ();
			Log.Clear (); ScenesLoaded.Clear (); Drawn.Clear (); UrlsOpened.Clear (); ClipsPlayed.Clear ();
			Time.time = 0; Time.deltaTime = 1 / 60f; Time.timeScale = 1; Time.frameCount = 0;
			PlayerPrefs.prefs.Clear ();
			Application.platform = RuntimePlatform.Android; Application.isEditor = false;
			Screen.width = 1920; Screen.height = 1080; AudioListener.volume = 1;
			Random.rng = new System.Random (1);
			GUI.skin = null; tapped = false; nextScene = Scene = null;
		}

		public static void Register (string name, int index, Action build)
		{
			builders[name] = build;
			if (index >= 0) buildIndex[index] = name;
		}

		/// <summary>Builds a scene at once, as the player does with the first scene. Names match whatever their case, as in Unity.</summary>
		public static void Open (string name)
		{
			// A name with no registered builder still becomes the current scene and opens empty,
			// whereas Unity refuses to load a scene that is not in the build.
			Scene = builders.Keys.FirstOrDefault (k => builders.Comparer.Equals (k, name)) ?? name;
			int first = objects.Count;
			building = true;
			try { if (builders.TryGetValue (name, out var build)) build (); }
			finally { building = false; }
			foreach (var g in objects.Skip (first).Where (g => g.Live).ToList ()) Wake (g);
		}

		/// <summary>Marks an object and its children as a prefab: kept out of the scene, only its clones run.</summary>
		public static GameObject Prefab (GameObject root)
		{
			foreach (var g in root.Tree ()) g.prefab = true;
			return root;
		}

		public static void Press (KeyCode key) => keys.Add (key);
		/// <summary>A touch or left click at a screen point (origin bottom left), for the next frame.</summary>
		public static void Tap (float x, float y) { tapped = true; mouse = new Vector3 (x, y, 0); }
		public static void Pause (bool paused) => SendAll ("OnApplicationPause", paused);

		public static void Run (float seconds)
		{
			for (int frame = 0; frame < Math.Round (seconds * 60); frame++) Frame ();
		}

		public static IEnumerable<GameObject> ActiveRoots () => objects.Where (g => g.Live && g.transform.parent == null).ToList ();

		public static void Frame ()
		{
			Time.frameCount++;
			// Every frame counts as exactly 1/60 s, so deltaTime is timeScale / 60; Unity measures
			// the real frame time.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (var c in Running ().Where (c => !c.started).ToList ())
				if (!c.destroyed && c.go.Live) { c.started = true; Send (c, "Start"); }
			SendAll ("Update");
			foreach (var i in invokes.Where (i => i.at <= Time.time).OrderBy (i => i.at).ToList ())
				if (invokes.Remove (i) && i.owner) Send (i.owner, i.method);
			foreach (var r in routines.Where (r => r.at <= Time.time && r.frame < Time.frameCount).ToList ()) {
				routines.Remove (r);
				if (r.owner && r.owner.go.Live) Step (r.owner, r.routine);
			}
			SendAll ("LateUpdate");
			Drawn.Clear ();
			// OnGUI is sent once per frame here, whereas Unity can call it several times a frame,
			// once per GUI event.
			SendAll ("OnGUI");
			foreach (var d in destroys.Where (d => d.at <= Time.time).ToList ()) { destroys.Remove (d); Kill (d.obj); }
			keys.Clear (); tapped = false;
			if (nextScene != null) {
				string name = nextScene;
				nextScene = null;
				foreach (var g in objects.Where (g => g.transform.parent == null && !g.keep).ToList ()) Kill (g);
				Open (name);
			}
		}

		internal static void Load (string name) { ScenesLoaded.Add (name); nextScene = name; }
		internal static void Load (int index) => Load (buildIndex.TryGetValue (index, out var name) ? name : index.ToString ());

		static IEnumerable<MonoBehaviour> Running ()
			=> objects.Where (g => g.Live).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (c => c.enabled).ToList ();

		static void SendAll (string message, params object[] args)
		{
			foreach (var c in Running ())
				if (!c.destroyed && c.go.Live && c.enabled && (c.started || message == "OnApplicationPause")) Send (c, message, args);
		}

		internal static void Send (Component c, string message, params object[] args)
		{
			if (!methods.TryGetValue ((c.GetType (), message), out var m)) {
				for (var t = c.GetType (); m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == message && x.GetParameters ().Length == args.Length);
				methods[(c.GetType (), message)] = m;
			}
			// A returned IEnumerator is dropped, so an IEnumerator Start does not run as a
			// coroutine as it would in Unity.
			try { m?.Invoke (c, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture (e.InnerException).Throw (); }
		}

		internal static void Wake (Component c)
		{
			if (!c.awoken) { c.awoken = true; Send (c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.destroyed) Send (c, "OnEnable");
		}
		internal static void Wake (GameObject g) { foreach (var c in g.components.ToList ()) Wake (c); }
		internal static void Sleep (GameObject g)
		{
			foreach (var c in g.components.ToList ()) if (c.awoken && c is Behaviour b && b.enabled) Send (c, "OnDisable");
			routines.RemoveAll (r => r.owner.go == g);
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext ()) return;
			// Any yielded value other than WaitForSeconds waits one frame, including an
			// IEnumerator, which Unity would run as a nested coroutine.
			float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
			routines.Add ((owner, routine, Time.time + wait, Time.frameCount));
		}

		static void Kill (Object obj)
		{
			if (!obj) return;
			if (obj is Component c) {
				if (c.go.Live && c.awoken && c is Behaviour b && b.enabled) Send (c, "OnDisable");
				if (c.awoken) Send (c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove (c);
				return;
			}
			var root = (GameObject)obj;
			var tree = root.Tree ().ToList ();
			foreach (var g in tree.Where (g => g.Live)) Sleep (g);
			foreach (var c2 in tree.SelectMany (g => g.components)) { if (c2.awoken) Send (c2, "OnDestroy"); c2.destroyed = true; }
			foreach (var g in tree) { g.destroyed = true; objects.Remove (g); }
			root.transform.parent = null;
		}

		/// <summary>
		/// Instantiate: copies the hierarchy, its components' serialized fields (references into it point at the
		/// copy's own parts, lists are copied), names the root "NAME(Clone)", then wakes the copy.
		/// </summary>
		internal static GameObject Clone (GameObject original, Action<GameObject> place)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject Copy (GameObject src, Transform parent)
			{
				var dst = new GameObject (src.name) { tag = src.tag };
				if (!src.activeSelf) dst.SetActive (false);
				dst.transform.parent = parent;
				map[src] = dst;
				foreach (var c in src.components)
					map[c] = c is Transform ? dst.transform : dst.AddComponent (c.GetType ());
				foreach (var k in src.transform.kids) Copy (k.gameObject, dst.transform);
				return dst;
			}
			bool wasBuilding = building;
			building = true;
			var root = Copy (original, null);
			building = wasBuilding;
			root.name += "(Clone)";
			foreach (var pair in map.Where (p => p.Key is Component).ToList ())
				for (var t = pair.Key.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || t.Namespace == "UnityEngine" || f.IsDefined (typeof (SerializeField))))
							f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
			place?.Invoke (root);
			if (!building) foreach (var g in root.Tree ().Where (g => g.Live).ToList ()) Wake (g);
			return root;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue (o, out var copy) ? copy : o;
			if (!(value is IList list)) return value;
			var result = value is Array a ? (IList)a.Clone () : (IList)Activator.CreateInstance (value.GetType (), list);
			for (int i = 0; i < result.Count; i++) result[i] = Remap (result[i], map);
			return result;
		}
	}
}
