// Stand-in for the Unity engine, which can't run here: objects, components, Unity's null rule and
// the messages that scripts receive by name. Only what src/ and play/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// Unity's null rule: a destroyed object, or a component made with new, equals null.
		static bool Dead(Object o) {
			return o is null || o.destroyed || (o is Component c && (c.gameObject is null || c.gameObject.destroyed));
		}

		public static bool operator ==(Object a, Object b) {
			return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Destroys at once and handles only a GameObject; Unity also takes components and destroys
		/// at the end of the frame.
		/// </summary>
		public static void Destroy(Object o) {
			((GameObject)o).Kill();
		}

		public static void DontDestroyOnLoad(Object o) {
			Transform t = o is Component c ? c.transform : ((GameObject)o).transform;
			while (!(t.parent is null)) t = t.parent;
			t.gameObject.keep = true;
		}

		// An active copy of a GameObject with its components and children.
		public static Object Instantiate(Object original) {
			GameObject copy = ((GameObject)original).Copy(null);
			// Always active here, while Unity's copy keeps the original's active state.
			copy.activeSelf = true;
			foreach (GameObject g in copy.Tree()) if (g.activeInHierarchy) g.Changed();
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			// Position and rotation are set after Awake and OnEnable have run on the copy; in
			// Unity they already hold during Awake.
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Components of active scene objects only.
		public static Object[] FindObjectsOfType(Type type) {
			return GameObject.Live<Component>().Where(type.IsInstanceOfType).ToArray();
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static bool loading;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			transform = Add(new Transform());
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name) {
			// Matches the whole name only; Unity also accepts a path with slashes.
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		// Made even without a parameterless constructor, as Unity does; Awake waits for a scene being built.
		public T AddComponent<T>() where T : Component {
			Type type = typeof(T);
			T component = Add((T)(type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type)));
			if (activeInHierarchy) component.Wake();
			return component;
		}

		public void SetActive(bool value) {
			Change(() => activeSelf = value);
		}

		public void SetActiveRecursively(bool value) {
			Change(() => { foreach (GameObject g in Tree()) g.activeSelf = value; });
		}

		internal static List<T> Live<T>() {
			return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		T Add<T>(T component) where T : Component {
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		internal List<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree())).ToList();
		}

		// Sends OnEnable or OnDisable to each object whose activity in the hierarchy changed.
		void Change(Action set) {
			var before = Tree().Select(g => (g, g.activeInHierarchy)).ToList();
			set();
			foreach (var (g, was) in before)
				if (g.activeInHierarchy != was) g.Changed();
		}

		internal void Changed() {
			bool on = activeInHierarchy;
			foreach (Component c in components.ToList())
				if (on) c.Wake();
				else if (c.awake) c.Send("OnDisable");
		}

		internal void Kill() {
			if (destroyed) return;
			foreach (Transform t in transform.children.ToList()) t.gameObject.Kill();
			if (activeInHierarchy) foreach (Component c in components.Where(c => c.awake).ToList()) c.Send("OnDisable");
			foreach (Component c in components.Where(c => c.awake).ToList()) c.Send("OnDestroy");
			destroyed = true;
			all.Remove(this);
			transform.parent = null;
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(parent is null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.rotation = transform.rotation;
			copy.transform.position = transform.position;
			copy.transform.parent = parent;
			foreach (Component c in components)
				if (!(c is Transform)) copy.Add(c.Copy());
			foreach (Transform t in transform.children) t.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		internal Component Copy() {
			Component copy = (Component)MemberwiseClone();
			copy.awake = copy.started = false;
			return copy;
		}

		internal void Wake() {
			if (GameObject.loading) return;
			if (!awake) {
				awake = true;
				Send("Awake");
			}
			Send("OnEnable");
		}

		internal virtual void Send(string message, params object[] args) {
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// Messages are found by name, private ones too.
		internal override void Send(string message, params object[] args) {
			MethodInfo method;
			if (!messages.TryGetValue((GetType(), message), out method))
				messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	// Children follow the parent's position; setting the parent keeps the world position.
	public class Transform : Component {
		Vector3 local;
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// Adds the local offset without turning it by the parent's rotation, unlike Unity.
			get { return up is null ? local : up.position + local; }
			set { local = up is null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = world;
			}
		}

		public void Rotate(Vector3 eulerAngles) {
			// Sums Euler angles; Unity composes the turn in local space, which differs once
			// several axes are turned.
			rotation = Quaternion.Euler(rotation.eulerAngles + eulerAngles);
		}

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
		}
	}
}
