// Stand-in for the Unity engine: GameObject (components, activation, tags, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws when a tag is not defined in the
		/// tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add(t);
			World.Add(this);
			foreach (Type c in components)
				if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was && !activeInHierarchy) World.Deactivate(this);
			else if (!was && activeInHierarchy) World.Activate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (type == typeof(RectTransform))
				return transform is RectTransform rt ? rt : transform.BecomeRect();
			var c = World.Create(type);
			c.gameObject = this;
			components.Add(c);
			c.OnAttached();
			if (c is MonoBehaviour mb && activeInHierarchy) World.Wake(mb);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, found);
		}
		/// <summary>
		/// Parents are searched whether they are active or not, while Unity's default overload
		/// returns only components on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object o && o == null)) return c;
			}
			return default;
		}


		// Calls a message on every MonoBehaviour of this GameObject, as the engine does (any access level, most derived).
		internal void Message(string method, object arg = null)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed) World.Call(mb, method, arg);
		}

		/// <summary>
		/// Only exact names match here, while Unity's GameObject.Find also accepts a path separated
		/// by '/'.
		/// </summary>
		public static GameObject Find(string name) => World.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => World.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}
}
