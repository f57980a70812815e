// Stand-in for the engine's object cloning behind UnityEngine.Object.Instantiate (the engine is not
// here): copies a GameObject hierarchy with its components' serialised fields. Game types keep the
// engine's rule (public or [SerializeField] fields of serialisable types); the stand-in components of
// this assembly copy every field not marked [NonSerialized]. Lists, arrays, dictionaries and
// [Serializable] objects are copied; references to objects inside the copied hierarchy point at the
// copies, other references stay. Awake/OnEnable come once the whole clone is in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Dictionary<object, object> plain = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
			if ((object)source == null)
			{
				Object copy = (Object)New(original.GetType());
				CopyFields(original, copy, map, plain);
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			GameObject root = CloneTree(source, map);
			root.m_Name = source.m_Name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component c) || c is Transform) continue;
				CopyFields(c, pair.Value, map, plain);
				if (c is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
			}
			Transform t = root.transform, st = source.transform;
			if ((object)parent != null)
			{
				t.m_Parent = parent;
				parent.children.Add(t);
			}
			if (placed)
			{
				t.position = position;
				t.rotation = rotation;
			}
			else if ((object)parent == null || worldStays)
			{
				t.position = st.position;
				t.rotation = st.rotation;
				if ((object)parent != null) t.localScale = Divide(st.lossyScale, parent.lossyScale);
			}
			Engine.Refresh(root);
			return map[original];
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.m_Name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			Transform t = go.transform, st = source.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = Engine.CreateComponent(go, c.GetType());
			foreach (Transform child in st.children)
			{
				if (child.m_GameObject.destroyed) continue;
				Transform ct = CloneTree(child.m_GameObject, map).transform;
				ct.m_Parent = t;
				t.children.Add(ct);
			}
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, Dictionary<object, object> plain)
		{
			foreach (FieldInfo f in Fields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map, plain));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> plain)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is MemberInfo) return v;
			// In this stub, shared and cyclic references in copied objects stay shared in the
			// clone, and nesting has no depth limit. Unity instead writes each [Serializable]
			// class field inline, so two fields holding one such object end up with two separate
			// objects, and nesting stops at a fixed depth.
			if (plain.TryGetValue(v, out object done)) return done;
			if (v is Delegate d) return Remap(d, map);
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				plain[v] = r;
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, plain), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				plain[v] = r;
				foreach (object x in (IList)v) r.Add(CopyValue(x, map, plain));
				return r;
			}
			if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary r = (IDictionary)Activator.CreateInstance(t);
				plain[v] = r;
				foreach (DictionaryEntry e in dict) r[CopyValue(e.Key, map, plain)] = CopyValue(e.Value, map, plain);
				return r;
			}
			if ((t.Namespace ?? "").StartsWith("System") || t.Assembly != stubs && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = New(t);
			plain[v] = copy;
			CopyFields(v, copy, map, plain);
			return copy;
		}

		static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate p = part;
				if (part.Target is Object o && map.TryGetValue(o, out Object m)) p = Delegate.CreateDelegate(part.GetType(), m, part.Method);
				result = Delegate.Combine(result, p);
			}
			return result;
		}

		static object New(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>The fields Instantiate copies, from the type down to the engine's own base classes.</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == stubs ? !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f)) list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		/// <summary>The engine's rule for a serialised field.</summary>
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializable(f.FieldType, true);
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return false;
			if (t.IsValueType && t.Assembly == stubs) return true;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
