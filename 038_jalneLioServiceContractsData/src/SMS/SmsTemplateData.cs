using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// данные по шаблону sms
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class SmsTemplateData
    {
        /// <summary>
        /// Шаблон sms, если не задан (UseDefault == false и Template == null или string.Empty), используется шаблон по умолчанию.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string Template { get; set; }

        /// <summary>
        /// Использовать шаблон по умолчанию
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool UseDefault { get; set; }
    }
}
