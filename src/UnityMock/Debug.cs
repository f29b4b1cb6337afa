/*
 * Static wrappers that forward drawing, break and logging calls to UnityEngine.Debug. Each wrapper
 * carries several Conditional attributes, and a call site is kept when any one of the listed
 * symbols is defined. Otherwise the compiler drops the call together with the evaluation of its
 * arguments, so building message strings costs nothing in stripped builds. Severity sets how
 * widely a call survives: draw and Log calls need the editor, DEVELOPMENT_BUILD or
 * DEBUG_LEVEL_LOG, warnings also survive DEBUG_LEVEL_WARN, and errors and breaks also survive
 * DEBUG_LEVEL_ERROR.
 */
using System.Diagnostics;

namespace UnityMock
{
	public static class Debug
	{

		/// <summary>
		/// Line and ray drawing uses the same narrow symbol set as Log, so it disappears from any
		/// build that defines only DEBUG_LEVEL_WARN or DEBUG_LEVEL_ERROR.
		/// </summary>
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void DrawLine (UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration)
		{
			UnityEngine.Debug.DrawLine (start, end, color, duration);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void DrawLine (UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color)
		{
			UnityEngine.Debug.DrawLine (start, end, color);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void DrawLine (UnityEngine.Vector3 start, UnityEngine.Vector3 end)
		{
			UnityEngine.Debug.DrawLine (start, end);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void DrawRay (UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color)
		{
			UnityEngine.Debug.DrawRay (start, dir, color);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void DrawRay (UnityEngine.Vector3 start, UnityEngine.Vector3 dir)
		{
			UnityEngine.Debug.DrawRay (start, dir);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void DrawRay (UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color, float duration)
		{
			UnityEngine.Debug.DrawRay (start, dir, color, duration);
		}
		/// <summary>
		/// Pausing calls are kept under every listed level, including DEBUG_LEVEL_ERROR on its own,
		/// so a build set up for errors only still reaches them.
		/// </summary>
		[Conditional("DEBUG_LEVEL_ERROR"),Conditional("DEBUG_LEVEL_WARN"),Conditional("DEVELOPMENT_BUILD"),Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG")]
		public static void Break ()
		{
			UnityEngine.Debug.Break ();
		}
		[Conditional("DEBUG_LEVEL_ERROR"),Conditional("DEBUG_LEVEL_WARN"),Conditional("DEVELOPMENT_BUILD"),Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG")]
		public static void DebugBreak ()
		{
			UnityEngine.Debug.DebugBreak ();
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void Log (object message)
		{
			UnityEngine.Debug.Log (message);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void Log (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.Log (message, context);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_ERROR"),Conditional("DEBUG_LEVEL_WARN"),Conditional("DEVELOPMENT_BUILD"),Conditional("DEBUG_LEVEL_LOG")]
		public static void LogError (object message)
		{
			UnityEngine.Debug.LogError (message);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_ERROR"),Conditional("DEBUG_LEVEL_WARN"),Conditional("DEVELOPMENT_BUILD"),Conditional("DEBUG_LEVEL_LOG")]
		public static void LogError (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogError (message, context);
		}
		/// <summary>
		/// Warnings survive DEBUG_LEVEL_WARN but not DEBUG_LEVEL_ERROR alone, which places them
		/// between the Log set and the LogError set.
		/// </summary>
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_WARN"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void LogWarning (object message)
		{
			UnityEngine.Debug.LogWarning (message);
		}
		[Conditional("UNITY_EDITOR"),Conditional("DEBUG_LEVEL_WARN"),Conditional("DEBUG_LEVEL_LOG"),Conditional("DEVELOPMENT_BUILD")]
		public static void LogWarning (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogWarning (message, context);
		}
		/// <summary>
		/// Unlike UnityEngine.Debug.isDebugBuild, this property is not conditional and returns
		/// false in every build, the editor included.
		/// </summary>
		public static bool	isDebugBuild{get{return false;}}
	}
}
