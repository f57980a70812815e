// Stand-in for UnityEngine.JsonUtility and ISerializationCallbackReceiver (the engine is not here),
// handed on to Newtonsoft.Json with the engine's rules: public and [SerializeField] fields of
// [Serializable] types (no properties, no dictionaries, no object references), lists and arrays,
// enums as numbers, OnBeforeSerialize / OnAfterDeserialize called; FromJsonOverwrite replaces the
// fields the text names and leaves the others.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public static class JsonUtility
	{
		sealed class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Cloner.IsSerialized(f) && !ReferencesObject(f.FieldType)) members.Add(f);
				}
				return members;
			}

			static bool ReferencesObject(Type t)
			{
				if (t.IsArray) t = t.GetElementType();
				else if (t.IsGenericType) t = t.GetGenericArguments()[0];
				return typeof(Object).IsAssignableFrom(t);
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
				{
					c.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
					c.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
				}
				return c;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		/// <summary>
		/// Unlike Unity, whose FromJson throws an ArgumentException when the target type derives
		/// from MonoBehaviour, this stub makes no such check and hands any type to Newtonsoft.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			return JsonConvert.DeserializeObject(json, type, settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json)) return;
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
		}
	}
}
