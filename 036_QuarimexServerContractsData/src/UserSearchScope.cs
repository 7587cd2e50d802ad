using System;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Where a guest credential is looked up; the same names and values as
    /// Quarimex.Pos.Contracts.Data.UserSearchScope, which the POS converts by name and value.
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
