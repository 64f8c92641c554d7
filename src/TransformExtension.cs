/*
 * Extension that shifts a transform's world position by an offset vector.
 */
using UnityEngine;


public static class TransformExtension
{
    public static void Move(this Transform trans, Vector3 distance)
    {
        Vector3 pos = trans.position;
        pos += distance;
        trans.position = pos;
    }
}
