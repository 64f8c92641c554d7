/*
 * Extension helpers for GameObject that build a slash-separated hierarchy path, set a layer on a
 * whole hierarchy and fetch a component from the direct parent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public static class GameObjectExtension
{
    /// <summary>
    /// Collects names from the object up to the root and then reverses them: a child Piece under
    /// Stage under Root gives /Root/Stage/Piece.
    /// </summary>
    public static string GetPath(this GameObject go)
    {
        List<string> names = new List<string>();
        Transform current = go.transform;
        while (true)
        {
            names.Add(current.name);

            current = current.parent;
            if (current == null)
            {
                break;
            }
        }
        names.Reverse();

        return "/" + string.Join("/", names.ToArray());
    }

    public static void SetLayer(this GameObject go, int layerNumber)
    {
        // The true argument includes inactive children.
        foreach( Transform trans in go.GetComponentsInChildren<Transform>(true) )
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    public static void SetLayer(this GameObject go, string layerName)
    {
        int layerNumber = LayerMask.NameToLayer(layerName);
        go.SetLayer(layerNumber);
    }

    public static T GetComponentInParent<T>(this GameObject go) where T : Component
    {
        // Looks only at the immediate parent, not at the object itself or at higher ancestors.
        return go.transform.parent.GetComponent<T>();
    }
}
