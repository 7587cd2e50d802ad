using System;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    /// <summary>
    /// Where a mobile credential is looked up; values as in Quarimex.Pos.Contracts.Data.UserSearchScope.
    /// </summary>
    [Flags]
    public enum UserSearchScope
    {
        Card = 0x1,
        CardNumber = 0x2,
        CertificateNumber = 0x4,
        Phone = 0x8,
        Email = 0x10
    }
}
