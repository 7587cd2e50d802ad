// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseSpecialPriceAction : BaseAction<SpecialPriceSettings>
    {
        /// <summary>
        /// Key names for the per-item settings fields, matching SpecialPriceItem's
        /// SpecialPriceType, MaskType and ApplyMaskFilter values.
        /// </summary>
        public const string TypeKey = "Type[]";
        public const string MaskTypeKey = "MaskType[]";
        public const string ApplyMaskFilterKey = "ApplyMaskFilter[]";

        /// <seealso cref="BaseAction{TSettings}"/>
        protected BaseSpecialPriceAction()
        {
        }
    }
}
