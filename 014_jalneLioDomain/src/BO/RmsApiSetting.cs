/*
 * A named setting whose value is held as a JSON string, with a revision number.
 */
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO
{
	public class RmsApiSetting : KeyJsonValueEntity, IChangeableRevision
	{
		[UsedImplicitly]
		protected RmsApiSetting()
		{
		}

		public RmsApiSetting(string name, string jsonValue) : base(name, jsonValue)
		{
		}

		/// <summary>
		/// Serializes the typed value with ToJson, so callers pass objects rather than JSON they
		/// built themselves.
		/// </summary>
		public static RmsApiSetting CreateNew<T>([NotNull] string name, [NotNull] T value)
		{
			return new RmsApiSetting(name, value.ToJson());
		}

		public virtual long Revision { get; [UsedImplicitly] set; }
	}
}
