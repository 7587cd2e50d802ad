/*
 * Describes one entry as an optional id, a settings string, a type name and a checksum string;
 * nothing here parses Settings or checks CheckSum against it.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class MarketingCampaignActionInfo
    {
        /// <summary>
        /// Private, so outside code must use the four-value constructor.
        /// </summary>
        private MarketingCampaignActionInfo()
        {
        }

        public MarketingCampaignActionInfo(Guid? id, string settings, string typeName, string checkSum)
        {
            Id = id;
            Settings = settings;
            TypeName = typeName;
            CheckSum = checkSum;
        }

        [DataMember(Name = "id")]
        public Guid? Id { get; set; }

        [DataMember(Name = "settings")]
        public string Settings { get; set; }

        [DataMember(Name = "typeName")]
        public string TypeName { get; set; }

        [DataMember(Name = "checkSum")]
        public string CheckSum { get; set; }
    }
}
