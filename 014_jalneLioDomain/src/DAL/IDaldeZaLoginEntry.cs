/*
 * Exposes a read-only view of a login entry: its id, user name, display and person names, phone,
 * culture and time zone, global roles, external-application id, password hash with version, and
 * two-factor secret code, plus the logically-deletable members it inherits.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL
{
    public interface IDaldeZaLoginEntry : ILogicallyDeletableReadonly
    {
        Guid Id { get; }

        string CultureName { get; }

        string DisplayName { get; }

        DaldeZaGlobalRoles GlobalRoles { get; }

        string IdForExternalApplications { get; }

        bool IsExternalUser { get; }

        string PasswordHash { get; }

        int PasswordVersion { get; }

        string PersonName { get; }

        string Phone { get; }

        string TimeZoneId { get; }

        string TwoFactorSecretCode { get; }

        string UserName { get; }
    }
}
