// Stand-in for UnityEngine.Application (the engine is not here): the player's version strings and
// platform, the data folders (persistentDataPath settable by the host or tests), and the log event
// that Debug raises.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string s_PersistentDataPath;

		public static event LogCallback logMessageReceived;

		public static string version { get { return "1.0"; } }

		public static string unityVersion { get { return "2017.4.40f1"; } }

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>Settable (tests use a temp folder); created when first asked for.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = s_PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-player-data");
				Directory.CreateDirectory(path);
				return path;
			}
			set { s_PersistentDataPath = value; }
		}

		/// <summary>The project's script and asset folder (the parent of Resources.root).</summary>
		public static string dataPath { get { return Path.GetDirectoryName(Resources.root.TrimEnd(Path.DirectorySeparatorChar)); } }

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		internal static void Reset() { logMessageReceived = null; }
	}
}
