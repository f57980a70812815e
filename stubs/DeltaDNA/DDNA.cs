// Stand-in for the DeltaDNA SDK's DDNA object and Logger (the SDK is not here; nothing is sent over
// the network). Once StartSDK has run, RecordEvent writes the event's name and parameters as one
// JSON line to the engine log (Debug.Log, so Application.logMessageReceived sees it).
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace DeltaDNA
{
	public static class Logger
	{
		public enum Level { DEBUG = 0, INFO = 1, WARN = 2, ERROR = 3 }

		static Level level = Level.WARN;

		static Logger() { Engine.AddResetHook(() => level = Level.WARN); }

		public static void SetLogLevel(Level logLevel) { level = logLevel; }

		internal static void Log(Level messageLevel, string msg)
		{
			if (messageLevel < level) return;
			if (messageLevel == Level.ERROR) UnityEngine.Debug.LogError("[DDSDK] " + msg);
			else if (messageLevel == Level.WARN) UnityEngine.Debug.LogWarning("[DDSDK] " + msg);
			else UnityEngine.Debug.Log("[DDSDK] " + msg);
		}
	}

	public class DDNA : Singleton<DDNA>
	{
		public string ClientVersion { get; set; }

		public string UserID { get; private set; }

		public bool HasStarted { get; private set; }

		public void SetLoggingLevel(Logger.Level level) { Logger.SetLogLevel(level); }

		public void StartSDK(string envKey, string collectURL, string engageURL)
		{
			StartSDK(envKey, collectURL, engageURL, null);
		}

		public void StartSDK(string envKey, string collectURL, string engageURL, string userID)
		{
			UserID = string.IsNullOrEmpty(userID) ? System.Guid.NewGuid().ToString() : userID;
			HasStarted = true;
			Logger.Log(Logger.Level.INFO, "Started SDK for environment " + envKey + " as user " + UserID + ", client version " + ClientVersion);
		}

		public void RecordEvent<T>(T gameEvent) where T : GameEvent<T>
		{
			if (!HasStarted)
			{
				Logger.Log(Logger.Level.WARN, "Event " + gameEvent.Name + " not recorded: the SDK has not started");
				return;
			}
			UnityEngine.Debug.Log(JsonConvert.SerializeObject(gameEvent.AsDictionary(), Formatting.None, new StringEnumConverter()));
		}
	}
}
