namespace jalneLio.Common
{
    public static class BitwiseHelper
    {
        /// <summary>True when exactly one bit is set: 8 gives true, 0 and 6 give false.</summary>
        public static bool CheckOnlyOneBitIsSet(int value)
        {
            return value != 0 && (value & (value - 1)) == 0;
        }

        /// <summary>The same check for 64-bit masks.</summary>
        public static bool CheckOnlyOneBitIsSet(long value)
        {
            return value != 0 && (value & (value - 1)) == 0;
        }
    }
}
