// Stand-in for the Anti-Cheat Toolkit's ObscuredFloat (CodeStage.AntiCheat.ObscuredTypes).
// This is a plain stand-in written for this project: it holds the value as it is, with no obfuscation.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A float that the game keeps "obscured" in memory. Here it is a plain wrapper: it converts to and from
    /// float implicitly, so comparisons and arithmetic work through the float operators.
    /// </summary>
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable<float>, IComparable, IFormattable
    {
        private float value;

        public ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat obscured)
        {
            return obscured.value;
        }

        public static ObscuredFloat operator ++(ObscuredFloat obscured)
        {
            return new ObscuredFloat(obscured.value + 1);
        }

        public static ObscuredFloat operator --(ObscuredFloat obscured)
        {
            return new ObscuredFloat(obscured.value - 1);
        }

        public bool Equals(ObscuredFloat other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat)
            {
                return value == ((ObscuredFloat)obj).value;
            }
            if (obj is float)
            {
                return value == (float)obj;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public int CompareTo(ObscuredFloat other)
        {
            return value.CompareTo(other.value);
        }

        public int CompareTo(float other)
        {
            return value.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredFloat)
            {
                return value.CompareTo(((ObscuredFloat)obj).value);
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
