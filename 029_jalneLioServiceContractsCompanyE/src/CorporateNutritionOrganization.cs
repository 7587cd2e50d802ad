/*
 * Flat export contract for a corporate nutrition organization. It holds an activity flag, a name
 * and a comment, and a service period from ServiceFrom to an optional ServiceTo. It also holds
 * program, notification, template and refill settings from the common enums, push options and a
 * company id. The values are plain auto-properties with no validation; nothing here checks that
 * ServiceTo comes after ServiceFrom. GetPropertyNames, GetPropertyTypes and GetPropertyValue form
 * one name-based view of the exported values, so all three must be edited together.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Организация корпоративного питания
	/// </summary>
	[DataContract]
	public class CorporateNutritionOrganization : CompanyExportDataContract
	{
		/// <summary>
		/// This order is the order callers get from GetPropertyNames: the inherited Id and Revision
		/// first, then the declared properties in declaration order.
		/// </summary>
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(IsActive), nameof(Name), nameof(Comment), nameof(ServiceFrom), nameof(ServiceTo), nameof(ProgramType), nameof(WalletNotificationType), nameof(IsSendPush), nameof(PushEndpointId), nameof(IsApplyForAllOrganizations), nameof(OriginBonusSettingsId), nameof(TemplateType), nameof(IsExchangeRateEnabled), nameof(RefillType), nameof(CompanyId) };
		/// <summary>
		/// Keys are literal strings rather than nameof, so renaming a property leaves its key
		/// unchanged here while the array and switch follow the rename. The nullable entries,
		/// DateTime? and Guid?, record that null is a valid value for those properties.
		/// </summary>
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "IsActive", typeof(Boolean) }, { "Name", typeof(String) }, { "Comment", typeof(String) }, { "ServiceFrom", typeof(DateTime) }, { "ServiceTo", typeof(DateTime?) }, { "ProgramType", typeof(ProgramType) }, { "WalletNotificationType", typeof(WalletNotificationType) }, { "IsSendPush", typeof(Boolean) }, { "PushEndpointId", typeof(System.Guid?) }, { "IsApplyForAllOrganizations", typeof(Boolean) }, { "OriginBonusSettingsId", typeof(System.Guid?) }, { "TemplateType", typeof(TemplateType) }, { "IsExchangeRateEnabled", typeof(Boolean) }, { "RefillType", typeof(RefillType) }, { "CompanyId", typeof(Int16) } };

		[DataMember]
		public System.Boolean IsActive { get; set; }

		[DataMember]
		public System.String Name { get; set; }

		[DataMember]
		public System.String Comment { get; set; }

		[DataMember]
		public System.DateTime ServiceFrom { get; set; }

		/// <summary>
		/// Null means no value is stored; read through GetPropertyValue, it comes back as a null
		/// reference, not a boxed Nullable.
		/// </summary>
		[DataMember]
		public System.DateTime? ServiceTo { get; set; }

		[DataMember]
		public ProgramType ProgramType { get; set; }

		[DataMember]
		public WalletNotificationType WalletNotificationType { get; set; }

		[DataMember]
		public System.Boolean IsSendPush { get; set; }

		[DataMember]
		public System.Guid? PushEndpointId { get; set; }

		[DataMember]
		public System.Boolean IsApplyForAllOrganizations { get; set; }

		[DataMember]
		public System.Guid? OriginBonusSettingsId { get; set; }

		[DataMember]
		public TemplateType TemplateType { get; set; }

		[DataMember]
		public System.Boolean IsExchangeRateEnabled { get; set; }

		[DataMember]
		public RefillType RefillType { get; set; }

		[DataMember]
		public System.Int16 CompanyId { get; set; }
		/// <summary>
		/// Returns each value boxed as object: bools, DateTime and the enums box to their own
		/// types, and an empty Nullable such as PushEndpointId becomes null. For example,
		/// GetPropertyValue("RefillType") returns the RefillType enum value, not its integer.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(IsActive):
					return IsActive;
				case nameof(Name):
					return Name;
				case nameof(Comment):
					return Comment;
				case nameof(ServiceFrom):
					return ServiceFrom;
				case nameof(ServiceTo):
					return ServiceTo;
				case nameof(ProgramType):
					return ProgramType;
				case nameof(WalletNotificationType):
					return WalletNotificationType;
				case nameof(IsSendPush):
					return IsSendPush;
				case nameof(PushEndpointId):
					return PushEndpointId;
				case nameof(IsApplyForAllOrganizations):
					return IsApplyForAllOrganizations;
				case nameof(OriginBonusSettingsId):
					return OriginBonusSettingsId;
				case nameof(TemplateType):
					return TemplateType;
				case nameof(IsExchangeRateEnabled):
					return IsExchangeRateEnabled;
				case nameof(RefillType):
					return RefillType;
				case nameof(CompanyId):
					return CompanyId;
				default:
					// GetType().Name reports the runtime type, so a derived class would show its
					// own name in this message.
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
