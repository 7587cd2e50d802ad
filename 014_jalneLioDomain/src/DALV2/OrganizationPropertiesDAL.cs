/*
 * Resolves the transport URL for organizations, either in bulk by CRM IDs or singly by UocId, in
 * sync and async forms. When the "Transport.UseUrlFromRms" system setting is off, each method
 * returns the caller's default URL without lookup or validation. Otherwise it finds the
 * organizations through the Organization DAL and reads their cached properties from this DAL under
 * a read lock. A blank stored URL falls back to the default. A result that is still empty raises a
 * BusinessProcessException with ErrorCodes.InvalidConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using jalneLio.Common.Domain.DAL;
using Brarovo.Framework.Common.Currency;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Domain.Properties;
using Loyalty.Brand.Resources;
using jalneLio.Common.Http;
using Loyalty.Common.Notifications;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Cached properties share their Id with the organization they belong to, which is why
    /// GetTransportUrls joins organization Id to property Id.
    /// </summary>
    public class OrganizationPropertiesDAL : DAL<CachedOrganizationProperties, OrganizationProperties>
    {
		internal OrganizationPropertiesDAL(ISessionManager sessionManager, ICacheConsistencyManager<OrganizationProperties, CachedOrganizationProperties> consistencyManager)
			: base(sessionManager, Repositories.OrganizationProperties, consistencyManager)
		{
		}

		/// <summary>
		/// No extra indexes are built here; properties are read from the cache by Id or by scanning
		/// Cache.Values.
		/// </summary>
		protected override void Reindex()
		{
			ReindexCustom();
		}

        /// <summary>
        /// Получает словарь URL-адресов трансформации данных по списку CRM-идентификаторов
        /// </summary>
        /// <param name="crmIds">CRM-идентификаторы организаций</param>
        /// <param name="defaultUrl">URL трансформации по умолчанию для базы</param>
        /// <returns>URL трансформации по CRM-идентификаторам</returns>
        public Dictionary<string, string> GetTransportUrlsByCrmIds(string[] crmIds, string? defaultUrl = null)
        {
            // In this branch every CRM ID maps to defaultUrl, even null, and
            // AssertTransportUrlsConfigured is not called, so nothing throws. A duplicate CRM ID
            // makes ToDictionary throw here, while the lookup branch removes duplicates through
            // the HashSet.
            if (!DALs.SystemSetting.GetValueOrDefault<bool>("Transport.UseUrlFromRms"))
            // Для старой конфигурации устанавливаем URL из настроек базы
                return crmIds.ToDictionary(k => k, _ => defaultUrl);

            // Only organizations returned by GetByCrmIds become keys in the result, so a CRM ID
            // with no organization is neither mapped nor reported as missing.
            var organizations = DALs.Organization.GetByCrmIds(
                new HashSet<string>(crmIds));

            Dictionary<string, string> result;
            // The read lock covers only the cache enumeration; the organization lookup happens
            // before it and the validation after it.
            using (EnterReadMode())
            {
                result = GetTransportUrls(organizations, defaultUrl);
            }

            // Validation runs after the lock is released, so throwing here does not leave the read
            // mode open.
            return AssertTransportUrlsConfigured(result);
        }

        /// <summary>
        /// Асинхронно получает словарь URL-адресов трансформации данных по списку CRM-идентификаторов
        /// </summary>
        /// <param name="crmIds">CRM-идентификаторы организаций</param>
        /// <param name="defaultUrl">URL трансформации по умолчанию для базы</param>
        /// <returns>URL трансформации по CRM-идентификаторам</returns>
        public async Task<Dictionary<string, string>> GetTransportUrlsByCrmIdsAsync(string[] crmIds, string? defaultUrl = null)
        {
            if (!DALs.SystemSetting.GetValueOrDefault<bool>("Transport.UseUrlFromRms"))
                return crmIds.ToDictionary(k => k, _ => defaultUrl);

            // Same path as the sync method, with the organization lookup and the lock entry
            // awaited.
            var organizations = await DALs.Organization.GetByCrmIdsAsync(
                new HashSet<string>(crmIds));
            
            Dictionary<string, string> result;
            using (await EnterReadModeAsync())
            {
                result = GetTransportUrls(organizations, defaultUrl);
            }

            return AssertTransportUrlsConfigured(result);
        }

        /// <summary>
        /// GroupJoin plus DefaultIfEmpty acts as a left join, so organizations without properties
        /// still appear. For example, org A with TransportUrl " u " maps to "u", and org B with no
        /// properties maps to defaultUrl. Two organizations with the same CrmId make ToDictionary
        /// throw.
        /// </summary>
        private Dictionary<string, string> GetTransportUrls(
            List<CachedOrganization> organizations,
            string? defaultUrl)
        {
            return organizations.GroupJoin(
                    Cache.Values,
                    org => org.Id,
                    prop => prop.Id,
                    (org, props) => new { org, props })
                .SelectMany(c => c.props.DefaultIfEmpty(), (c, prop) =>
                    new { 
                        c.org.CrmId, 
                        TransportUrl = prop == null 
                            || string.IsNullOrWhiteSpace(prop.TransportUrl) 
                            ? defaultUrl 
                            : prop.TransportUrl.Trim() 
                    })
                .ToDictionary(
                    x => x.CrmId,
                    x => x.TransportUrl);
        }

        /// <summary>
        /// Collects every blank entry first, so one exception lists all failing CRM IDs. For
        /// example, {a: "u", b: null} throws and names only "b". The first argument is a detailed
        /// English message and the second is the localized resource text.
        /// </summary>
        private static Dictionary<string, string> AssertTransportUrlsConfigured(Dictionary<string, string> result)
        {
            var missingUrlsCrmIds = result
                .Where(r => string.IsNullOrWhiteSpace(r.Value))
                .ToList();

            if (missingUrlsCrmIds.Count > 0)
            {
                throw new BusinessProcessException(
                    $"{BrandInfo.CloudApi} URL is not configured for organizations " +
                    $"with CRM IDs: {string.Join(", ", missingUrlsCrmIds.Select(r => r.Key))}. " +
                    $"Check {BrandInfo.CloudApi} URL settings.",
                    string.Format(Resources.UrlIsNotConfigured, BrandInfo.CloudApi),
                    ErrorCodes.InvalidConfiguration);
            }

            return result;
        }

        /// <summary>
        /// Асинхронно получает URL-адрес трансформации данных по UocId
        /// </summary>
        /// <param name="uocId">UocId организации</param>
        /// <param name="defaultUrl">URL трансформации по умолчанию для базы</param>
        /// <returns>URL трансформации по UocId</returns>
        public async Task<string> GetTransportUrlByUocIdAsync(Guid uocId, string? defaultUrl = null)
        {
            // With the setting off, defaultUrl is returned as is, even null, and no exception is
            // raised.
            if (!DALs.SystemSetting.GetValueOrDefault<bool>("Transport.UseUrlFromRms"))
                // Для старой конфигурации устанавливаем URL из настроек базы
                return defaultUrl;

            // An unknown UocId or an organization without cached properties leaves transportUrl
            // null, so the default URL is used.
            var organization = await DALs.Organization.TryGetByUocIdAsync(uocId);
            var transportUrl = (organization != null
                ? (await TryGetByIdAsync(organization.Id))?.TransportUrl
                : null);

            var result = string.IsNullOrWhiteSpace(transportUrl)
                ? defaultUrl
                : transportUrl.Trim();

            if (!string.IsNullOrEmpty(result)) 
                return result;
            
            throw new BusinessProcessException(
                $"{BrandInfo.CloudApi} URL is not configured for organization " +
                $"with UOC ID: {uocId}. " +
                $"Check {BrandInfo.CloudApi} URL settings.",
                string.Format(Resources.UrlIsNotConfigured, BrandInfo.CloudApi),
                ErrorCodes.InvalidConfiguration);
        }

        /// <summary>
        /// Получает URL-адрес трансформации данных по UocId
        /// </summary>
        /// <param name="uocId">UocId организации</param>
        /// <param name="defaultUrl">URL трансформации по умолчанию для базы</param>
        /// <returns>URL трансформации по UocId</returns>
        public string GetTransportUrlByUocId(Guid uocId, string? defaultUrl = null)
        {
            if (!DALs.SystemSetting.GetValueOrDefault<bool>("Transport.UseUrlFromRms"))
                //Для старой конфигурации устанавливаем URL из настроек базы
                return defaultUrl;

            // The sync variant yields string.Empty when the organization is missing;
            // IsNullOrWhiteSpace below treats it like null and falls back to defaultUrl.
            var transportUrl = DALs.Organization.TryGetByUocId(uocId, out var org) 
                ? TryGetById(org.Id)?.TransportUrl
                : string.Empty;

            var result = string.IsNullOrWhiteSpace(transportUrl)
                ? defaultUrl
                : transportUrl.Trim();

            if (!string.IsNullOrEmpty(result)) 
                return result;
            
            throw new BusinessProcessException(
                $"{BrandInfo.CloudApi} URL is not configured for organization " +
                $"with UOC ID: {uocId}. " +
                $"Check {BrandInfo.CloudApi} URL settings.",
                string.Format(Resources.UrlIsNotConfigured, BrandInfo.CloudApi),
                ErrorCodes.InvalidConfiguration);
        }
    }
}
