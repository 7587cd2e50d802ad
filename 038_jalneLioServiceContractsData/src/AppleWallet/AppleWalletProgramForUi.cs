/*
 * Extends the wallet program contract with values only a user interface needs: SMS balance,
 * external wallet status and ids, and flags for showing registration links. The constructor hands
 * the nine base values to the parent and keeps the seven extra ones itself. Every extra member is
 * optional on the wire, and GetDefault hides the parent's factory to return this type with empty
 * UI values.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.SMS;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	[ProtoContract]
	public sealed class AppleWalletProgramForUi : AppleWalletProgram
	{
		/// <summary>
		/// Private, so only the serializer creates an empty instance.
		/// </summary>
		private AppleWalletProgramForUi() { }

		/// <summary>
		/// The first nine arguments go to the base constructor unchanged, and the last seven fill
		/// this class's own properties.
		/// </summary>
		public AppleWalletProgramForUi( bool isActive,
		                                bool usePushInsteadSms,
		                                Guid? pushEndpointId,
		                                Guid organizationOrNetworkId,
		                                Guid? corporateProgramId,
		                                AppleWalletProgramSettings programSettings,
		                                AppleWalletImage[] existingImages,
		                                AppleWalletImage[] newImages,
		                                Guid[] imageIdsToDelete,
		                                SmsBalanceInfo smsBalanceInfo,
		                                BraratroWalletSettingsStatus braratroWalletSettingsStatus,
		                                string braratroWalletExternalId,
		                                Guid? braratroWalletUocId,
		                                bool showUnifiedRegistrationLink,
		                                string userDomainUrl,
		                                bool showChangeRegistrationLinkButton) :

			base( isActive, usePushInsteadSms, pushEndpointId, organizationOrNetworkId, corporateProgramId,
			      programSettings,
			      existingImages, newImages, imageIdsToDelete )
		{
			SmsBalanceInfo = smsBalanceInfo;
			BraratroWalletSettingsStatus = braratroWalletSettingsStatus;
			BraratroWalletExternalId = braratroWalletExternalId;
			BraratroWalletUocId = braratroWalletUocId;
			ShowUnifiedRegistrationLink = showUnifiedRegistrationLink;
			UserDomainUrl               = userDomainUrl;
			ShowChangeRegistrationLinkButton = showChangeRegistrationLinkButton;
		}

		/// <summary>
		/// Tags 1 to 7 here sit inside the subclass's nested message, so they do not clash with the
		/// base's tags 1 to 9.
		/// </summary>
		[DataMember( Name = "smsBalanceInfo", IsRequired = false )]
		[ProtoMember( 1, IsRequired = false )]
		public SmsBalanceInfo SmsBalanceInfo { get; set; }

		/// <summary>
		/// Optional, so a missing value reads back as the enum's default, not as NotExist unless
		/// that is the default.
		/// </summary>
		[DataMember( Name = "braratroWalletSettingsStatus", IsRequired = false )]
		[ProtoMember( 2, IsRequired = false)]
		public BraratroWalletSettingsStatus BraratroWalletSettingsStatus { get; set; }

		[DataMember( Name = "braratroWalletExternalId", IsRequired = false )]
		[ProtoMember( 3, IsRequired = false)]
		public string BraratroWalletExternalId { get; set; }

		[DataMember( Name = "braratroWalletUocId", IsRequired = false )]
		[ProtoMember( 4, IsRequired = false)]
		public Guid? BraratroWalletUocId { get; set; }

		[DataMember( Name = "showUnifiedRegistrationLink", IsRequired = false )]
		[ProtoMember( 5, IsRequired = false)]
		public bool ShowUnifiedRegistrationLink { get; set; }

		/// <summary>
		/// This is tag 6 even though it is declared before tag 7, and the constructor passes the
		/// domain URL before this flag.
		/// </summary>
		[DataMember(Name = "showChangeRegistrationLinkButton", IsRequired = false)]
		[ProtoMember(6, IsRequired = false)]
		public bool ShowChangeRegistrationLinkButton { get; set; }
		
		[DataMember( Name = "userDomainUrl", IsRequired = false )]
		[ProtoMember( 7, IsRequired = false)]
		public string UserDomainUrl { get; set; }

		/// <summary>
		/// Declared with new, so a call made through the AppleWalletProgram type still gets the
		/// base factory. This version also sets the status to NotExist, both link flags to false,
		/// and the SMS balance, external id, domain URL and UOC id to null.
		/// </summary>
		public new static AppleWalletProgramForUi GetDefault( Guid organizationOrNetworkId, string defaultPhoneNumberFormats )
		{
			return new AppleWalletProgramForUi( false, false, null, organizationOrNetworkId, null,
			                                    AppleWalletProgramSettings.GetDefault( defaultPhoneNumberFormats ),
			                                    null, null, null, null, BraratroWalletSettingsStatus.NotExist, null, null, false, null, false );
		}
	}
}
