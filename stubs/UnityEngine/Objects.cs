// Stands in for the Unity engine's API (UnityEngine 4.x): Object, Component, Behaviour, MonoBehaviour,
// GameObject and the Transform tree. Life-cycle calls (Awake, OnEnable, ...) are made by EngineLoop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>Marks a private field that the inspector (and Instantiate) keeps.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.objName : objName; }
			set { if (this is Component c && c.go != null) c.go.objName = value; else objName = value; }
		}

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// Assets (materials, meshes, ...) are copied field by field.
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation); }

		/// <summary>Runs OnDisable/OnDestroy and removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) EngineLoop.destroyQueue.Add(obj);
		}

		/// <summary>Active game objects, or components on active game objects, of the type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in EngineLoop.objects.Where(g => g.activeInHierarchy))
			{
				if (type.IsInstanceOfType(g)) found.Add(g);
				found.AddRange(g.components.Where(type.IsInstanceOfType));
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public bool active { get { return go.active; } set { go.active = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		/// <summary>Turning a script on or off on an active object runs its OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && b.awoken && go.activeInHierarchy) EngineLoop.Message(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Calls the method (private ones too) once Time.time reaches now + time.</summary>
		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Pending { target = this, method = methodName, due = Time.time + time });
		}

		/// <summary>Runs the routine to its first yield now, then steps it once a frame as its yield allows.</summary>
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public GameObject(string name)
		{
			this.name = name;
			EngineLoop.objects.Add(this);
			transform = (Transform)EngineLoop.Attach(this, typeof(Transform));
		}

		public void SetActive(bool value)
		{
			if (activeSelf != value) EngineLoop.ChangeActive(this, () => activeSelf = value);
		}

		public void SetActiveRecursively(bool state)
		{
			EngineLoop.ChangeActive(this, () => { foreach (GameObject g in EngineLoop.Subtree(this)) g.activeSelf = state; });
		}

		/// <summary>Adds the component (and the ones its RequireComponent names); on an active object runs Awake, then OnEnable.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.m_Type0.IsInstanceOfType)) AddComponent(r.m_Type0);
			Component c = EngineLoop.Attach(this, componentType);
			if (activeInHierarchy) EngineLoop.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		/// <summary>Components of the type on this object and its children, depth first, active objects only.</summary>
		public Component[] GetComponentsInChildren(Type t)
		{
			return EngineLoop.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(t.IsInstanceOfType).ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

		/// <summary>Calls the named method (private ones too) on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>SendMessage to this object and every active child.</summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (GameObject g in EngineLoop.Subtree(this))
				if (g.activeInHierarchy) found |= EngineLoop.Send(g, methodName, parameter);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	/// <summary>Position, rotation and scale relative to the parent; world values go through the parent chain.</summary>
	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Vector3.Unscale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale, as in Unity.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				EngineLoop.ChangeActive(gameObject, () =>
				{
					SetParentRaw(value);
					position = p;
					rotation = r;
					localScale = value == null ? s : Vector3.Unscale(s, value.lossyScale);
				});
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null) value.children.Add(this);
		}

		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or a descendant by a path such as "a/b".</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) break;
			return t;
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
	}
}
