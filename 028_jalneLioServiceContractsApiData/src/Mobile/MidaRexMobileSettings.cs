/*
 * Holds mobile settings: a description, image and logo URLs, a privacy policy, the marketing
 * actions, seven color strings, a service type and whether SMS verification is on. The constructor
 * copies each of its fourteen arguments without checks.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract]
	public class MidaRexMobileSettings
	{
		public MidaRexMobileSettings(string description, string imageUrl, string logoUrl, string privacyPolicy, MidaRexMobileMarketingAction[] actions, string backgroundColor, string headerColor, string navigationPanelColor, string activeElementsColor, string unselectedButtonColor, string hrColor, string fontColor, MidaRexMobileServiceType serviceType, bool isSmsVerificationEnabled)
		{
			this.Description = description;
			this.ImageUrl = imageUrl;
			this.LogoUrl = logoUrl;
			this.PrivacyPolicy = privacyPolicy;
			// The array reference is stored, not copied, so later changes to the caller's array
			// show through Actions.
			this.Actions = actions;
			this.BackgroundColor = backgroundColor;
			this.HeaderColor = headerColor;
			this.NavigationPanelColor = navigationPanelColor;
			this.ActiveElementsColor = activeElementsColor;
			this.UnselectedButtonColor = unselectedButtonColor;
			this.HrColor = hrColor;
			// Colors are plain strings with no format check, so any value passes.
			this.FontColor = fontColor;
			this.ServiceType = serviceType;
			this.IsSmsVerificationEnabled = isSmsVerificationEnabled;
		}
		
		/// <summary>
		/// Constructor parameters and properties appear in different orders, so match them by name
		/// when editing.
		/// </summary>
		[DataMember(Name = "serviceType", IsRequired = true)]
		public MidaRexMobileServiceType ServiceType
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
		
		[DataMember(Name = "imageUrl", IsRequired = true)]
		public string ImageUrl
		{
			get;
			set;
		}
		
		/// <summary>
		/// The only member here not required on the wire: settings without a logo URL still
		/// deserialize.
		/// </summary>
		[DataMember(Name = "logoUrl", IsRequired = false)]
		public string LogoUrl
		{
			get;
			set;
		}
		
		[DataMember(Name = "privacyPolicy", IsRequired = true)]
		public string PrivacyPolicy
		{
			get;
			set;
		}
		
		[DataMember(Name = "actions", IsRequired = true)]
		public MidaRexMobileMarketingAction[] Actions
		{
			get;
			set;
		}
		
		/// <summary>
		/// Required like the others, so a missing key is an error rather than a default of false.
		/// </summary>
		[DataMember(Name = "isSmsVerificationEnabled", IsRequired = true)]
		public bool IsSmsVerificationEnabled
		{
			get;
			set;
		}
		
		[DataMember(Name = "backgroundColor", IsRequired = true)]
		public string BackgroundColor
		{
			get;
			set;
		}
		
		[DataMember(Name = "headerColor", IsRequired = true)]
		public string HeaderColor
		{
			get;
			set;
		}
		
		[DataMember(Name = "navigationPanelColor", IsRequired = true)]
		public string NavigationPanelColor
		{
			get;
			set;
		}
		
		[DataMember(Name = "activeElementsColor", IsRequired = true)]
		public string ActiveElementsColor
		{
			get;
			set;
		}
		
		[DataMember(Name = "unselectedButtonColor", IsRequired = true)]
		public string UnselectedButtonColor
		{
			get;
			set;
		}
		
		[DataMember(Name = "hrColor", IsRequired = true)]
		public string HrColor
		{
			get;
			set;
		}
		
		[DataMember(Name = "fontColor", IsRequired = true)]
		public string FontColor
		{
			get;
			set;
		}
	}
}
