/*
 * A named setting that keeps its value as JSON text, with an optional description. CreateNew
 * serializes any typed value before handing it to the base key/value entity.
 */
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	public class BizSetting : KeyJsonValueEntity
	{
		private const int DescriptionMaxLength = 1000;

		protected BizSetting()
		{
		}

		public BizSetting(string name, string jsonValue, string description = null)
			: base(name, jsonValue)
		{
			// A null description stays null; any other description goes through Cut with the
			// 1000-character limit.
			Description = description?.Cut(DescriptionMaxLength);
		}

		public static BizSetting CreateNew<T>(string name, T value, string description = null)
		{
			return new BizSetting(name, value.ToJson(), description);
		}

		public virtual string Description { get; set; }
	}
}
