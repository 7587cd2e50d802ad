/*
 * An audit record of one entity change attached to a SystemEvent, with per-field current and
 * previous values kept in a ChangedField list. The constructors check the event, type and name.
 * Two of them build the field list from dictionaries keyed by field name, turning values into
 * strings and recording their runtime type names. FieldsJson is the string form of the list.
 * Reading it serializes and compresses the list and marks IsCompressed true. Assigning it
 * decompresses if needed and parses the list, falling back to an empty list on null or on any
 * failure, which is only logged.
 */
using System;
using System.Collections.Generic;
using Brarovo.Framework.Common;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Domain.BO.SystemEvents
{
	[Serializable]
	public class SystemEventChangedEntity : BaseEntity
	{
		#region Static Fields and Constants
		/// <summary>
		/// A public static logger used by the FieldsJson setter when parsing fails.
		/// </summary>
		public static ILog Log = DaldeZaLogManager.GetLogger("SystemEventChangedEntity", "SystemEvents");
		#endregion

		#region Fields
		/// <summary>
		/// Starts as an empty list, so an entity made with the parameterless constructor has Fields
		/// ready to add to.
		/// </summary>
		private IList<ChangedField> fields = new List<ChangedField>();
		#endregion

		#region .ctor
		public SystemEventChangedEntity() {}

		public SystemEventChangedEntity(
			SystemEvent systemEvent, string entityType, string entityName, Guid entityId,
			EntityChangedActionType actionType, IList<ChangedField> fields = null)
		{
			if(systemEvent == null)
			{
				throw new ArgumentNullException(nameof(systemEvent));
			}

			if(entityType == null)
			{
				throw new ArgumentNullException(nameof(entityType));
			}

			if(entityName == null)
			{
				throw new ArgumentNullException(nameof(entityName));
			}

			SystemEvent = systemEvent;
			EntityType = entityType;
			EntityName = entityName;
			EntityId = entityId;
			ActionType = actionType;

			// A null argument keeps the empty list. A non-null list is stored as the same
			// reference, so later changes the caller makes to it show up here.
			if(fields != null)
			{
				this.fields = fields;
			}
		}

		/// <summary>
		/// Builds an insert record with an empty entity name and Guid.Empty as the id. For example,
		/// {"Name": "A"} gives FieldName "Name", CurrentValue "A", PreviousValue null and Type
		/// "String". A null value gives an empty type name.
		/// </summary>
		public SystemEventChangedEntity(
			SystemEvent systemEvent, Type entityType, IReadOnlyDictionary<string, object> newValues)
			: this(systemEvent, entityType.FullName ?? entityType.Name, string.Empty, Guid.Empty, EntityChangedActionType.Insert)
		{
			foreach(var newValue in newValues)
			{
				var field = new ChangedField(
					newValue.Key, newValue.Value.NullSafeToString(), null, newValue.Value?.GetType().Name ?? string.Empty);
				Fields.Add(field);
			}
		}

		/// <summary>
		/// Item1 becomes the current value and Item2 the previous one. For example, ("B", "A")
		/// under "Name" records a change from A to B with type String.
		/// </summary>
		public SystemEventChangedEntity(
			SystemEvent systemEvent, Type entityType, Guid entityId,
			IReadOnlyDictionary<string, (object, object)> values,
			EntityChangedActionType actionType = EntityChangedActionType.Update)
			: this(systemEvent, entityType.FullName ?? entityType.Name, string.Empty, entityId, actionType)
		{
			foreach(var value in values)
			{
				// The type name is empty when both the new and the old value are null,
				// since there is no object to take a type from.
				var typeName = (value.Value.Item1 ?? value.Value.Item2)?.GetType().Name ?? string.Empty;
				var field = new ChangedField(
					value.Key, value.Value.Item1.NullSafeToString(), value.Value.Item2.NullSafeToString(), typeName);
				Fields.Add(field);
			}
		}
		#endregion

		#region Properties
		public virtual SystemEvent SystemEvent { get; set; }

		public virtual string EntityType { get; set; }

		public virtual string EntityName { get; set; }

		public virtual Guid EntityId { get; set; }

		public virtual EntityChangedActionType ActionType { get; set; }

		public virtual IList<ChangedField> Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		/// <summary>
		///     Флаг, определяющий, что значения полей упакованы.
		///     Может принимать следующие значения:
		///     null - считать, что пакораны алгоритмом ZStd;
		///     true - упакованы алгоритмом ZStd;
		///     false - не упакованы.
		/// </summary>
		protected internal virtual bool? IsCompressed { get; set; }

		/// <summary>
		/// The getter has a side effect: every read sets IsCompressed to true, so the flag matches
		/// the compressed string that was just produced.
		/// </summary>
		protected internal virtual string FieldsJson
		{
			get
			{
				IsCompressed = true;
				return JsonExtensions.CollectionToJson(fields).Compress();
			}

			set
			{
				if(value == null)
				{
					fields = new List<ChangedField>();
					return;
				}

				try
				{
					// Any decompression or parse failure is logged and replaced by an empty list.
					// Loading the entity then does not throw here, but its stored fields are lost
					// from the in-memory object.
					fields = value.UncompressJsonIfNeeded().FromJson<IList<ChangedField>>();
				}
				catch(Exception e)
				{
					Log.Error($"Could not convert json field of entity.\r\n{e}");
					fields = new List<ChangedField>();
				}
			}
		}
		#endregion

		[Serializable]
		public class ChangedField : IJsonManuallySerialized
		{
			public ChangedField() {}

			/// <summary>
			/// The field name and type name are required, while both values may be null.
			/// </summary>
			public ChangedField(string fieldName, string currentValue, string previousValue, string type)
			{
				if(fieldName == null)
				{
					throw new ArgumentNullException(nameof(fieldName));
				}

				if(type == null)
				{
					throw new ArgumentNullException(nameof(type));
				}

				FieldName = fieldName;
				CurrentValue = currentValue;
				PreviousValue = previousValue;
				Type = type;
			}

			/// <summary>
			/// Имя поля
			/// </summary>
			public virtual string FieldName { get; set; }

			/// <summary>
			/// Текущее значение
			/// </summary>
			public virtual string CurrentValue { get; set; }

			/// <summary>
			/// Предыдущее значение
			/// </summary>
			public virtual string PreviousValue { get; set; }

			/// <summary>
			/// Тип данных
			/// </summary>
			public virtual string Type { get; set; }

			/// <summary>
			/// Writes the four properties in a fixed order as one JSON object. Null strings are
			/// written as JSON null.
			/// </summary>
			public void WriteJsonToWriter(Newtonsoft.Json.JsonTextWriter writer)
			{
				writer.WriteStartObject();

				writer.WritePropertyName(nameof(FieldName));
				writer.WriteValue(FieldName);
				writer.WritePropertyName(nameof(CurrentValue));
				writer.WriteValue(CurrentValue);
				writer.WritePropertyName(nameof(PreviousValue));
				writer.WriteValue(PreviousValue);
				writer.WritePropertyName(nameof(Type));
				writer.WriteValue(Type);

				writer.WriteEndObject();
			}
		}
	}
}
