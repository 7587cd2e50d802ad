using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Editors;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	///  Настройка маркетинговой акции
	/// </summary>
	[DataContract]
    [ProtoBuf.ProtoContract]
	public class MarketingCampaignSetting {
        /// <summary>
        /// Holds the value as the caller set it, in any type. It is never sent over gRPC, so after
        /// gRPC deserialization it stays null until RestoreValueAfterGrpcDeserialization rebuilds
        /// it from the typed fields below.
        /// </summary>
        [ProtoBuf.ProtoIgnore]
        [IgnoreDataMember]
        private object? internalValue;
        /// <summary>
        /// Each primitive kind gets its own proto field because protobuf-net cannot carry an
        /// object-typed value. valueDataType records which of these fields is current; the others
        /// may hold stale data.
        /// </summary>
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(100, IsRequired = true)]
        private string? stringValue;
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(110, IsRequired = true)]
        private bool boolValue;
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(120, IsRequired = true)]
        private int? nullableIntValue;
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(130, IsRequired = true)]
        private decimal? nullableDecimalValue;
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(140, IsRequired = true)]
        private double doubleValue;
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(150, IsRequired = true)]
        private Guid? nullableGuidValue;

        /// <summary>
        /// This tag selects the field that RestoreValueAfterGrpcDeserialization reads. If it is
        /// left as Unknown, that method throws.
        /// </summary>
        [IgnoreDataMember]
        [ProtoBuf.ProtoMember(200, IsRequired = true)]
        private McsValueType valueDataType;

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string MaxLengthName = "MaxLength";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string MaxRowsName = "MaxRows";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string RowsName = "Rows";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string ParentKeyName = "ParentKey";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string ParentsKeysName = "ParentsKey";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string ParentIsTrueMeansEnabledName = "ParentTrueMeansEnabled";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string SourceFieldsKeysName = "SourceFieldsKeys";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string ButtonActionTypeName = "ButtonActionType";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string SecondButtonActionTypeName = "SecondButtonActionType";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string SecondButtonKeyName = "SecondButtonKey";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string SecondButtonTitleName = "SecondButtonTitle";

        /// <summary>
        ///  Параметр поиска по ключу
        /// </summary>
        public const string ShowHelpForLabelName = "ShowHelpForLabel";

        /// <summary>
        /// Тип данных, который сейчас хранится в поле <c>stringValue</c> или в других полях для примитивов
        /// </summary>
        public enum McsValueType {
            /// <summary>
            /// Unknown marks an unsupported runtime type. Such a setting survives
            /// WCF but fails to restore after gRPC.
            /// </summary>
            Unknown,
            String,
            Bool,
            Int,
            NullableInt,
            NullableDecimal,
            Double,
            NullableGuid
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete("Constructor with direct passing of all parameters should be used instead. For UI only.")]
        public MarketingCampaignSetting() {}

        /// <summary>
        /// Constructor
        /// </summary>
        private MarketingCampaignSetting(object? value, string? name, EditorType type, string key) {
            // This sets internalValue directly and bypasses SetGrpcValue. Each public constructor
            // must therefore fill the matching typed field and valueDataType itself, or gRPC will
            // carry nothing.
            this.internalValue = value;
            this.Name = name;
            this.TypeName = type;
            this.Key = key;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MarketingCampaignSetting(EditorType type, string value)
            : this(value, null, type, null) {
            stringValue = value;
            valueDataType = McsValueType.String;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, string value, string key)
			: this(value, name, type, key) {
			stringValue = value;
			valueDataType = McsValueType.String;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, bool value, string key)
            : this(value, name, type, key) {
			boolValue = value;
			valueDataType = McsValueType.Bool;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, int value, string key)
            : this(value, name, type, key) {
			// A plain int is stored in the nullable field but tagged Int, so restore returns a
			// non-null int. For example, 5 gives nullableIntValue 5 and type Int.
			nullableIntValue = value;
            valueDataType = McsValueType.Int;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, int? value, string key)
            : this(value, name, type, key) {
			nullableIntValue = value;
			valueDataType = McsValueType.NullableInt;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, decimal? value, string key)
            : this(value, name, type, key)
        {
            // Value goes through SetGrpcValue. A null decimal or Guid sets the type to String
            // there, and the next line puts the tag back to the nullable kind, so null survives
            // gRPC.
            Value = value;
			nullableDecimalValue = value;
			valueDataType = McsValueType.NullableDecimal;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, Guid? value, string key)
            : this(value, name, type, key) {
			Value = value;
			nullableGuidValue = value;
			valueDataType = McsValueType.NullableGuid;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MarketingCampaignSetting(string name, EditorType type, double value, string key)
            : this(value, name, type, key)
        {
            Value = value;
			doubleValue = value;
			valueDataType = McsValueType.Double;
		}

		/// <summary>
		/// Значение
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoBuf.ProtoIgnore]
        public object? Value {
			get => internalValue;
			set {
				internalValue = value;
                // Every assignment to Value keeps the gRPC fields in step with it. This includes
                // WCF deserialization, which sets Value through this setter.
                SetGrpcValue(value);
            }
		}
		
		/// <summary>
		/// Название для отображения
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
		public string? Name { get; set; }
		
		/// <summary>
		/// Тип
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
		public EditorType TypeName { get; set; }

		/// <summary>
		/// Ключ
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(3, IsRequired = true)]
		public string Key { get; set; }
		
		/// <summary>
		/// Описание
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(4, IsRequired = false)]
		public string? Description { get; set; }
		
		/// <summary>
		/// Минимальное значение
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(5, IsRequired = false)]
		public string? MinValue { get; set; }
		
		/// <summary>
		/// Максимальное значение
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(6, IsRequired = false)]
		public string? MaxValue { get; set; }
		
		/// <summary>
		/// Только для чтения
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(7, IsRequired = false)]
		public bool Readonly { get; set; }

        /// <summary>
        /// Дополнительные опции настройки
        /// </summary>
		[DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(8, IsRequired = false)]
        public Dictionary<string, string>? AdditionalOptions { get; set; }

        private void SetGrpcValue(object? value) {
            if (value is null) {
                stringValue = null;
                valueDataType = McsValueType.String;
                return;
            }

            // GetType on a boxed int? returns int, because boxing a nullable yields the underlying
            // type or null. The int? branch below can therefore never match, and a boxed int? is
            // tagged Int.
            Type returnType = value.GetType();

            if (returnType == typeof(string)) {
                stringValue = (string?)value;
                valueDataType = McsValueType.String;
                return;
            }

            if (returnType == typeof(bool)) {
                boolValue = (bool)value;
                valueDataType = McsValueType.Bool;
                return;
            }

            if (returnType == typeof(int?)) {
                nullableIntValue = (int?)value;
                valueDataType = McsValueType.NullableInt;
                return;
            }

            if (returnType == typeof(int)) {
                nullableIntValue = (int)value;
                valueDataType = McsValueType.Int;
                return;
            }

            // Only exact runtime types match here. Values such as long, float or DateTime fall
            // through to Unknown, and restoring such a setting after gRPC throws.
            if (returnType == typeof(decimal)) {
                nullableDecimalValue = (decimal?)value;
                valueDataType = McsValueType.NullableDecimal;
                return;
            }

            if (returnType == typeof(double)) {
                doubleValue = (double)value;
                valueDataType = McsValueType.Double;
                return;
            }

            if (returnType == typeof(Guid)) {
                nullableGuidValue = (Guid?)value;
                valueDataType = McsValueType.NullableGuid;
                return;
            }

            // Fields written by earlier values keep their data, but the tag decides which one is
            // read, so that stale data is ignored.
            valueDataType = McsValueType.Unknown;
        }

        /// <summary>
        /// Действия, которые надо выполнить после GRPC-десериализации
        /// </summary>
        public void RestoreValueAfterGrpcDeserialization() {
            // Call this once on each setting after gRPC deserialization, before anything reads
            // Value. An Int tag with a missing number throws instead of yielding null.
            internalValue = valueDataType switch {
                McsValueType.String => stringValue,
                McsValueType.Bool => boolValue,
                McsValueType.Int => nullableIntValue ?? throw new InvalidOperationException("Int value is missing"),
                McsValueType.NullableInt => nullableIntValue,
                McsValueType.NullableDecimal => nullableDecimalValue,
                McsValueType.Double => doubleValue,
                McsValueType.NullableGuid => nullableGuidValue,
                _ => throw new ArgumentOutOfRangeException(nameof(valueDataType), "Unknown value type for GRPC")
            };
        }
    }
}
