/*
 * Read-only login record: organization id, CrmId, external id and password hash, with private
 * setters and a protected constructor.
 */
using System;

namespace jalneLio.Domain.BO.MidaRex
{
    public class MidaRexLogin
    {
        protected MidaRexLogin()
        {
        }
        public System.Guid OrganizationId { get; private set; }
        public string CrmId { get; private set; }
        public string ExternalId { get; private set;  }
        public string PasswordHash { get; private set; }
    }
}
