// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Diff is 0, so an unset mode reads as Diff.
    /// </summary>
    public enum CounterValueUpdateMode
    {
        Diff = 0,
        Replace = 1
    }

    public static class CounterValuesUpdateModeExtension
    {
        /// <summary>
        /// Returns the literal name for Diff and Replace; any other number goes through
        /// Enum.ToString, so (CounterValueUpdateMode)5 gives "5".
        /// </summary>
        public static string ToName(this CounterValueUpdateMode mode)
        {
            switch (mode)
            {
                case CounterValueUpdateMode.Diff:
                    return "Diff";
                case CounterValueUpdateMode.Replace:
                    return "Replace";
                default:
                    return mode.ToString();
            }
        }
    }
}
