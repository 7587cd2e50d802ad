/*
 * Describes a program with its campaigns and a revision; its service dates are held as UTC
 * DateTime values but cross the wire as formatted strings through the ServiceFrom and ServiceTo
 * properties.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract]
	public class Program
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "isActive")]
        public bool IsActive { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The setter is protected, so outside code changes this date only through ServiceFrom.
        /// </summary>
        public DateTime ServiceFromDate { get; protected set; }

        [DataMember(Name = "serviceFrom")]
        public string ServiceFrom
        {
            // The output format carries no offset or Z marker, so the UTC value is written as local
            // time, the way the setter reads it back.
            get { return ServiceFromDate.ToLocalTime().ToString(CommonConstants.DateTimeAtomSerializationFormat, CultureInfo.InvariantCulture); }
            // A null string is ignored; text without an offset parses as unspecified kind, which
            // ToUniversalTime treats as local time, and unparsable text throws FormatException.
            set { if (value != null) ServiceFromDate = DateTime.Parse(value, CultureInfo.InvariantCulture).ToUniversalTime(); }
        }

        public DateTime? ServiceToDate { get; protected set; }

        [DataMember(Name = "serviceTo")]
        public string ServiceTo
        {
            // A null ServiceToDate yields a null string, and in the setter a null string leaves
            // the date unchanged.
            get { return ServiceToDate?.ToLocalTime().ToString(CommonConstants.DateTimeAtomSerializationFormat, CultureInfo.InvariantCulture); }
            set { if (value != null) ServiceToDate = DateTime.Parse(value, CultureInfo.InvariantCulture).ToUniversalTime(); }
        }

        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        [DataMember(Name = "programType")]
        public ProgramType ProgramType { get; set; }

        [DataMember(Name = "marketingCampaigns")]
        public MarketingCampaign[] MarketingCampaigns { get; set; }

        [DataMember(Name = "revision")]
        public long Revision { get; set; }
    }
}
