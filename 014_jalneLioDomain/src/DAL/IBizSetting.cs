/*
 * Named setting with a description, whose value is kept as a JSON string.
 */
using System;

namespace jalneLio.Domain.DAL
{
	public interface IBizSetting
	{
		Guid Id { get; }

		string Description { get; }

		string JsonValue { get; }

		string Name { get; }
	}
}
