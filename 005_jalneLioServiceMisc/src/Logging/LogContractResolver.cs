/*
 * Supplies masked member values to Json.NET: MaskedValueProvider reads a property or field by
 * reflection and returns its string form passed through Util.StrongMask with argument 1.
 */
using System;
using System.Reflection;
using jalneLio.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace jalneLio.Service.Misc.Logging
{
	public class LogContractResolver : DefaultContractResolver
	{
		private string[] propertiesToMask;

		public LogContractResolver(string[] propertiesToMask)
		{
			this.propertiesToMask = propertiesToMask;
		}
	}

	public class MaskedValueProvider : IValueProvider
	{
		private MemberInfo member;

		public MaskedValueProvider(MemberInfo member)
		{
			this.member = member;
		}

		public object GetValue(object target)
		{
			object value;
			var property = member as PropertyInfo;
			if (property != null)
			{
				value = property.GetValue(target);
			}
			else
			{
				var field = member as FieldInfo;
				value = field != null ? field.GetValue(target) : null;
			}
			// A null member value, or a member that is neither a property nor a field, yields null
			// instead of a masked string.
			if (value == null)
				return null;
			string s;
			return (s = value.ToString()) == null ? null : Util.StrongMask(s, 1);
		}

		public void SetValue(object target, object value)
		{
			// Read-only: deserializing through this provider throws.
			throw new NotSupportedException();
		}
	}
}
