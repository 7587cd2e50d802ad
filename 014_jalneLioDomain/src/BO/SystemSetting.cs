/*
 * A named setting held as a JSON string. CreateNew serializes a typed value with ToJson, so
 * callers need not build the JSON themselves.
 */
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public class SystemSetting : KeyJsonValueEntity
	{
		[UsedImplicitly]
		protected SystemSetting()
		{
		}

		public SystemSetting(string name, string jsonValue) : base(name, jsonValue)
		{
		}

		public static SystemSetting CreateNew<T>([NotNull] string name, [NotNull] T value)
		{
			return new SystemSetting(name, value.ToJson());
		}
	}
}
