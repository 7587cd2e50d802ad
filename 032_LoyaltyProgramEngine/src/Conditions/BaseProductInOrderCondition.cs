using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Helpers;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseProductInOrderCondition : BaseCondition<OrderItemCountConditionSettings>
    {
        protected override OrderItemCountConditionSettings SetSettings(Dictionary<string, string> values)
        {
            var result = new OrderItemCountConditionSettings();

            if (values == null)
                return result;

            InitSettingsProperties(result, values);

            return result;
        }
    }

    public class OrderItemCountConditionSettings : IActionConditionSettings
    {
		/// <summary>
		/// Serialized without trailing zeros, so 2.0 is written as 2.
		/// </summary>
		[JsonConverter(typeof(DecimalWithoutZerosJsonConverter))]
		public decimal ItemsCount { get; set; }

        public bool MultiplicityEnabled;
        public bool IgnoreFreeItems;
        public CompareOperationTypeWithMultiply? CheckedType;

        public static CompareOperationTypeWithMultiply DefaultCheckedTypeValue => CompareOperationTypeWithMultiply.GreaterOrEqual;

        //  Здесь варианты с маской всегда присутствуют. И это правильно
        public List<WildcardWithSizeItem> MaskItems = new List<WildcardWithSizeItem>();


		/// <summary>
		/// Defaults, used also when the values dictionary is null: two items, no multiplicity.
		/// </summary>
		public OrderItemCountConditionSettings()
		{
			ItemsCount = 2;
			MultiplicityEnabled = false;
		}
    }
}
