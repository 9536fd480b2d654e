// Stand-in for the Unity engine's object model: objects, the GameObject tree, components and
// behaviours. The engine's loop, coroutines and copies live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal virtual bool f_IsDead() { return m_destroyed; }

		/// <summary>
		/// As in the engine, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool lb_aNull = (object)a == null || a.f_IsDead();
			bool lb_bNull = (object)b == null || b.f_IsDead();
			if (lb_aNull || lb_bNull)
				return lb_aNull && lb_bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject is accepted here: a component passed in throws InvalidCastException.
		/// Unity copies the component's whole object and returns the copy's matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject lh_copy = Engine.f_Copy((GameObject)original, position, rotation);
			return lh_copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.f_Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject lh_object = target is Component ? ((Component)target).gameObject : (GameObject)target;
			while (lh_object.transform.parent != null)
				lh_object = lh_object.transform.parent.gameObject;
			lh_object.m_keep = true;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> ml_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;

		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when a tag that is not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept. Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			f_Attach(transform);
			Engine.ml_objects.Add(this);
		}

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed)
				return;
			bool lb_was = activeInHierarchy;
			m_activeSelf = value;
			if (lb_was && !value)
				Engine.f_Deactivate(this);
			else if (!lb_was && activeInHierarchy)
				Engine.f_AwakeTree(this);
		}

		internal void f_Attach(Component c)
		{
			c.gameObject = this;
			ml_components.Add(c);
			if (c is MonoBehaviour)
				Engine.ml_behaviours.Add((MonoBehaviour)c);
		}

		/// <summary>
		/// Adds a component; a behaviour wakes at once when the object is active and no scene is being
		/// built.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component lc_new = (Component)Activator.CreateInstance(componentType);
			f_Attach(lc_new);
			if (lc_new is MonoBehaviour && activeInHierarchy && !Engine.m_loading)
				Engine.f_Awake((MonoBehaviour)lc_new);
			return lc_new;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in ml_components)
				if (c is T && !c.m_destroyed)
					return (T)(object)c;
			return default(T);
		}

		internal List<T> f_All<T>()
		{
			List<T> ll_found = new List<T>();
			foreach (Component c in ml_components)
				if (c is T && !c.m_destroyed)
					ll_found.Add((T)(object)c);
			return ll_found;
		}

		public T GetComponentInChildren<T>()
		{
			T[] la_found = GetComponentsInChildren<T>();
			return la_found.Length > 0 ? la_found[0] : default(T);
		}

		/// <summary>
		/// Depth first, this object first, active objects only.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> ll_found = new List<T>();
			f_Collect(ll_found);
			return ll_found.ToArray();
		}

		void f_Collect<T>(List<T> found)
		{
			if (!activeInHierarchy)
				return;
			found.AddRange(f_All<T>());
			foreach (Transform t in transform.ml_children)
				t.gameObject.f_Collect(found);
		}

		/// <summary>
		/// The first active object of that name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.ml_objects)
				if (g.name == name && g.activeInHierarchy && !g.m_destroyed)
					return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool f_IsDead() { return m_destroyed || gameObject.m_destroyed; }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	/// <summary>
	/// World position and scale follow the parents' positions and scales; rotation is kept as it was
	/// set and does not turn the children.
	/// </summary>
	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> ml_children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 lv_world = position;
				if (m_parent != null)
					m_parent.ml_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.ml_children.Add(this);
				position = lv_world;
			}
		}

		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 lv_scale = m_parent.lossyScale;
				Vector3 lv_offset = value - m_parent.position;
				localPosition = new Vector3(f_Div(lv_offset.x, lv_scale.x), f_Div(lv_offset.y, lv_scale.y), f_Div(lv_offset.z, lv_scale.z));
			}
		}

		static float f_Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.m_euler; } }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public int childCount { get { return ml_children.Count; } }
		public Transform GetChild(int index) { return ml_children[index]; }

		/// <summary>
		/// Only a direct child's exact name matches here. Unity's Transform.Find also accepts a
		/// path such as "a/b" and descends through it.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform t in ml_children)
				if (t.name == name)
					return t;
			return null;
		}

		public Transform FindChild(string name) { return Find(name); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.f_StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		/// <summary>
		/// Started by name, so that StopCoroutine can stop it by the same name.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo lm_method = Engine.f_Method(GetType(), methodName);
			object[] la_args = lm_method.GetParameters().Length == 0 ? null : new object[] { value };
			return Engine.f_StartCoroutine(this, (IEnumerator)lm_method.Invoke(this, la_args), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.ml_coroutines)
				if (c.m_owner == this && c.m_name == methodName)
					c.m_done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.ml_coroutines)
				if (c.m_owner == this)
					c.m_done = true;
		}

		public void Invoke(string methodName, float time) { Engine.f_Invoke(this, methodName, time); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal bool m_done;
		internal int m_frame;
		internal double m_wakeAt;
		internal Coroutine m_waitFor;
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		/// <summary>
		/// The item name is dropped here. In Unity, it names an entry added to the component's
		/// Inspector menu.
		/// </summary>
		public ContextMenu(string itemName) { }
	}
}
