// Stand-in for the Anti-Cheat Toolkit's ObscuredDouble (CodeStage.AntiCheat.ObscuredTypes).
// This is a plain stand-in written for this project: it holds the value as it is, with no obfuscation.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A double that the game keeps "obscured" in memory. Here it is a plain wrapper: it converts to and from
    /// double implicitly, so comparisons and arithmetic work through the double operators.
    /// </summary>
    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IComparable<double>, IComparable, IFormattable
    {
        private double value;

        public ObscuredDouble(double value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble obscured)
        {
            return obscured.value;
        }

        public static ObscuredDouble operator ++(ObscuredDouble obscured)
        {
            return new ObscuredDouble(obscured.value + 1);
        }

        public static ObscuredDouble operator --(ObscuredDouble obscured)
        {
            return new ObscuredDouble(obscured.value - 1);
        }

        public bool Equals(ObscuredDouble other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredDouble)
            {
                return value == ((ObscuredDouble)obj).value;
            }
            if (obj is double)
            {
                return value == (double)obj;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public int CompareTo(ObscuredDouble other)
        {
            return value.CompareTo(other.value);
        }

        public int CompareTo(double other)
        {
            return value.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredDouble)
            {
                return value.CompareTo(((ObscuredDouble)obj).value);
            }
            return value.CompareTo(obj);
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }

        public string ToString(IFormatProvider provider)
        {
            return value.ToString(provider);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return value.ToString(format, provider);
        }
    }
}
