/*
 * Holds one API client's login record as plain settable properties, with the Revision that
 * IRevision requires and a public parameterless constructor so the record can be filled one
 * property at a time.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;


namespace jalneLio.Domain.DAL.Api
{
    public class ApiClientLoginEntryInfo: IRevision
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        // ReSharper disable once InconsistentNaming
        public string StringKey { get; set; }
        public string PasswordHash { get; set; }
        public ApiClientType ApiClientType { get; set; }
        public ApiClientState ApiClientState { get; set; }
        public string BlockReason { get; set; }
        public long Revision { get; set; }
        public string Licenses { get; set; }
        /// <summary>
        /// CompanyId is nullable, so a login entry can exist without any company.
        /// </summary>
        public short? CompanyId { get; set; }
        
        public ApiClientLoginEntryInfo() { }
    }
}
