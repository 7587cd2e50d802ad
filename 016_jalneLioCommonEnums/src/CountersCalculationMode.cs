// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Default is 0, so an unset mode reads as Default.
    /// </summary>
    public enum CountersCalculationMode
    {
        Default = 0,
        Recalculation = 1,
        Staged = 2,
        Batched = 3
    }

    public static class CountersCalculationModeExtension
    {
        /// <summary>
        /// Maps each of the four modes to its literal name without reflection; a number with no
        /// member goes to Enum.ToString, so (CountersCalculationMode)7 gives "7".
        /// </summary>
        public static string ToName(this CountersCalculationMode mode)
        {
            switch (mode)
            {
                case CountersCalculationMode.Default:
                    return "Default";
                case CountersCalculationMode.Recalculation:
                    return "Recalculation";
                case CountersCalculationMode.Staged:
                    return "Staged";
                case CountersCalculationMode.Batched:
                    return "Batched";
                default:
                    return mode.ToString();
            }
        }
    }
}
