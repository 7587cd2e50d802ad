/*
 * Carries an organization's or network's wallet program: an active flag, push or SMS choice,
 * optional endpoint and corporate program ids, settings, and three image lists. The lists split
 * image changes into images already stored, images to add, and ids to remove. GetDefault builds an
 * inactive program with default settings and no images. The ProtoInclude lets a base-typed
 * protobuf value hold the UI subclass.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	[ProtoContract]
	[ProtoInclude( 100, typeof( AppleWalletProgramForUi ) )]
	public class AppleWalletProgram
	{
		/// <summary>
		/// Protected, so the UI subclass and the serializer can build an empty base.
		/// </summary>
		protected AppleWalletProgram() { }

		/// <summary>
		/// The argument order differs from the tag order: push flag and endpoint come before the
		/// organization id here, but they are tags 4 and 5 on the wire.
		/// </summary>
		public AppleWalletProgram( bool isActive,
		                           bool usePushInsteadSms,
		                           Guid? pushEndpointId,
		                           Guid organizationOrNetworkId,
		                           Guid? corporateProgramId,
		                           AppleWalletProgramSettings programSettings,
		                           AppleWalletImage[] existingImages,
		                           AppleWalletImage[] newImages,
		                           Guid[] imageIdsToDelete )
		{
			IsActive = isActive;
			UsePushInsteadSms = usePushInsteadSms;
			PushEndpointId = pushEndpointId;
			OrganizationOrNetworkId = organizationOrNetworkId;
			CorporateProgramId = corporateProgramId;
			ProgramSettings = programSettings;
			ExistingImages = existingImages;
			NewImages = newImages;
			ImageIdsToDelete = imageIdsToDelete;
		}

		[DataMember( Name = "isActive", IsRequired = true )]
		[ProtoMember( 1, IsRequired = true )]
		public bool IsActive { get; set; }

		[DataMember( Name = "organizationOrNetworkId", IsRequired = true )]
		[ProtoMember( 2, IsRequired = true )]
		public Guid OrganizationOrNetworkId { get; set; }

		[DataMember( Name = "corporateProgramId", IsRequired = true )]
		[ProtoMember( 3, IsRequired = true )]
		public Guid? CorporateProgramId { get; set; }

		[DataMember( Name = "usePushInsteadSms", IsRequired = true )]
		[ProtoMember( 4, IsRequired = true )]
		public bool UsePushInsteadSms { get; set; }

		[DataMember( Name = "pushEndpointId", IsRequired = true )]
		[ProtoMember( 5, IsRequired = true )]
		public Guid? PushEndpointId { get; set; }

		[DataMember( Name = "programSettings", IsRequired = true )]
		[ProtoMember( 6, IsRequired = true )]
		public AppleWalletProgramSettings ProgramSettings { get; set; }

		/// <summary>
		/// Together with NewImages and ImageIdsToDelete, this splits image work into images kept,
		/// images to add, and ids of images to drop.
		/// </summary>
		[DataMember( Name = "existingImages", IsRequired = true )]
		[ProtoMember( 7, IsRequired = true )]
		public AppleWalletImage[] ExistingImages { get; set; }

		[DataMember( Name = "newImages", IsRequired = true )]
		[ProtoMember( 8, IsRequired = true )]
		public AppleWalletImage[] NewImages { get; set; }

		[DataMember( Name = "imageIdsToDelete", IsRequired = true )]
		[ProtoMember( 9, IsRequired = true )]
		public Guid[] ImageIdsToDelete { get; set; }

		/// <summary>
		/// Returns an inactive program that uses SMS, has no endpoint or corporate program, and
		/// takes settings built from the given format string. Its three image arrays are null, not
		/// empty, so readers must check for null before looping.
		/// </summary>
		public static AppleWalletProgram GetDefault( Guid organizationOrNetworkId, string defaultPhoneNumberFormats )
		{
			return new AppleWalletProgram( false, false, null, organizationOrNetworkId, null,
			                               AppleWalletProgramSettings.GetDefault( defaultPhoneNumberFormats ),
			                               null, null, null );
		}
	}
}
