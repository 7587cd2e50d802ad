/*
 * Wallet program settings for one organization or network. It holds active and push-instead-of-SMS
 * flags, optional push endpoint and corporate program ids, pass settings, and three image lists:
 * existing images, new images and ids of images to delete. GetDisabled builds the inactive form
 * with every optional member null.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public class AppleWalletProgram
    {
        public AppleWalletProgram(
            bool isActive,
            bool usePushInsteadSms,
            Guid? pushEndpointId,
            Guid organizationOrNetworkId,
            Guid? corporateProgramId,
            AppleWalletProgramSettings programSettings,
            AppleWalletImage[] exisingImages,
            AppleWalletImage[] newImages,
            Guid[] imageIdsToDelete)
        {
            IsActive = isActive;
            UsePushInsteadSms = usePushInsteadSms;
            PushEndpointId = pushEndpointId;
            OrganizationOrNetworkId = organizationOrNetworkId;
            CorporateProgramId = corporateProgramId;
            ProgramSettings = programSettings;
            ExisingImages = exisingImages;
            NewImages = newImages;
            ImageIdsToDelete = imageIdsToDelete;
        }

        [DataMember(Name = "isActive", IsRequired = true)]
        public bool IsActive { get; set; }

        [DataMember(Name = "organizationOrNetworkId", IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; set; }

        [DataMember(Name = "corporateProgramId", IsRequired = true)]
        public Guid? CorporateProgramId { get; set; }

        [DataMember(Name = "usePushInsteadSms", IsRequired = true)]
        public bool UsePushInsteadSms { get; set; }

        [DataMember(Name = "pushEndpointId", IsRequired = true)]
        public Guid? PushEndpointId { get; set; }

        [DataMember(Name = "programSettings", IsRequired = true)]
        public AppleWalletProgramSettings ProgramSettings { get; set; }

        /// <summary>
        /// The property is ExisingImages, but it is written under the wire name existingImages, and
        /// serialized data must use that wire name.
        /// </summary>
        [DataMember(Name = "existingImages", IsRequired = true)]
        public AppleWalletImage[] ExisingImages { get; set; }

        [DataMember(Name = "newImages", IsRequired = true)]
        public AppleWalletImage[] NewImages { get; set; }

        [DataMember(Name = "imageIdsToDelete", IsRequired = true)]
        public Guid[] ImageIdsToDelete { get; set; }


        /// <summary>
        /// Returns an inactive program bound only to the given id. Both flags are false, and the
        /// endpoint, corporate id, settings and all three image arrays are null, so consumers must
        /// handle null arrays.
        /// </summary>
        public static AppleWalletProgram GetDisabled(Guid organizationOrNetworkId)
        {
            return new AppleWalletProgram(false, false, null, organizationOrNetworkId, null, null, null, null, null);
        }
    }
}
