/*
 * Groups the enums that describe wallet passes: barcode formats, what a field shows and where it
 * sits, the device family, image slots, and which extra form fields are required. With EnumMember
 * and no Value, the data contract serializer writes the member name, so renaming a member changes
 * the message format while renumbering does not.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public enum AppleWalletBarcodeType
    {
        [EnumMember]
        QR = 0,

        [EnumMember]
        PDF417 = 1,

        [EnumMember]
        Aztec = 2,

        [EnumMember]
        Code128 = 3
    }

    [DataContract]
    public enum AppleWalletFieldDataType
    {
        [EnumMember]
        Balance = 0,

        [EnumMember]
        GuestName = 1,

        [EnumMember]
        OrganizationName = 2,

        [EnumMember]
        Common = 3
    }

    [DataContract]
    public enum AppleWalletFieldPosition
    {
        [EnumMember]
        Header = 0,

        [EnumMember]
        Primary = 1,

        [EnumMember]
        Secondary = 2,

        [EnumMember]
        Auxilary = 3,

        [EnumMember]
        BackSide = 4
    }

    /// <summary>
    /// Only two device families exist; zero, the default value, is AppleDevice.
    /// </summary>
    [DataContract]
    public enum DeviceType
    {
        [EnumMember]
        AppleDevice = 0,

        [EnumMember]
        AndroidDevice = 1
    }

    /// <summary>
    /// The image slots come in pairs, with each plain image followed by its Retina variant at the
    /// next number.
    /// </summary>
    [DataContract]
    public enum AppleWalletImageType
    {
        [EnumMember]
        Icon = 0,
        
        [EnumMember]
        IconRetina = 1,
        
        [EnumMember]
        Logo = 2,
        
        [EnumMember]
        LogoRetina = 3,
        
        [EnumMember]
        Strip = 4,
        
        [EnumMember]
        StripRetina = 5
    }

    /// <summary>
    /// A bit mask: each required field is one bit, and Default (zero) requires none of them. All
    /// (0xF) equals LastName | Sex | Birthday | Email, so a new field would take bit 0x10 and All
    /// would need to grow with it.
    /// </summary>
    [DataContract]
    [Flags]
    public enum BraratroWalletFormRequiredFieldsMask
    {
        [EnumMember]
        Default = 0x00,

        [EnumMember]
        LastName = 0x01,

        [EnumMember]
        Sex = 0x02,

        [EnumMember]
        Birthday = 0x04,

        [EnumMember]
        Email = 0x08,

        [EnumMember]
        All = 0xf
    }

}
