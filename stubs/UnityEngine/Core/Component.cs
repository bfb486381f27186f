// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (enabled state, Invoke by method name).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		/// <summary>
		/// This is a plain string comparison; Unity also reports an error when the tag is not
		/// defined in the project, which this stub does not.
		/// </summary>
		public bool CompareTag(string tag) => gameObject.tag == tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

		// Hooks for the engine's own parts (physics keeps its registries with them).
		internal virtual void OnAttached() { }
		internal virtual void OnDetached() { }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					World.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invocation { target = this, method = methodName, time = Time.time + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			World.invokes.Add(new World.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
		public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
		public bool IsInvoking(string methodName) => World.invokes.Any(i => i.target == (object)this && i.method == methodName);
	}
}
