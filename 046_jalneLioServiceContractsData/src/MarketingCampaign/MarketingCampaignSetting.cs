/*
 * Describes one editable campaign setting: its name, editor type, value, key, optional
 * description, min and max as strings, read-only flag and extra string options. The constructors
 * fill different subsets, and a group of string constants gives fixed option names.
 */
namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using jalneLio.Service.Contracts.Data.Editors;

    [DataContract]
    public sealed class MarketingCampaignSetting
    {        
        /// <summary>
        /// Being const, these values are copied into each calling assembly at build time, so
        /// changing one needs the callers rebuilt.
        /// </summary>
        public const string MaxLengthName = "MaxLength";
        public const string MaxRowsName = "MaxRows";
        public const string RowsName = "Rows";

        public const string ParentKeyName = "ParentKey";
        public const string ParentsKeysName = "ParentsKey";
        public const string ParentIsTrueMeansEnabledName = "ParentTrueMeansEnabled";
        public const string SourceFieldsKeysName = "SourceFieldsKeys";

        public const string ButtonActionTypeName = "ButtonActionType";
        public const string SecondButtonActionTypeName = "SecondButtonActionType";
        public const string SecondButtonKeyName = "SecondButtonKey";
        public const string SecondButtonTitleName = "SecondButtonTitle";

        /// <summary>
        /// Obsolete, so callers get a warning. It leaves every member at its default.
        /// </summary>
        [System.Obsolete("Constructor with direct passing of all parameters should be used instead.")]
        public MarketingCampaignSetting()
        {
        }

        public MarketingCampaignSetting(string name, EditorType type)
        {
            this.TypeName = type;
            this.Name = name;
        }

        /// <summary>
        /// Leaves Name and Key null, so a setting built this way carries only a type and a value.
        /// </summary>
        public MarketingCampaignSetting(EditorType type, object value)
        {
            this.TypeName = type;
            this.Value = value;
        }

        /// <summary>
        /// Chains to the name-and-type constructor first, then adds value and key, so all four
        /// required members are set.
        /// </summary>
        public MarketingCampaignSetting(string name, EditorType type, object value, string key)
            : this(name, type)
        {
            this.Value = value;
            this.Key = key;
        }
        
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public EditorType TypeName { get; set; }

        [DataMember(IsRequired = true)]
        public object Value { get; set; }

        [DataMember(IsRequired = true)]
        public string Key { get; set; }

        [DataMember(IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// MinValue and MaxValue are strings, not numbers, so any range check has to parse them.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string MinValue { get; set; }

        [DataMember(IsRequired = false)]
        public string MaxValue { get; set; }

        [DataMember(IsRequired = false)]
        public bool Readonly { get; set; }

        [DataMember(IsRequired = false)]
        public Dictionary<string, string> AdditionalOptions { get; set; }
    }
}
