// Stand-in for the Unity engine: Object (identity, null once destroyed, Instantiate with reference remapping, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name;
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			World.destroyQueue.Add((obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A non-root object here marks its root to survive loading, while Unity honours
			// DontDestroyOnLoad only for root GameObjects or components on them and otherwise logs
			// a warning.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return World.objects.Where(g => g.activeInHierarchy).ToArray();
			return World.objects.Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, (position, rotation));

		// Clones the whole hierarchy of the original; references inside it point to the clones.
		static Object Clone(Object original, Transform parent, bool keepLocal, (Vector3, Quaternion)? place)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			Transform t = copy.transform;
			if (parent != null)
				t.SetParentRaw(parent);
			if (place.HasValue) { t.position = place.Value.Item1; t.rotation = place.Value.Item2; }
			else if (!keepLocal) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
			foreach (var comp in map.Values.OfType<Component>()) comp.OnAttached();
			World.Activate(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.activeSelf = source.activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var clone = World.Create(c.GetType());
				clone.gameObject = go;
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static bool IsEngineType(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro") || t.Namespace.StartsWith("BansheeGz"));

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform ft) { ((Transform)to).CopyLocal(ft); return; }
			if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))))
						continue;
					if (!engine && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (CopyValue(f.GetValue(from), map, engine, out object v)) f.SetValue(to, v);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<Object, Object> map, bool engine, out object result)
		{
			result = v;
			switch (v)
			{
				case null: return true;
				case Object o: result = map.TryGetValue(o, out Object c) ? c : o; return true;
				case string: return true;
				case Delegate: return engine;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, engine, out object e)) arr.SetValue(e, i);
					result = arr; return true;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return true;
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) { CopyValue(item, map, engine, out object e); copy.Add(e); }
				result = copy; return true;
			}
			if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute)) && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t))
			{
				object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
				if (t.IsValueType && !t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType)) return true;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (CopyValue(f.GetValue(v), map, engine, out object e)) f.SetValue(copy, e);
				result = copy; return true;
			}
			return engine;
		}
	}

	public class SerializeField : Attribute { }
}
