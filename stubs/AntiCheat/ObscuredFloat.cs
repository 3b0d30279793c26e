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
    public struct ObscuredFloat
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

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }
    }
}
