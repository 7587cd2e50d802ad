/*
 * A data contract for a corporate nutrition program and its organization-level settings, covering
 * notifications, service period, program and refill kinds, and the welcome bonus. Members marked
 * optional may be absent from incoming data and then keep their type defaults: false, zero,
 * Guid.Empty or null. ToString prints only Id, Name and IsActive.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class CorporateNutritionOrganization
	{
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsActive { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsSendSms { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsSendPush { get; set; }

		/// <summary>
		/// Nullable, so no push endpoint can be set even when IsSendPush is true.
		/// </summary>
		[DataMember(IsRequired = false)]
		public Guid? PushEndpointId { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsApplyForAllOrganizations { get; set; }

		[DataMember(IsRequired = true)]
		public DateTime ServiceFrom { get; set;}

		/// <summary>
		/// Null leaves the service period open after ServiceFrom.
		/// </summary>
		[DataMember(IsRequired = false)]
		public DateTime? ServiceTo { get; set; }

		/// <summary>
		/// Optional but not nullable. When it is missing it reads as Guid.Empty, not null.
		/// </summary>
		[DataMember(IsRequired = false)]
		public Guid OrganizationOrNetworkId { get; set; }

		[DataMember(IsRequired = false)]
		public string Comment { get; set; }

		[DataMember(IsRequired = true)]
		public ProgramType ProgramType { get; set; }

		[DataMember(IsRequired = true)]
		public RefillType RefillType { get; set; }

		/// <summary>
		/// Required on the wire yet nullable, so it must be present but may carry null.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid? OriginBonusSettingsId { get; set; }

		[DataMember(IsRequired = true)]
		public TemplateType TemplateType { get; set; }

		/// <summary>
		/// Three states: true, false, or null when it was not sent.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool? IsBindedToNetwork { get; set; }
		
		[DataMember(IsRequired = false)]
		public bool HasWelcomeBonus { get; set; }
		
		[DataMember(IsRequired = false)]
		public decimal WelcomeBonusSum { get; set; }
		
		[DataMember(IsRequired = false)]
		public bool IsExchangeRateEnabled { get; set; }

		public override string ToString()
		{
			return String.Format("Id:{0}, Name:{1}, IsActive:{2}", Id, Name, IsActive);
		}
	}
}
