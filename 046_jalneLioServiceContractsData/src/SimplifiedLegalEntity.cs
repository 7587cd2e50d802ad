using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Юридическое лицо
    /// </summary>
    [DataContract]
    public class SimplifiedLegalEntity
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Код валюты в формате ISO
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CurrencyIsoName { get; set; }

        /// <summary>
        /// Same "id:...,name:..." log format as LegalEntity.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id:{0},name:{1}", Id, Name);
        }
    }
}
