/*
 * Static helpers for comma-separated number lists, 2D distance checks and a linear range mapping.
 * The Vector3 distance overloads all pass into the float versions, which bump static call
 * counters, so each counter counts every call whatever the overload.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Clicker
{
    public class Utils
    {
        /// <summary>
        /// Incremented on each CheckPlanarDistance call through any overload; nothing here resets
        /// either counter.
        /// </summary>
        public static int checkCalls;
        public static int getDistCalls;

        /// <summary>
        /// int.Parse throws on any entry that is not an integer, so one bad entry fails the whole
        /// array.
        /// </summary>
        public static int[] StringsToInts(string[] strings)
        {
            var ints = new int[strings.Length];
            for (var i = 0; i < strings.Length; i++)
            {
                ints[i] = int.Parse(strings[i]);
            }

            return ints;
        }


         public static short[] StringsToShorts(string[] strings)
        {
             var shorts = new short[strings.Length];
             for (short i = 0; i < strings.Length; i++)
             {
                shorts[i] = short.Parse(strings[i]);
             }

             return shorts;
        }

        /// <summary>
        /// Joins with commas and no spaces: {1,2,3} gives "1,2,3", and an empty array gives an
        /// empty string.
        /// </summary>
        public static string IntsToString(int[] ints)
        {
            var result = new StringBuilder();

            for (var i = 0; i < ints.Length; i++)
            {
                result.Append(ints[i]);
                if (i < ints.Length - 1)
                {
                    result.Append(',');
                }
            }

            return result.ToString();
        }

        public static string IntsToString(List<int> ints)
        {
            var result = new StringBuilder();

            for (var i = 0; i < ints.Count; i++)
            {
                result.Append(ints[i]);
                if (i < ints.Count - 1)
                {
                    result.Append(',');
                }
            }

            return result.ToString();
        }

        public static string IntsToString(short[] ints)
        {
            var result = new StringBuilder();

            for (short i = 0; i < ints.Length; i++)
            {
                result.Append(ints[i]);
                if (i < ints.Length - 1)
                {
                    result.Append(',');
                }
            }

            return result.ToString();
        }

        public static string IntsToString(List<short> ints)
        {
            var result = new StringBuilder();

            for (short i = 0; i < ints.Count; i++)
            {
                result.Append(ints[i]);
                if (i < ints.Count - 1)
                {
                    result.Append(',');
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Compares squared lengths to avoid the square root. The test is strict, so points exactly
        /// the given distance apart return false: (0,0) and (3,4) with distance 5 give 25 &lt; 25,
        /// which is false.
        /// </summary>
        public static bool CheckPlanarDistance(float x1, float y1, float x2, float y2, float distance)
        {
            checkCalls++;
            return (((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < distance * distance);
        }

        /// <summary>
        /// Uses x and z, the ground plane, and ignores height y.
        /// </summary>
        public static bool CheckPlanarDistance(Vector3 p1, Vector3 p2, float distance)
        {
            return CheckPlanarDistance(p1.x, p1.z, p2.x, p2.z, distance);
        }

        /// <summary>
        /// Same test on x and y, ignoring z.
        /// </summary>
        public static bool CheckPlanarDistanceXY(Vector3 p1, Vector3 p2, float distance)
        {
            return CheckPlanarDistance(p1.x, p1.y, p2.x, p2.y, distance);
        }

        public static float GetPlanarDistance(float x1, float y1, float x2, float y2)
        {
            getDistCalls++;
            return Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        public static float GetPlanarDistance(Vector3 p1, Vector3 p2)
        {
            return GetPlanarDistance(p1.x, p1.z, p2.x, p2.z);
        }

        /// <summary>
        /// Linear map of [min,max] onto [minAllowed,maxAllowed]: 5 in [0,10] onto [100,200] gives
        /// 100*5/10+100 = 150. Values outside the source range extrapolate, and max equal to min
        /// divides by zero.
        /// </summary>
        public static float scaleBetween(float unscaledNum, float minAllowed, float maxAllowed, float min, float max)
        {
            return (maxAllowed - minAllowed) * (unscaledNum - min) / (max - min) + minAllowed;
        }
    }
}
