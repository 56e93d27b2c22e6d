// Stand-in for Swensen.BigInt: a struct over System.Numerics.BigInteger with the members the game
// uses. Not the library's code.
using System;
using System.Globalization;
using System.Numerics;

namespace Swensen
{
    public struct BigInt : IEquatable<BigInt>
    {
        private readonly BigInteger value;

        private BigInt(BigInteger value)
        {
            this.value = value;
        }

        public static BigInt Parse(string s)
        {
            return new BigInt(BigInteger.Parse(s, CultureInfo.InvariantCulture));
        }

        public static BigInt Pow(BigInt value, uint exponent)
        {
            return new BigInt(BigInteger.Pow(value.value, checked((int)exponent)));
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public bool Equals(BigInt other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is BigInt other && Equals(other);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public static implicit operator BigInt(int value)
        {
            return new BigInt(value);
        }

        public static implicit operator BigInt(long value)
        {
            return new BigInt(value);
        }

        public static explicit operator int(BigInt value)
        {
            return (int)value.value;
        }

        public static BigInt operator +(BigInt a, BigInt b) { return new BigInt(a.value + b.value); }
        public static BigInt operator -(BigInt a, BigInt b) { return new BigInt(a.value - b.value); }
        public static BigInt operator *(BigInt a, BigInt b) { return new BigInt(a.value * b.value); }
        public static BigInt operator /(BigInt a, BigInt b) { return new BigInt(a.value / b.value); }
        public static bool operator ==(BigInt a, BigInt b) { return a.value == b.value; }
        public static bool operator !=(BigInt a, BigInt b) { return a.value != b.value; }
        public static bool operator <(BigInt a, BigInt b) { return a.value < b.value; }
        public static bool operator >(BigInt a, BigInt b) { return a.value > b.value; }
        public static bool operator <=(BigInt a, BigInt b) { return a.value <= b.value; }
        public static bool operator >=(BigInt a, BigInt b) { return a.value >= b.value; }
    }
}
