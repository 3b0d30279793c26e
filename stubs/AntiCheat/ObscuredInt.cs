// Stand-in for the Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes).
// This is a plain stand-in written for this project: it holds the value as it is, with no obfuscation.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// An int that the game keeps "obscured" in memory. Here it is a plain wrapper: it converts to and from
    /// int implicitly, so comparisons and arithmetic work through the int operators.
    /// </summary>
    [Serializable]
    public struct ObscuredInt
    {
        private int value;

        public ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt obscured)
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
