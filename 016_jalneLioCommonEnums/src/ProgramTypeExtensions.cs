// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    public static class ProgramTypeExtensions
    {
        /// <summary>
        /// Returns the literal name for the five listed program types without reflection; any other
        /// value goes through Enum.ToString, so a number with no member comes back as its digits.
        /// </summary>
        public static string ToName(this ProgramType programType)
        {
            switch (programType)
            {
                case ProgramType.Money:
                    return "Money";
                case ProgramType.Bonus:
                    return "Bonus";
                case ProgramType.Product:
                    return "Product";
                case ProgramType.Discount:
                    return "Discount";
                case ProgramType.Certificate:
                    return "Certificate";
                default:
                    return programType.ToString();
            }
        }
    }
}
