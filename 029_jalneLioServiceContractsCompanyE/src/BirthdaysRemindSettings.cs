/*
 * Describes one organization's birthday-reminder settings as an export contract whose fields can
 * be read by name as well as through serialization. GetPropertyValue, propertyNames and
 * PropertyTypes list the same nine names, with the inherited Id and Revision first. A caller can
 * walk GetPropertyNames, look up each type and fetch each value. PropertyDbColumnNames adds one
 * rename for storage. A new property has to be added to the switch, the name array and the type
 * map together, or lookups by that name will fail or disagree.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class BirthdaysRemindSettings : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public System.Guid OrganizationId { get; set; }
		[DataMember]
		public int BirthdaysPeriod { get; set; }
		[DataMember]
		public int BirthdaysRemindTimeSpan { get; set; }
		[DataMember]
		public System.Guid ResponsibleManagerId { get; set; }
		[DataMember]
		public bool NotificationEmailsTurnedOn { get; set; }
		[DataMember]
		public System.DateTime NextNotificationDate { get; set; }
		[DataMember]
		public string CultureName { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// Matching is exact and case-sensitive. A null or unknown name falls to default and throws
		/// ArgumentOutOfRangeException naming the property and this type. Value-type results come
		/// back boxed; for example, a BirthdaysPeriod of 30 is returned as a boxed int.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "OrganizationId":return OrganizationId;
			case "BirthdaysPeriod":return BirthdaysPeriod;
			case "BirthdaysRemindTimeSpan":return BirthdaysRemindTimeSpan;
			case "ResponsibleManagerId":return ResponsibleManagerId;
			case "NotificationEmailsTurnedOn":return NotificationEmailsTurnedOn;
			case "NextNotificationDate":return NextNotificationDate;
			case "CultureName":return CultureName;
			default:throw  new ArgumentOutOfRangeException("propName", propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}

		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}

		protected override IReadOnlyDictionary<string, string> PropertyDbColumnNames => PropertyDbColumnNamesInner;

		#endregion

		#region Static fields

		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"OrganizationId", 
			"BirthdaysPeriod", 
			"BirthdaysRemindTimeSpan", 
			"ResponsibleManagerId", 
			"NotificationEmailsTurnedOn", 
			"NextNotificationDate", 
			"CultureName", 
		};

		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "OrganizationId", typeof(System.Guid) },
			{ "BirthdaysPeriod", typeof(int) },
			{ "BirthdaysRemindTimeSpan", typeof(int) },
			{ "ResponsibleManagerId", typeof(System.Guid) },
			{ "NotificationEmailsTurnedOn", typeof(bool) },
			{ "NextNotificationDate", typeof(System.DateTime) },
			{ "CultureName", typeof(string) },
		};

		/// <summary>
		/// ResponsibleManagerId is stored under the column DaldeZaLoginEntryId. The other eight
		/// properties have no entry here.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string>()
		{
			{"ResponsibleManagerId", "DaldeZaLoginEntryId"},
		};

		#endregion
	}
}
