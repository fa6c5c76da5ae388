using UnityEngine;

/// <summary>
/// Logging shortcuts.
/// </summary>
public static class Log
{
    public static void CError(string message)
    {
        Debug.LogError(message);
    }
}
