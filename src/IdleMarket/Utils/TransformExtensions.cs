/*
 * Returns a transform's direct children in sibling order. Grandchildren are not included, and a
 * transform with no children gives an empty array.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public static class TransformExtensions
    {
        public static Transform[] GetAllChildPoints(this Transform transform)
        {
            Transform[] points = new Transform[transform.childCount];

            for (int i = 0; i < points.Length; i++)
            {
                points[i] = transform.GetChild(i);
            }

            return points;
        }
    }
}
