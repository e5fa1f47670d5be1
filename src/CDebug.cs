/*
 * Wraps Unity's Debug logging and line and ray drawing so each call is passed on only when
 * Debug.isDebugBuild is true, which holds in the editor and development builds. Callers still
 * evaluate their arguments in release builds, where the call does nothing.
 */
using UnityEngine;

public static class CDebug
{
    /// <summary>
    /// Context is the object the editor highlights when the logged message is selected.
    /// </summary>
    public static void Log(object message, Object context = null)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(message, context);
        }
    }

    public static void LogWarning(object message, Object context = null)
    {
        if (Debug.isDebugBuild)
        {
            Debug.LogWarning(message, context);
        }
    }

    public static void LogError(object message, Object context = null)
    {
        if (Debug.isDebugBuild)
        {
            Debug.LogError(message, context);
        }
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f, bool depthTest = false)
    {
        if (Debug.isDebugBuild)
        {
            Debug.DrawLine(start, end, color, duration, depthTest);
        }
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f, bool depthTest = false)
    {
        if (Debug.isDebugBuild)
        {
            Debug.DrawRay(start, dir, color, duration, depthTest);
        }
    }
}
