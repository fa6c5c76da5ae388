// Stand-in for iTween's iTweenPath: named node lists that GetPath finds among the enabled paths.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    // A path has at least two nodes; data sets them.
    public List<Vector3> nodes = new List<Vector3> { Vector3.zero, Vector3.zero };

    static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

    void OnEnable() { enabledPaths.Remove(this); enabledPaths.Add(this); }
    void OnDisable() { enabledPaths.Remove(this); }

    // The nodes as they are now of the most recently enabled path of that name (case ignored); null if none.
    public static Vector3[] GetPath(string requestedName)
    {
        for (int i = enabledPaths.Count - 1; i >= 0; i--)
        {
            iTweenPath p = enabledPaths[i];
            if (p != null && string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return p.nodes.ToArray();
        }
        Debug.Log("iTweenPath: no enabled path named " + requestedName);
        return null;
    }
}
