/*
 * Picks a random list element with probability proportional to its integer weight; an empty list
 * yields default(T).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Clicker
{
    public static class WeightedRandomization
    {
        public static T Choose<T>(List<T> list) where T : IWeighted
        {
            if (list.Count == 0)
            {
                return default(T);
            }

            int totalweight = list.Sum(c => c.GetWeight());
            int r = UnityEngine.Random.Range(0, totalweight);
            int weight_sum = 0;

            foreach (T item in list)
            {
                // Returns the first item whose cumulative range reaches r. Weights 2 and 3 give a
                // total of 5; r=3 passes the first item (0..1) and hits the second at i=3.
                // Zero-weight items never enter this loop.
                for (int i = weight_sum; i < (item.GetWeight() + weight_sum); i++)
                {
                    if (i >= r)
                    {
                        return item;
                    }
                }

                weight_sum += item.GetWeight();
            }

            return list.First();
        }
    }
}
