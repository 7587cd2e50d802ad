/*
 * Describes one marketing action for the mobile side: id, name, description, tech info, period
 * bounds and two image URLs. Every member is marked required, so incoming data must carry all
 * eight keys.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract]
	public class MidaRexMobileMarketingAction
	{
		public MidaRexMobileMarketingAction(System.Guid id, string name, string description, string techInfo, string periodFrom, string periodTo, string imageUrl, string smallImageUrl)
		{
			this.Id = id;
			this.Name = name;
			this.Description = description;
			this.TechInfo = techInfo;
			// The period bounds are strings, not dates, so nothing parses or orders them;
			// PeriodFrom is not checked against PeriodTo.
			this.PeriodFrom = periodFrom;
			this.PeriodTo = periodTo;
			// The URLs are stored as given, without format checks.
			this.ImageUrl = imageUrl;
			this.SmallImageUrl = smallImageUrl;
		}
		
		[DataMember(Name = "id", IsRequired = true)]
		public System.Guid Id
		{
			get;
			set;
		}
		
		[DataMember(Name = "name", IsRequired = true)]
		public string Name
		{
			get;
			set;
		}
		
		[DataMember(Name = "description", IsRequired = true)]
		public string Description
		{
			get;
			set;
		}
		
		[DataMember(Name = "techInfo", IsRequired = true)]
		public string TechInfo
		{
			get;
			set;
		}
		
		[DataMember(Name = "periodFrom", IsRequired = true)]
		public string PeriodFrom
		{
			get;
			set;
		}
		
		[DataMember(Name = "periodTo", IsRequired = true)]
		public string PeriodTo
		{
			get;
			set;
		}
		
		[DataMember(Name = "imageUrl", IsRequired = true)]
		public string ImageUrl
		{
			get;
			set;
		}
		
		[DataMember(Name = "smallImageUrl", IsRequired = true)]
		public string SmallImageUrl
		{
			get;
			set;
		}
	}
}
