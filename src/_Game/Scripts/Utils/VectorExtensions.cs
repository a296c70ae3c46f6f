/*
 * Drops the height of a 3D vector, keeping x and z as a 2D vector.
 */
using UnityEngine;

namespace _Game.Scripts.Utils
{
    public static class VectorExtensions
    {
        public static Vector2 XZ(this Vector3 v) => new Vector2(v.x, v.z);
    }
}
