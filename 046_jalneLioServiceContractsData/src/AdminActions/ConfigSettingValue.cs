/*
 * Serializable key/value setting with an optional description.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class ConfigSettingValue
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Leaves all three strings null.
        /// </summary>
        public ConfigSettingValue()
        {
        }

        public ConfigSettingValue(string key, string value, string description = null)
        {
            Key = key;
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Joins key and value with a colon; Key "a" and Value "1" give "a:1", and the description
        /// is left out.
        /// </summary>
        public override string ToString() => Key + ":" + Value;
    }
}
