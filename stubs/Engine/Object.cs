// Stand-in for UnityEngine.Object (the engine is not here): names and ids, Instantiate (a hierarchy
// clone, see Cloner.cs), Destroy at the end of the frame or after a delay, DestroyImmediate,
// DontDestroyOnLoad, FindObjectOfType(s), and the engine's null rule: a destroyed object compares
// equal to null. Prefabs are ordinary GameObjects marked with MakePrefab (see Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceID = --s_NextId;
		internal string m_Name = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set
			{
				if (this is Component c && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value;
				else m_Name = value;
			}
		}

		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return m_InstanceID; }

		// --- Instantiate ---

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, true, false, default(Vector3), default(Quaternion)); }

		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Clone(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Clone(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		// --- Destroy ---

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + Math.Max(0f, t));
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// <summary>
		/// allowDestroyingAssets is ignored here, so this call acts the same as
		/// DestroyImmediate(obj); Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
			if (IsNull(go)) return;
			// For a child object this marks its whole root hierarchy as kept across loads. Unity
			// keeps only root objects, or components on them, and for a child it logs a warning
			// instead.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// --- Find ---

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.IsLive) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.IsLive) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) result.Add(c);
			}
			return result.ToArray();
		}

		// --- Prefabs (host API) ---

		/// <summary>Marks go (and all under it) as a prefab: kept out of the scene's lifecycle and
		/// searches, kept across scene loads; Instantiate makes live copies of it.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			Engine.Refresh(go);
			return go;
		}
	}
}
