// Stand-in for UnityEngine.Debug (the engine is not here): messages go to the console's error
// stream (standard output is the player's view) and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }

		/// <summary>
		/// The context argument is ignored in this stub; Unity ties the message to that object so
		/// the Console can select it.
		/// </summary>
		public static void Log(object message, Object context) { Write(message, LogType.Log); }

		public static void LogWarning(object message) { Write(message, LogType.Warning); }

		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }

		public static void LogError(object message) { Write(message, LogType.Error); }

		public static void LogError(object message, Object context) { Write(message, LogType.Error); }

		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context)
		{
			string text = exception.GetType().Name + ": " + exception.Message;
			Console.Error.WriteLine(text + Environment.NewLine + exception.StackTrace);
			Application.Log(text, exception.StackTrace ?? "", LogType.Exception);
		}

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Log(text, "", type);
		}
	}
}
