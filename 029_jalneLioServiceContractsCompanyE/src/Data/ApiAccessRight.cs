using System;

namespace jalneLio.Service.Contracts.CompanyExport.Data
{
    /// <summary>
    /// Rights of an API client in an organization, as exported; values as in
    /// jalneLio.Domain.BO.Api.ApiAccessRight.
    /// </summary>
    [Flags]
    public enum ApiAccessRight
    {
        None = 0x0,
        Info = 0x1,
        Nomenclature = 0x2,
        Specials = 0x4,
        Order = 0x8,
        EditUserInfo = 0x10,
        AuthorizeUser = 0x20,
        RmsOlaps = 0x40,
        UseApplication = 0x80,
        RmsEvents = 0x100,
        SendServiceSms = 0x200,
        PosApi = 0x400,
        EditGuestsCategory = 0x800,
        All = 0xFFF
    }
}
