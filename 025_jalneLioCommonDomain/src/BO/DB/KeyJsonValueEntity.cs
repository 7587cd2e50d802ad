/*
 * Base entity that pairs a name with a JSON string value. The constructor and UpdateJsonValue both
 * pass the value through CheckJsonValue, which rejects null and any text longer than
 * MaxValueLength characters. UpdateValue first serializes an object with ToJson and then takes the
 * same path. Equality compares Id, Name and JsonValue, while IsSame compares only Name and
 * JsonValue.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// Базовый класс для сущностей, хранящих пару Имя - Значение, где
	/// Значение сериализуется в Json.
	/// </summary>
	public abstract class KeyJsonValueEntity : BaseEntity
	{
		public const int MaxValueLength = 4000;

		private static readonly Regex NamePattern =
			new Regex(CommonConstants.LatinSymbolsWithNumbersAndUnderscoresAndDotsRegex, RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>
		/// Needed for NHibernate.
		/// </summary>
		protected KeyJsonValueEntity()
		{
		}

		protected KeyJsonValueEntity(string name, string jsonValue)
		{
			if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Name is not defined.", "name");

			// Besides the shared regex, this rejects any character whose code is below '.', for
			// example a space, '-' or ','.
			if (!NamePattern.IsMatch(name) || name.Any(ch => ch < '.'))
				throw new ArgumentException("Name '" + name +
				                            "' contains illegal symbols. Only Latin symbols, numbers, underscores and dots are allowed.");

			CheckJsonValue(jsonValue);

			Name = name;
			JsonValue = jsonValue;
		}

		public virtual void UpdateValue<T>(T value)
		{
			if (value == null) throw new ArgumentNullException("value");

			UpdateJsonValue(value.ToJson());
		}

		public virtual void UpdateJsonValue(string jsonValue)
		{
			if (jsonValue == null) throw new ArgumentNullException("jsonValue");

			CheckJsonValue(jsonValue);

			JsonValue = jsonValue;
		}

		#region Properties

		public virtual string Name { get; protected set; }

		public virtual string JsonValue { get; protected set; }

		#endregion

		public override bool Equals(object obj)
		{
			var setting = obj as KeyJsonValueEntity;
			return setting != null && Id == setting.Id
				&& Name == setting.Name && JsonValue == setting.JsonValue;
		}

		public virtual bool Equals(KeyJsonValueEntity setting)
		{
			return setting != null && Id == setting.Id && Name == setting.Name && JsonValue == setting.JsonValue;
		}

		/// <summary>
		/// The hash uses only Id, so objects that Equals treats as equal, which needs equal Ids,
		/// always share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		/// <summary>
		/// Overridden with an empty body, so no id is generated for these entities here.
		/// </summary>
		public override void GenerateIdIfEmpty() { }

		/// <summary>
		/// Ignores Id, so two entities with different Ids but the same name and value count as the
		/// same.
		/// </summary>
		public virtual bool IsSame(KeyJsonValueEntity entity)
		{
			if(entity == null) return false;
			return Name.Equals(entity.Name) && JsonValue.Equals(entity.JsonValue);
		}

		/// <summary>
		/// Null throws ArgumentNullException. A 4001-character value throws
		/// ArgumentOutOfRangeException, and exactly 4000 passes.
		/// </summary>
		private static void CheckJsonValue(string jsonValue)
		{
			if (jsonValue == null) throw new ArgumentNullException("jsonValue");
			if (jsonValue.Length > MaxValueLength)
				throw new ArgumentOutOfRangeException(string.Format("Json value is too long: {0} of max {1} symbols possible.",
					jsonValue.Length, MaxValueLength));
		}
	}
}
