// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b) && ((object)a == null || (object)b == null || ReferenceEquals(a, b));
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) => Engine.Find(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => Engine.Find(type).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keep, isAsset;
		readonly Transform tr;

		public GameObject() : this("GameObject") { }
		public GameObject(string name) : this(name, Engine.buildingPrefab > 0) { Engine.Register(this); }
		internal GameObject(string name, bool asset)
		{
			this.name = name; isAsset = asset;
			tr = new Transform();
			Attach(tr);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public Transform transform => tr;
		public GameObject gameObject => this;
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeInHierarchy => activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Deactivating only clears the flag here, whereas Unity also calls OnDisable on the
		/// object's enabled scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			if (value) Engine.AwakeTree(this);
		}
		public void SetActiveRecursively(bool state)
		{
			activeSelfFlag = state;
			foreach (Transform c in tr) c.gameObject.SetActiveRecursively(state);
			if (state) Engine.AwakeTree(this);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
		public Component GetComponentInChildren(Type type) => InTree(false).FirstOrDefault(c => type.IsInstanceOfType(c));
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => InTree(includeInactive).OfType<T>().ToArray();
		internal IEnumerable<Component> InTree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in components.ToArray()) if (!c.destroyed) yield return c;
			foreach (Transform ch in tr)
				foreach (var c in ch.gameObject.InTree(includeInactive)) yield return c;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
					if (!mb.destroyed) found |= Engine.Call(mb, methodName, value);
			if (!found) Debug.LogError("SendMessage: nothing on " + name + " answers " + methodName);
		}

		public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject Find(string name)
		{
			if (name.Contains("/")) return Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)
				.Select(g => name.StartsWith(g.name + "/") ? g.transform.Find(name.Substring(g.name.Length + 1)) : null).FirstOrDefault(t => t != null)?.gameObject;
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get { return go?.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
		public Animation animation => go.animation;
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Here this is a plain flag, while Unity calls OnEnable or OnDisable when it is toggled.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos, localScl = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		/// <summary>
		/// Unity lets this be set as well; here it can only be read, so local rotation changes go
		/// through rotation, Rotate or LookAt.
		/// </summary>
		public Quaternion localRotation => localRot;
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = (parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value).Normalised(); }
		}
		public Vector3 lossyScale => parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl);
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent
		{
			get { return parentTr; }
			set
			{
				if (value == this) return;
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				parentTr?.children.Remove(this);
				parentTr = value;
				value?.children.Add(this);
				if (value != null && go.isAsset != value.go.isAsset) Engine.Register(go, value.go.isAsset);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
				if (value != null && go.activeInHierarchy) Engine.AwakeTree(go);
			}
		}
		public Transform root => parentTr == null ? this : parentTr.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public void Translate(Vector3 t) => position += TransformDirection(t);
		public void Rotate(Vector3 axis, float angle) => localRot = (localRot * Quaternion.AngleAxis(angle, axis)).Normalised();
		public void RotateAroundLocal(Vector3 axis, float angle) => Rotate(axis, angle * Mathf.Rad2Deg);
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}


	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Unity's RequireComponent also takes two or three types, kept in m_Type1 and m_Type2;
		/// this stub keeps one, and AddComponent reads only this field.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
}
