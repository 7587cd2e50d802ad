/*
 * Carries an organization's data for API use. Id, Revision and HardwareId have public setters.
 * Every other property has a private setter, so outside code cannot assign those values. The only
 * constructor takes no arguments, so this class sets none of them itself.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;


namespace jalneLio.Domain.DAL.Api
{
    public class OrganizationInfoForRmsApi : IRevision
    {
        public Guid Id { get; set; }
        public long Revision { get; set; }
        
        public string CrmId { get; private set; }
        public string HardwareId { get; set; }
        public string Name { get; private set; }
        public string CultureName { get; private set; }
        public string Address { get; private set; }
        public string CurrencyIsoName { get; private set; }
        public string AdministratorEmail { get; private set; }
        public string AdministratorName { get; private set; }
        public string WorkTime { get; private set; }
        public bool GuestsDeletedPhysically { get; private set; }
        public bool IsActive { get; private set; }
        /// <summary>
        /// Unlike the nullable CompanyId on the login entry, this one is a plain short, so an
        /// organization always has some company value, even if that value is only the default zero.
        /// </summary>
        public short CompanyId { get; private set; }
        public bool IsCloud { get; private set; }
        public bool IsHosted { get; private set; }

        public OrganizationInfoForRmsApi()
        {
        }
    }
}
