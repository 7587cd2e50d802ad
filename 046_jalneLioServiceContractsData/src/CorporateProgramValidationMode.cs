/*
 * Holds a flags enum, the Id and Revision pair an exported contract exposes, and the sources a
 * guest category can come from.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// There is no zero member, so default(CorporateProgramValidationMode) has no name; both bits
    /// together give 3.
    /// </summary>
    [DataContract]
    [Flags]
    public enum CorporateProgramValidationMode
    {
        [EnumMember]
        CorporateNutritionOrganization = 0x1,

        [EnumMember]
        MarketingCampaings = 0x2
    }

    public interface ICompanyExportDataContract
    {
        Guid Id { get; }

        long Revision { get; }
    }

    public enum GuestCategorySource
    {
        Ui = 0,
        BraratroWebUi = 1,
        Api = 2
    }
}
