/*
 * A read-only view of an organization's identity, locale, currency and transition status, exposing
 * getters only.
 */
using System;
using jalneLio.Common.Enums;

using TimeZone = System.String;
namespace jalneLio.Service.Contracts.Data {
    public interface ICachedOrganization {
		Guid Id { get; }
		string Name { get; }
		string CrmId { get; }
		/// <summary>
		/// In this file TimeZone is only an alias of System.String, so this holds a plain string.
		/// </summary>
		TimeZone TimeZoneId { get; }
		string CultureName { get; }
		Guid LegalEntityId { get; }
		string CurrencyIsoName { get; }
		string ExternalId { get; }
		short CompanyId { get; }
		TransitionStatus TransitionStatus { get; }
    }
}
