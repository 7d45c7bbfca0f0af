/*
 * Compares pairs of ints by their two items; the hash comes from Tuple's own value-based hash, so
 * equal pairs hash alike, and a null pair throws.
 */
using System;
using System.Collections.Generic;

namespace MD2400v3.Data
{
    public class TupleComparer : IEqualityComparer<Tuple<int,int>>
    {
        public bool Equals(Tuple<int, int> x, Tuple<int, int> y)
        {
            return x.Item1 == y.Item1 && x.Item2 == y.Item2;
        }

        public int GetHashCode(Tuple<int, int> obj)
        {
            return obj.GetHashCode();
        }
    }
}
