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
    public struct ObscuredDouble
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
