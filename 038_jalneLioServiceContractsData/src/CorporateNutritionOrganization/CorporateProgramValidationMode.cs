using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CorporateNutritionOrganization
{
	/// <summary>Тип проверки обзвона верхней программы.</summary>
	[DataContract]
	[Flags]
	public enum CorporateProgramValidationMode
	{
		/// <summary>Обзвон будет проводиться для маркетинговых кампаний тех видов, у которых это разрешено.</summary>
		[EnumMember]
		CorporateNutritionOrganization = 1,

		/// <summary>Обзвон будет проводиться для всех маркетинговых кампаний типа "Сопутствующая программа".</summary>
		[EnumMember]
		MarketingCampaigns = 2
	}
}
