// Stand-in for UnityEngine.Physics (the engine is not here): ray queries against every enabled collider of the
// active scene objects, and trigger contacts: once a frame, pairs of colliders whose world bounds overlap, one
// of them a trigger and one with a Rigidbody, get OnTriggerEnter(other) when the overlap starts and
// OnTriggerExit(other) when it stops (sent to the behaviours of both objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Collide = 2 }

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static bool queriesHitTriggers = true;

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
			=> Raycast(ray, out _, maxDistance, layerMask, queryTriggerInteraction);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default;
			bool found = false;
			foreach (RaycastHit h in Query(ray, maxDistance, layerMask, queryTriggerInteraction))
				if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
			=> Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

		// Every collider hit once (its nearest hit), in no particular order, as in the engine
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
			=> Query(ray, maxDistance, layerMask, queryTriggerInteraction).ToArray();

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
			=> RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);

		static List<RaycastHit> Query(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction qti)
		{
			bool hitTriggers = qti == QueryTriggerInteraction.Collide || qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !hitTriggers) continue;
				if (c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
			}
			return hits;
		}

		// Trigger contacts
		static bool initialized;
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Init()
		{
			if (initialized) return;
			initialized = true;
			Engine.AddFrameHook(UpdateTriggers);
			Engine.AddResetHook(contacts.Clear);
		}

		static void UpdateTriggers()
		{
			List<Collider> live = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled) { live.Add(c); bounds.Add(c.bounds); }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !bounds[i].Intersects(bounds[j])) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					now.Add(contacts.Contains((b, a)) ? (b, a) : (a, b));
				}
			List<(Collider, Collider)> ended = new List<(Collider, Collider)>();
			foreach (var pair in contacts) if (!now.Contains(pair)) ended.Add(pair);
			List<(Collider, Collider)> started = new List<(Collider, Collider)>();
			foreach (var pair in now) if (!contacts.Contains(pair)) started.Add(pair);
			contacts.Clear();
			contacts.UnionWith(now);
			// a pair that ended because an object went away (destroyed or inactive) gets no exit, as in the engine
			foreach (var (a, b) in ended)
				if (live.Contains(a) && live.Contains(b)) Send(a, b, "OnTriggerExit");
			foreach (var (a, b) in started) Send(a, b, "OnTriggerEnter");
		}

		static void Send(Collider a, Collider b, string message)
		{
			if (a != null && b != null && a.gameObject.activeInHierarchy) Engine.SendMessageToBehaviours(a.gameObject, message, b);
			if (a != null && b != null && b.gameObject.activeInHierarchy) Engine.SendMessageToBehaviours(b.gameObject, message, a);
		}
	}
}
