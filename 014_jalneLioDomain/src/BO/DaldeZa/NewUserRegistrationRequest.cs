/*
 * Plain record of a self-registration request holding the organization name and address, the
 * user's contact data and password, the registration and expiration times, and regional settings
 * such as culture, currency, coordinates and time zone. It has no logic of its own, and every
 * property can be set freely.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class NewUserRegistrationRequest : BaseEntity
    {
        public virtual string OrganizationName { get; set; }
        public virtual string OrganizationAddress { get; set; }

        public virtual string UserName { get; set; }
        public virtual string UserPhone { get; set; }
        public virtual string UserEmail { get; set; }
        public virtual string UserPassword { get; set; }
        public virtual DateTime WhenRegistered { get; set; }
        public virtual DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Пользователь может зарегистрироваться на другом сервере-регионе, поэтому надо передавать эти данные фронтом.
        /// </summary>
        public virtual string CultureName { get; set; }
        public virtual string CurrencyIsoName { get; set; }
        public virtual decimal Latitude { get; set; }
        public virtual decimal Longitude { get; set; }
        public virtual string TimeZoneId { get; set; }
    }
}
