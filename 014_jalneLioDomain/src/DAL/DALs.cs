/*
 * Holds one lazily built, process-wide set of data access objects, one per cached entity type, and
 * exposes each through a static property whose first read constructs the whole set. Two
 * string-keyed tables map a type name to delegates over those objects, so a caller holding only a
 * name such as "Wallet" can count, reset, read or refresh a cache without knowing the concrete DAL
 * class. Five types also keep a cache per company, and the name-based refresh methods update the
 * flat cache and the per-company cache of those five together. The remaining static helpers map a
 * cached type to its NHibernate projection or add its joins to a QueryOver query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DALV2;
using CommonServiceLocator;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Every static member that needs a DAL reaches the single instance through the instance field;
	/// the constructor is private, so the first read of any instance-backed property runs it and
	/// resolves every dependency from the service locator at that moment.
	/// </summary>
	public class DALs
	{
		/// <summary>
		/// Name-keyed table for the 33 flat caches. Each key is the nameof of the static property
		/// of the same name below, so it equals the property name, for example "Wallet". The tuple
		/// holds five delegates: the unsafe count, a full reset, a lookup by id, a refresh of one
		/// id and a lookup of the entity itself. The lambdas read the property only when invoked,
		/// so filling this table does not construct the singleton, even though instance is declared
		/// further down.
		/// </summary>
		private static readonly Dictionary<string, (Func<int> count, Action resetAll,
			Func<Guid, object> tryGetByIdOrNull, Action<Guid> refreshValue,
			Func<Guid, object> tryGetEntityByIdOrNull)>
			CacheActions =
				new Dictionary<string, (Func<int> count, Action resetAll,
					Func<Guid, object> tryGetByIdOrNull, Action<Guid> refreshValue,
					Func<Guid, object> tryGetEntityByIdOrNull)>()
				{
					{
						// Every entry has this shape; a cached type without an entry here makes
						// every name-based method throw ArgumentOutOfRangeException for its name.
						nameof(ApiClientLoginEntry),
						(() => ApiClientLoginEntry.GetCountUnsafe(),
							() => ApiClientLoginEntry.Reset(),
							key => ApiClientLoginEntry.TryGetById(key),
							key => ApiClientLoginEntry.RefreshValue(key),
							key => ApiClientLoginEntry.TryGetEntity(key))
					},
					{
						nameof(ApiClientToOrganizationLink),
						(() => ApiClientToOrganizationLink.GetCountUnsafe(),
							() => ApiClientToOrganizationLink.Reset(),
							key => ApiClientToOrganizationLink.TryGetById(key),
							key => ApiClientToOrganizationLink.RefreshValue(key),
							key => ApiClientToOrganizationLink.TryGetEntity(key))
					},
					{
						nameof(AppleWalletProgram),
						(() => AppleWalletProgram.GetCountUnsafe(),
							() => AppleWalletProgram.Reset(),
							key => AppleWalletProgram.TryGetById(key),
							key => AppleWalletProgram.RefreshValue(key),
							key => AppleWalletProgram.TryGetEntity(key))
					},
					{
						nameof(Application),
						(() => Application.GetCountUnsafe(),
							() => Application.Reset(),
							key => Application.TryGetById(key),
							key => Application.RefreshValue(key),
							key => Application.TryGetEntity(key))
					},
					{
						nameof(BizSetting),
						(() => BizSetting.GetCountUnsafe(),
							() => BizSetting.Reset(),
							key => BizSetting.TryGetById(key),
							key => BizSetting.RefreshValue(key),
							key => BizSetting.TryGetEntity(key))
					},
					{
						nameof(BlockedNotification),
						(() => BlockedNotification.GetCountUnsafe(),
							() => BlockedNotification.Reset(),
							key => BlockedNotification.TryGetById(key),
							key => BlockedNotification.RefreshValue(key),
							key => BlockedNotification.TryGetEntity(key))
					},
					{
						nameof(CertificateTransaction),
						(() => CertificateTransaction.GetCountUnsafe(),
							() => CertificateTransaction.Reset(),
							key => CertificateTransaction.TryGetById(key),
							key => CertificateTransaction.RefreshValue(key),
							key => CertificateTransaction.TryGetEntity(key))
					},
					{
						nameof(ChangeGuestCategoryTransaction),
						(() => ChangeGuestCategoryTransaction.GetCountUnsafe(),
							() => ChangeGuestCategoryTransaction.Reset(),
							key => ChangeGuestCategoryTransaction.TryGetById(key),
							key => ChangeGuestCategoryTransaction.RefreshValue(key),
							key => ChangeGuestCategoryTransaction.TryGetEntity(key))
					},
					{
						nameof(CorporateNutritionOrganization),
						(() => CorporateNutritionOrganization.GetCountUnsafe(),
							() => CorporateNutritionOrganization.Reset(),
							key => CorporateNutritionOrganization.TryGetById(key),
							key => CorporateNutritionOrganization.RefreshValue(key),
							key => CorporateNutritionOrganization.TryGetEntity(key))
					},
					{
						nameof(CorporateNutritionOrganizationApplyToOrganization),
						(() => CorporateNutritionOrganizationApplyToOrganization.GetCountUnsafe(),
							() => CorporateNutritionOrganizationApplyToOrganization.Reset(),
							key => CorporateNutritionOrganizationApplyToOrganization.TryGetById(key),
							key => CorporateNutritionOrganizationApplyToOrganization.RefreshValue(key),
							key => CorporateNutritionOrganizationApplyToOrganization.TryGetEntity(key))
					},
					{
						nameof(CustomCounterSettings),
						(() => CustomCounterSettings.GetCountUnsafe(),
							() => CustomCounterSettings.Reset(),
							key => CustomCounterSettings.TryGetById(key),
							key => CustomCounterSettings.RefreshValue(key),
							key => CustomCounterSettings.TryGetEntity(key))
					},
					{
						nameof(ExceptionRule),
						(() => ExceptionRule.GetCountUnsafe(),
							() => ExceptionRule.Reset(),
							key => ExceptionRule.TryGetById(key),
							key => ExceptionRule.RefreshValue(key),
							key => ExceptionRule.TryGetEntity(key))
					},
					{
						nameof(GuestCategory),
						(() => GuestCategory.GetCountUnsafe(),
							() => GuestCategory.Reset(),
							key => GuestCategory.TryGetById(key),
							key => GuestCategory.RefreshValue(key),
							key => GuestCategory.TryGetEntity(key))
					},
					{
						nameof(GuestChangedSubscription),
						(() => GuestChangedSubscription.GetCountUnsafe(),
							() => GuestChangedSubscription.Reset(),
							key => GuestChangedSubscription.TryGetById(key),
							key => GuestChangedSubscription.RefreshValue(key),
							key => GuestChangedSubscription.TryGetEntity(key))
					},
					{
						nameof(HeavyOperationsSettings),
						(() => HeavyOperationsSettings.GetCountUnsafe(),
							() => HeavyOperationsSettings.Reset(),
							key => HeavyOperationsSettings.TryGetById(key),
							key => HeavyOperationsSettings.RefreshValue(key),
							key => HeavyOperationsSettings.TryGetEntity(key))
					},
					{
						nameof(DaldeZaLoginEntry),
						(() => DaldeZaLoginEntry.GetCountUnsafe(),
							() => DaldeZaLoginEntry.Reset(),
							key => DaldeZaLoginEntry.TryGetById(key),
							key => DaldeZaLoginEntry.RefreshValue(key),
							key => DaldeZaLoginEntry.TryGetEntity(key))
					},
					{
						nameof(JalneLioOrder),
						(() => JalneLioOrder.GetCountUnsafe(),
							() => JalneLioOrder.Reset(),
							key => JalneLioOrder.TryGetById(key),
							key => JalneLioOrder.RefreshValue(key),
							key => JalneLioOrder.TryGetEntity(key))
					},
					{
						nameof(LegalEntity),
						(() => LegalEntity.GetCountUnsafe(),
							() => LegalEntity.Reset(),
							key => LegalEntity.TryGetById(key),
							key => LegalEntity.RefreshValue(key),
							key => LegalEntity.TryGetEntity(key))
					},
					{
						nameof(MarketingCampaign),
						(() => MarketingCampaign.GetCountUnsafe(),
							() => MarketingCampaign.Reset(),
							key => MarketingCampaign.TryGetById(key),
							key => MarketingCampaign.RefreshValue(key),
							key => MarketingCampaign.TryGetEntity(key))
					},
					{
						nameof(MarketingCampaignAction),
						(() => MarketingCampaignAction.GetCountUnsafe(),
							() => MarketingCampaignAction.Reset(),
							key => MarketingCampaignAction.TryGetById(key),
							key => MarketingCampaignAction.RefreshValue(key),
							key => MarketingCampaignAction.TryGetEntity(key))
					},
					{
						nameof(MarketingCampaignActionCondition),
						(() => MarketingCampaignActionCondition.GetCountUnsafe(),
							() => MarketingCampaignActionCondition.Reset(),
							key => MarketingCampaignActionCondition.TryGetById(key),
							key => MarketingCampaignActionCondition.RefreshValue(key),
							key => MarketingCampaignActionCondition.TryGetEntity(key))
					},
					{
						nameof(MarketingCampaignActionConditionBinding),
						(() => MarketingCampaignActionConditionBinding.GetCountUnsafe(),
							() => MarketingCampaignActionConditionBinding.Reset(),
							key => MarketingCampaignActionConditionBinding.TryGetById(key),
							key => MarketingCampaignActionConditionBinding.RefreshValue(key),
							key => MarketingCampaignActionConditionBinding.TryGetEntity(key))
					},
					{
						nameof(MergedOrganizationGuestRedirection),
						(() => MergedOrganizationGuestRedirection.GetCountUnsafe(),
							() => MergedOrganizationGuestRedirection.Reset(),
							key => MergedOrganizationGuestRedirection.TryGetById(key),
							key => MergedOrganizationGuestRedirection.RefreshValue(key),
							key => MergedOrganizationGuestRedirection.TryGetEntity(key))
					},
					{
						nameof(Network),
						(() => Network.GetCountUnsafe(),
							() => Network.Reset(),
							key => Network.TryGetById(key),
							key => Network.RefreshValue(key),
							key => Network.TryGetEntity(key))
					},
					{
						nameof(Organization),
						(() => Organization.GetCountUnsafe(),
							() => Organization.Reset(),
							key => Organization.TryGetById(key),
							key => Organization.RefreshValue(key),
							key => Organization.TryGetEntity(key))
					},
					{
						nameof(OrganizationProperties),
						(() => OrganizationProperties.GetCountUnsafe(),
							() => OrganizationProperties.Reset(),
							key => OrganizationProperties.TryGetById(key),
							key => OrganizationProperties.RefreshValue(key),
							key => OrganizationProperties.TryGetEntity(key))
					},
					{
						nameof(PatternOrganizationLink),
						(() => PatternOrganizationLink.GetCountUnsafe(),
							() => PatternOrganizationLink.Reset(),
							key => PatternOrganizationLink.TryGetById(key),
							key => PatternOrganizationLink.RefreshValue(key),
							key => PatternOrganizationLink.TryGetEntity(key))
					},
					{
						nameof(PosServerState),
						(() => PosServerState.GetCountUnsafe(),
							() => PosServerState.Reset(),
							key => PosServerState.TryGetById(key),
							key => PosServerState.RefreshValue(key),
							key => PosServerState.TryGetEntity(key))
					},
					{
						nameof(RmsExchangeProtocol),
						(() => RmsExchangeProtocol.GetCountUnsafe(),
							() => RmsExchangeProtocol.Reset(),
							key => RmsExchangeProtocol.TryGetById(key),
							key => RmsExchangeProtocol.RefreshValue(key),
							key => RmsExchangeProtocol.TryGetEntity(key))
					},
					{
						nameof(SmsTemplatesFront),
						(() => SmsTemplatesFront.GetCountUnsafe(),
							() => SmsTemplatesFront.Reset(),
							key => SmsTemplatesFront.TryGetById(key),
							key => SmsTemplatesFront.RefreshValue(key),
							key => SmsTemplatesFront.TryGetEntity(key))
					},
					{
						nameof(SystemSetting),
						(() => SystemSetting.GetCountUnsafe(),
							() => SystemSetting.Reset(),
							key => SystemSetting.TryGetById(key),
							key => SystemSetting.RefreshValue(key),
							key => SystemSetting.TryGetEntity(key))
					},
					{
						nameof(Transaction),
						(() => Transaction.GetCountUnsafe(),
							() => Transaction.Reset(),
							key => Transaction.TryGetById(key),
							key => Transaction.RefreshValue(key),
							key => Transaction.TryGetEntity(key))
					},
					{
						nameof(Wallet),
						(() => Wallet.GetCountUnsafe(),
							() => Wallet.Reset(),
							key => Wallet.TryGetById(key),
							key => Wallet.RefreshValue(key),
							key => Wallet.TryGetEntity(key))
					},
				};

		/// <summary>
		/// Name-keyed table for the five types that also keep a cache per company, keyed by a short
		/// company id. Its keys reuse the same nameof values as CacheActions, and RefreshValue
		/// relies on that to find both entries for one name. Here resetAll clears every company,
		/// resetCompanyCache clears one company, and refreshValue returns a bool that the refresh
		/// methods pass back to their callers.
		/// </summary>
		private static readonly Dictionary<string, (Func<int> count, Action<short> resetCompanyCache, Action resetAll,
			Func<short, Guid, object> tryGetByIdOrNull, Func<short, Guid, bool> refreshValue)>
			CacheByCompanyActions =
				new Dictionary<string, (Func<int> count, Action<short> resetCompanyCache, Action resetAll,
					Func<short, Guid, object> tryGetByIdOrNull, Func<short, Guid, bool> refreshValue)>()
			{
				{
					// Entries delegate to the ...ByCompany properties rather than the flat DALs,
					// so resetAll here calls ResetAll() while the flat table's resetAll calls
					// Reset().
					nameof(CorporateNutritionOrganization),
					(() => CorporateNutritionOrganizationByCompany.GetCountUnsafe(),
						companyId => CorporateNutritionOrganizationByCompany.Reset(companyId),
						() => CorporateNutritionOrganizationByCompany.ResetAll(),
						(companyId, id) => CorporateNutritionOrganizationByCompany.TryGetById(companyId, id),
						(companyId, id) => CorporateNutritionOrganizationByCompany.RefreshValue(companyId, id))
				},
				{
					nameof(MarketingCampaign),
					(() => MarketingCampaignByCompany.GetCountUnsafe(),
						companyId => MarketingCampaignByCompany.Reset(companyId),
						() => MarketingCampaignByCompany.ResetAll(),
						(companyId, id) => MarketingCampaignByCompany.TryGetById(companyId, id),
						(companyId, id) => MarketingCampaignByCompany.RefreshValue(companyId, id))
				},
				{
					nameof(MarketingCampaignAction),
					(() => MarketingCampaignActionByCompany.GetCountUnsafe(),
						companyId => MarketingCampaignActionByCompany.Reset(companyId),
						() => MarketingCampaignActionByCompany.ResetAll(),
						(companyId, id) => MarketingCampaignActionByCompany.TryGetById(companyId, id),
						(companyId, id) => MarketingCampaignActionByCompany.RefreshValue(companyId, id))
				},
				{
					nameof(MarketingCampaignActionCondition),
					(() => MarketingCampaignActionConditionByCompany.GetCountUnsafe(),
						companyId => MarketingCampaignActionConditionByCompany.Reset(companyId),
						() => MarketingCampaignActionConditionByCompany.ResetAll(),
						(companyId, id) => MarketingCampaignActionConditionByCompany.TryGetById(companyId, id),
						(companyId, id) => MarketingCampaignActionConditionByCompany.RefreshValue(companyId, id))
				},
				{
					nameof(MarketingCampaignActionConditionBinding),
					(() => MarketingCampaignActionConditionBindingByCompany.GetCountUnsafe(),
						companyId => MarketingCampaignActionConditionBindingByCompany.Reset(companyId),
						() => MarketingCampaignActionConditionBindingByCompany.ResetAll(),
						(companyId, id) => MarketingCampaignActionConditionBindingByCompany.TryGetById(companyId, id),
						(companyId, id) => MarketingCampaignActionConditionBindingByCompany.RefreshValue(companyId, id))
				},
			};

		/// <summary>
		/// Created by the field initializer, which runs before the constructor body, and built with
		/// no session manager or consistency manager, unlike every other DAL here.
		/// </summary>
		private readonly CompanyDAL company = new CompanyDAL();

		/// <summary>
		/// Like the other static properties, the first read constructs the singleton and with it
		/// every DAL.
		/// </summary>
		public static CompanyDAL Company => instance.Value.company;

		/// <summary>
		/// Clears the whole flat cache of the named type and leaves that type's per-company cache,
		/// if any, untouched. The name must match a CacheActions key exactly, because the
		/// dictionary uses the default case-sensitive comparer: "wallet" throws where "Wallet"
		/// succeeds.
		/// </summary>
		public static void Reset(string cacheType)
		{
			// A null name throws ArgumentNullException from the dictionary lookup rather than the
			// ArgumentOutOfRangeException below.
			if (!CacheActions.TryGetValue(cacheType, out var action))
			{
				// The unknown name is passed as the exception's actual value, so the message shows
				// what was asked for.
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			action.resetAll();
		}

		/// <summary>
		/// Clears every company's cache for the named type using only CacheByCompanyActions, so a
		/// name that has only a flat cache, such as "Wallet", throws. The flat cache of the type is
		/// not touched.
		/// </summary>
		public static void ResetDistributedCaches(string cacheType)
		{
			if (!CacheByCompanyActions.TryGetValue(cacheType, out var action))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			action.resetAll();
		}

		/// <summary>
		/// Clears a single company's cache, for example company 3 of "MarketingCampaign", and
		/// leaves other companies and the flat cache as they are.
		/// </summary>
		public static void Reset(string cacheType, short companyId)
		{
			if (!CacheByCompanyActions.TryGetValue(cacheType, out var action))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			action.resetCompanyCache(companyId);
		}

		/// <summary>
		/// Returns the flat cache's TryGetById result typed as object, so one method serves all 33
		/// types and the caller casts it; an unknown name throws before any cache is read.
		/// </summary>
		public static object GetValue(string cacheType, Guid id)
		{
			if (!CacheActions.TryGetValue(cacheType, out var action))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			return action.tryGetByIdOrNull(id);
		}

		/// <summary>
		/// Per-company counterpart of the flat lookup: the name must be one of the five per-company
		/// types, and the value is read only from the given company's cache.
		/// </summary>
		public static object GetValue(string cacheType, short companyId, Guid id)
		{
			if (!CacheByCompanyActions.TryGetValue(cacheType, out var byCompanyAction))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}

			return byCompanyAction.tryGetByIdOrNull(companyId, id);
		}

		/// <summary>
		/// Refreshes one id in the flat cache and then, for the five types with a per-company
		/// cache, in the matching company's cache as well. Results: true when the type has no
		/// per-company cache; true after clearing every company when no entity is found; the
		/// per-company refresh result when the entity names its company; false when the entity
		/// exists but does not implement ICompanyIdLinkedEntity. An unknown name throws before
		/// anything is refreshed.
		/// </summary>
		public static bool RefreshValue(string cacheType, Guid id)
		{
			if (!CacheActions.TryGetValue(cacheType, out var action))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			action.refreshValue(id);
			// Types without a per-company cache end here; "Wallet", for example, returns true
			// after the flat refresh alone.
			if (!CacheByCompanyActions.TryGetValue(cacheType, out var byCompanyAction))
			{
				return true;
			}

			// The entity is looked up only after the flat refresh, and only to learn which
			// company's cache holds the id.
			var entity = action.tryGetEntityByIdOrNull(id);
			if (entity != null)
			{
				// Example: a MarketingCampaign whose CompanyId is 7 refreshes only company 7's
				// cache for this id, and that call's bool becomes the method's result.
				if (entity is ICompanyIdLinkedEntity companyLinkedEntity)
				{
					return byCompanyAction.refreshValue(companyLinkedEntity.CompanyId, id);
				}
			}
			else
			{
				// Without an entity the owning company cannot be read, so every company's cache of
				// this type is cleared, which also removes the id from whichever company held it.
				ResetDistributedCaches(cacheType);
				return true;
			}

			// Reached only when the entity exists but carries no company id; no per-company cache
			// is refreshed and the caller gets false.
			return false;
		}

		/// <summary>
		/// Refreshes one id when the caller already knows the company: per-company cache first,
		/// then the flat cache, returning only the per-company result. The name must be in both
		/// tables; one missing from CacheActions would throw after the per-company refresh had
		/// already run, though every current per-company key is also a flat key.
		/// </summary>
		public static bool RefreshValue(string cacheType, short companyId, Guid id)
		{
			if (!CacheByCompanyActions.TryGetValue(cacheType, out var byCompanyAction))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			var result = byCompanyAction.refreshValue(companyId, id);
			if (!CacheActions.TryGetValue(cacheType, out var action))
			{
				throw new ArgumentOutOfRangeException(nameof(cacheType), cacheType);
			}
			// The flat refresh runs for its side effect only; its outcome does not change the
			// returned value.
			action.refreshValue(id);
			return result;
		}

		/// <summary>
		/// Builds a new dictionary from type name to current entry count, for example "Wallet"
		/// mapped to 120, by calling each cache's GetCountUnsafe in turn; if the singleton does not
		/// exist yet, the first call constructs it.
		/// </summary>
		public static Dictionary<string, int> GetCacheTypes()
		{
			return CacheActions.ToDictionary(k => k.Key, k => k.Value.count());
		}

		/// <summary>
		/// Same snapshot for the five per-company caches, each count coming from the ...ByCompany
		/// property rather than the flat DAL.
		/// </summary>
		public static Dictionary<string, int> GetCacheByCompanyTypes()
		{
			return CacheByCompanyActions.ToDictionary(k => k.Key, k => k.Value.count());
		}

		#region valueByCompany

		/// <summary>
		/// Per-company DALs; they are not readonly because InitDALsByKey assigns them outside the
		/// constructor body, and they stay null until that call at the end of the constructor.
		/// </summary>
		private CorporateNutritionOrganizationDALByCompany cnoDALByCompany;
		private MarketingCampaignDALByCompany marketingCampaignDALByCompany;
		private MarketingCampaignActionDALByCompany marketingCampaignActionDALByCompany;
		private MarketingCampaignActionConditionDALByCompany marketingCampaignActionConditionDALByCompany;
		private MarketingCampaignActionConditionBindingDALByCompany marketingCampaignActionConditionBindingDALByCompany;


		/// <summary>
		/// Builds each per-company DAL from the shared session manager, the matching repository
		/// from Repositories, a ConsistencyByCompanyIdManager resolved from the service locator,
		/// and a factory that makes a plain DAL from a session manager and a consistency manager.
		/// The factories are handed over without being called, so this method itself creates no
		/// plain DAL.
		/// </summary>
		private void InitDALsByKey(ISessionManager sessionManager)
		{
			// Uses the same business-object and cached-type pair as the flat
			// CorporateNutritionOrganizationDAL in the constructor, but with a
			// ConsistencyByCompanyIdManager instead of a TransactionSubscribedManager; the four
			// campaign DALs below follow the same pattern.
			cnoDALByCompany = new CorporateNutritionOrganizationDALByCompany(sessionManager,
				Repositories.CorporateNutritionOrganization,
				ServiceLocator.Current.GetInstance<ConsistencyByCompanyIdManager<BO.CorporateNutritionOrganization, CachedCorporateNutritionOrganization>>(),
				(theSessionManager, consistencyManager) => new CorporateNutritionOrganizationDAL(theSessionManager,
					consistencyManager));
			marketingCampaignDALByCompany = new MarketingCampaignDALByCompany(sessionManager,
				Repositories.MarketingCampaign,
				ServiceLocator.Current.GetInstance<ConsistencyByCompanyIdManager<BO.MarketingCampaign.MarketingCampaign, CachedMarketingCampaign>>(),
				(theSessionManager, consistencyManager) => new MarketingCampaignDAL(theSessionManager,
					consistencyManager));
			marketingCampaignActionDALByCompany = new MarketingCampaignActionDALByCompany(sessionManager,
				Repositories.MarketingCampaignAction,
				ServiceLocator.Current.GetInstance<ConsistencyByCompanyIdManager<BO.MarketingCampaign.MarketingCampaignAction, CachedMarketingCampaignAction>>(),
				(theSessionManager, consistencyManager) => new MarketingCampaignActionDAL(theSessionManager,
					consistencyManager));
			marketingCampaignActionConditionDALByCompany = new MarketingCampaignActionConditionDALByCompany(sessionManager,
				Repositories.MarketingCampaignActionCondition,
				ServiceLocator.Current.GetInstance<ConsistencyByCompanyIdManager<BO.MarketingCampaign.MarketingCampaignActionCondition, CachedMarketingCampaignActionCondition>>(),
				(theSessionManager, consistencyManager) => new MarketingCampaignActionConditionDAL(theSessionManager,
					consistencyManager));
			marketingCampaignActionConditionBindingDALByCompany = new MarketingCampaignActionConditionBindingDALByCompany(sessionManager,
				Repositories.MarketingCampaignActionConditionBinding,
				ServiceLocator.Current.GetInstance<ConsistencyByCompanyIdManager<BO.MarketingCampaign.MarketingCampaignActionConditionBinding, CachedMarketingCampaignActionConditionBinding>>(),
				(theSessionManager, consistencyManager) => new MarketingCampaignActionConditionBindingDAL(theSessionManager,
					consistencyManager));
		}

		/// <summary>
		/// Clears every company in each of the five per-company DALs; it depends on InitDALsByKey
		/// having set the fields, which the constructor does before the instance is returned.
		/// </summary>
		private void ResetAllDALsByKey()
		{
			cnoDALByCompany.ResetAll();
			marketingCampaignDALByCompany.ResetAll();
			marketingCampaignActionDALByCompany.ResetAll();
			marketingCampaignActionConditionDALByCompany.ResetAll();
			marketingCampaignActionConditionBindingDALByCompany.ResetAll();
		}

		/// <summary>
		/// Short aliases for the five per-company properties below: ByCompany.Mc and
		/// DALs.MarketingCampaignByCompany return the same object, and Action, Condition and
		/// Binding map to the campaign action, condition and condition-binding DALs.
		/// </summary>
		public static class ByCompany
		{
			/// <summary>
			/// Each alias goes through the full-name property, so reading it also constructs the
			/// singleton on first use.
			/// </summary>
			public static CorporateNutritionOrganizationDALByCompany Cno => DALs.CorporateNutritionOrganizationByCompany;
			public static MarketingCampaignDALByCompany Mc => DALs.MarketingCampaignByCompany;
			public static MarketingCampaignActionDALByCompany Action => DALs.MarketingCampaignActionByCompany;
			public static MarketingCampaignActionConditionDALByCompany Condition => DALs.MarketingCampaignActionConditionByCompany;
			public static MarketingCampaignActionConditionBindingDALByCompany Binding => DALs.MarketingCampaignActionConditionBindingByCompany;
		}

		/// <summary>
		/// Each per-company property returns the field set by InitDALsByKey on the singleton.
		/// </summary>
		public static CorporateNutritionOrganizationDALByCompany CorporateNutritionOrganizationByCompany =>
			instance.Value.cnoDALByCompany;
		public static MarketingCampaignDALByCompany MarketingCampaignByCompany =>
			instance.Value.marketingCampaignDALByCompany;
		public static MarketingCampaignActionDALByCompany MarketingCampaignActionByCompany =>
			instance.Value.marketingCampaignActionDALByCompany;
		public static MarketingCampaignActionConditionDALByCompany MarketingCampaignActionConditionByCompany =>
			instance.Value.marketingCampaignActionConditionDALByCompany;
		public static MarketingCampaignActionConditionBindingDALByCompany MarketingCampaignActionConditionBindingByCompany =>
			instance.Value.marketingCampaignActionConditionBindingDALByCompany;

		#endregion valueByCompany

		/// <summary>
		/// SafeLazy runs the private constructor on the first read of instance.Value, so any
		/// failure to resolve a dependency from the service locator appears at that first read.
		/// </summary>
		private static readonly SafeLazy<DALs> instance = new SafeLazy<DALs>(() => new DALs());

		/// <summary>
		/// One flat DAL per cached type, 33 in all, each assigned once in the constructor; fields,
		/// constructor, projection lookup and ResetAllImpl list them in the same order, which
		/// differs from the order of CacheActions.
		/// </summary>
		private readonly ApiClientLoginEntryDAL apiClientLoginEntry;
		private readonly ApiClientToOrganizationLinkDAL apiClientToOrganizationLink;
		private readonly BizSettingDAL bizSetting;
		private readonly ApplicationDAL application;
		private readonly GuestCategoryDAL guestCategory;
		private readonly WalletDAL wallet;
		private readonly GuestChangedSubscriptionDAL guestChangedSubscription;
		private readonly DaldeZaLoginEntryDAL daldeZaLoginEntry;
		private readonly CorporateNutritionOrganizationDAL corporateNutritionOrganization;
		private readonly MarketingCampaignDAL marketingCampaign;
		private readonly MarketingCampaignActionConditionBindingDAL marketingCampaignActionConditionBinding;
		private readonly MarketingCampaignActionDAL marketingCampaignAction;
		private readonly MarketingCampaignActionConditionDAL marketingCampaignActionCondition;
		private readonly OrganizationDAL organization;
		private readonly NetworkDAL network;
		private readonly OrganizationPropertiesDAL organizationProperties;
		private readonly PatternOrganizationLinkDAL patternOrganizationLink;
		private readonly SmsTemplatesFrontDAL smsTemplatesFront;
		private readonly TransactionDAL transaction;
		private readonly CertificateTransactionDAL certificateTransaction;
		private readonly ChangeGuestCategoryTransactionDAL changeGuestCategoryTransaction;
		private readonly JalneLioOrderDAL jalneLioOrder;
		private readonly ExceptionRuleDAL exceptionRule;
		private readonly LegalEntityDAL legalEntity;
		private readonly AppleWalletProgramDAL appleWalletProgram;
		private readonly CorporateNutritionOrganizationApplyToOrganizationDAL corporateNutritionOrganizationApplyToOrganization;
		private readonly MergedOrganizationGuestRedirectionDAL mergedOrganizationGuestRedirection;
		private readonly RmsExchangeProtocolDAL rmsExchangeProtocol;
		private readonly PosServerStateDAL posServerState;
		private readonly BlockedNotificationDAL blockedNotification;
		private readonly HeavyOperationsSettingsDAL heavyOperationsSettings;
		private readonly SystemSettingDAL systemSetting;
		private readonly CustomCounterSettingsDAL customCounterSettings;

		/// <summary>
		/// Resolves the session manager registered under the name "sessionManager" once and gives
		/// that same instance to every flat and per-company DAL. Each flat DAL also gets a
		/// consistency manager resolved by its closed generic type, pairing the business object
		/// with its cached form.
		/// </summary>
		private DALs()
		{
			var sessionManager = ServiceLocator.Current.GetInstance<ISessionManager>("sessionManager");

			// CommonServiceLocator's GetInstance throws when a type is not registered, so a
			// missing manager registration stops construction here and no DAL is returned.
			apiClientLoginEntry = new ApiClientLoginEntryDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Api.ApiClientLoginEntry, CachedApiClientLoginEntry>>());
			apiClientToOrganizationLink = new ApiClientToOrganizationLinkDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Api.ApiClientToOrganizationLink, CachedApiClientToOrganizationLink>>());
			bizSetting = new BizSettingDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.BizSetting, CachedBizSetting>>());
			application = new ApplicationDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.ApplicationMarket.Application, CachedApplication>>());
			guestCategory = new GuestCategoryDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.DaldeZa.GuestCategory, CachedGuestCategory>>());
			wallet = new WalletDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Wallet, CachedWallet>>());
			guestChangedSubscription = new GuestChangedSubscriptionDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.GuestChangedSubscription, CachedGuestChangedSubscription>>());
			daldeZaLoginEntry = new DaldeZaLoginEntryDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.DaldeZa.DaldeZaLoginEntry, CachedDaldeZaLoginEntry>>());
			corporateNutritionOrganization = new CorporateNutritionOrganizationDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.CorporateNutritionOrganization, CachedCorporateNutritionOrganization>>());
			marketingCampaign = new MarketingCampaignDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.MarketingCampaign.MarketingCampaign, CachedMarketingCampaign>>());
			marketingCampaignActionConditionBinding = new MarketingCampaignActionConditionBindingDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.MarketingCampaign.MarketingCampaignActionConditionBinding, CachedMarketingCampaignActionConditionBinding>>());
			marketingCampaignAction = new MarketingCampaignActionDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.MarketingCampaign.MarketingCampaignAction, CachedMarketingCampaignAction>>());
			marketingCampaignActionCondition = new MarketingCampaignActionConditionDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.MarketingCampaign.MarketingCampaignActionCondition, CachedMarketingCampaignActionCondition>>());
			organization = new OrganizationDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.OrganizationExtended, CachedOrganization>>());
			network = new NetworkDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Network, CachedNetwork>>());
			organizationProperties = new OrganizationPropertiesDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.OrganizationProperties, CachedOrganizationProperties>>());
			patternOrganizationLink = new PatternOrganizationLinkDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.PatternOrganizationLink, CachedPatternOrganizationLink>>());
			smsTemplatesFront = new SmsTemplatesFrontDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.SmsTemplatesFront, CachedSmsTemplatesFront>>());
			// Transaction, CertificateTransaction, ChangeGuestCategoryTransaction and
			// JalneLioOrder take an IPartialConsistencyManager instead; from ExceptionRule on, the
			// DALs go back to TransactionSubscribedManager.
			transaction = new TransactionDAL(sessionManager, ServiceLocator.Current.GetInstance<IPartialConsistencyManager<BO.Transaction.Transaction, CachedTransaction>>());
			certificateTransaction = new CertificateTransactionDAL(sessionManager, ServiceLocator.Current.GetInstance<IPartialConsistencyManager<BO.CertificateTransaction.CertificateTransaction, CachedCertificateTransaction>>());
			changeGuestCategoryTransaction = new ChangeGuestCategoryTransactionDAL(sessionManager, ServiceLocator.Current.GetInstance<IPartialConsistencyManager<BO.GuestCategory.ChangeGuestCategoryTransaction, CachedChangeGuestCategoryTransaction>>());
			jalneLioOrder = new JalneLioOrderDAL(sessionManager, ServiceLocator.Current.GetInstance<IPartialConsistencyManager<BO.JalneLioOperations.JalneLioOrder, CachedJalneLioOrder>>());
			exceptionRule = new ExceptionRuleDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Exceptions.ExceptionRule, CachedExceptionRule>>());
			legalEntity = new LegalEntityDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.DaldeZa.LegalEntity, CachedLegalEntity>>());
			appleWalletProgram = new AppleWalletProgramDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.AppleWallet.AppleWalletProgram, CachedAppleWalletProgram>>());
			corporateNutritionOrganizationApplyToOrganization = new CorporateNutritionOrganizationApplyToOrganizationDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.CorporateNutritionOrganizationApplyToOrganization, CachedCorporateNutritionOrganizationApplyToOrganization>>());
			mergedOrganizationGuestRedirection = new MergedOrganizationGuestRedirectionDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.MergedOrganizationGuestRedirection, CachedMergedOrganizationGuestRedirection>>());
			rmsExchangeProtocol = new RmsExchangeProtocolDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.RmsExchange.RmsExchangeProtocol, CachedRmsExchangeProtocol>>());
			posServerState = new PosServerStateDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Monitoring.PosServerState, CachedPosServerState>>());
			blockedNotification = new BlockedNotificationDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Api.BlockedNotification, CachedBlockedNotification>>());
			heavyOperationsSettings = new HeavyOperationsSettingsDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.DaldeZa.HeavyOperationsSettings, CachedHeavyOperationsSettings>>());
			systemSetting = new SystemSettingDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.SystemSetting, CachedSystemSetting>>());
			customCounterSettings = new CustomCounterSettingsDAL(sessionManager, ServiceLocator.Current.GetInstance<TransactionSubscribedManager<BO.Counter.CustomCounterSettings, CachedCustomCounterSettings>>());

			// The per-company DALs are built last; until this line their fields are null.
			InitDALsByKey(sessionManager);
		}

		/// <summary>
		/// Maps a cached type to its static NHibernate projection by exact type equality, so a
		/// subclass of a listed type does not match. Example: typeof(CachedWallet) returns
		/// CachedWallet.Projection. The 33 checks mirror the 33 flat DALs; a cached type missing
		/// from this list makes its callers throw.
		/// </summary>
		public static IProjection GetCachedEntityProjection(Type type)
		{
			if (type == typeof(CachedApiClientLoginEntry)) return CachedApiClientLoginEntry.Projection;
			if (type == typeof(CachedApiClientToOrganizationLink)) return CachedApiClientToOrganizationLink.Projection;
			if (type == typeof(CachedBizSetting)) return CachedBizSetting.Projection;
			if (type == typeof(CachedApplication)) return CachedApplication.Projection;
			if (type == typeof(CachedGuestCategory)) return CachedGuestCategory.Projection;
			if (type == typeof(CachedWallet)) return CachedWallet.Projection;
			if (type == typeof(CachedGuestChangedSubscription)) return CachedGuestChangedSubscription.Projection;
			if (type == typeof(CachedDaldeZaLoginEntry)) return CachedDaldeZaLoginEntry.Projection;
			if (type == typeof(CachedCorporateNutritionOrganization)) return CachedCorporateNutritionOrganization.Projection;
			if (type == typeof(CachedMarketingCampaign)) return CachedMarketingCampaign.Projection;
			if (type == typeof(CachedMarketingCampaignActionConditionBinding)) return CachedMarketingCampaignActionConditionBinding.Projection;
			if (type == typeof(CachedMarketingCampaignAction)) return CachedMarketingCampaignAction.Projection;
			if (type == typeof(CachedMarketingCampaignActionCondition)) return CachedMarketingCampaignActionCondition.Projection;
			if (type == typeof(CachedOrganization)) return CachedOrganization.Projection;
			if (type == typeof(CachedNetwork)) return CachedNetwork.Projection;
			if (type == typeof(CachedOrganizationProperties)) return CachedOrganizationProperties.Projection;
			if (type == typeof(CachedPatternOrganizationLink)) return CachedPatternOrganizationLink.Projection;
			if (type == typeof(CachedSmsTemplatesFront)) return CachedSmsTemplatesFront.Projection;
			if (type == typeof(CachedTransaction)) return CachedTransaction.Projection;
			if (type == typeof(CachedCertificateTransaction)) return CachedCertificateTransaction.Projection;
			if (type == typeof(CachedChangeGuestCategoryTransaction)) return CachedChangeGuestCategoryTransaction.Projection;
			if (type == typeof(CachedJalneLioOrder)) return CachedJalneLioOrder.Projection;
			if (type == typeof(CachedExceptionRule)) return CachedExceptionRule.Projection;
			if (type == typeof(CachedLegalEntity)) return CachedLegalEntity.Projection;
			if (type == typeof(CachedAppleWalletProgram)) return CachedAppleWalletProgram.Projection;
			if (type == typeof(CachedCorporateNutritionOrganizationApplyToOrganization)) return CachedCorporateNutritionOrganizationApplyToOrganization.Projection;
			if (type == typeof(CachedMergedOrganizationGuestRedirection)) return CachedMergedOrganizationGuestRedirection.Projection;
			if (type == typeof(CachedRmsExchangeProtocol)) return CachedRmsExchangeProtocol.Projection;
			if (type == typeof(CachedPosServerState)) return CachedPosServerState.Projection;
			if (type == typeof(CachedBlockedNotification)) return CachedBlockedNotification.Projection;
			if (type == typeof(CachedHeavyOperationsSettings)) return CachedHeavyOperationsSettings.Projection;
			if (type == typeof(CachedSystemSetting)) return CachedSystemSetting.Projection;
			if (type == typeof(CachedCustomCounterSettings)) return CachedCustomCounterSettings.Projection;
			// Type.FullName is null for generic type parameters, so the message falls back to Name
			// in that case.
			throw new ArgumentOutOfRangeException(nameof(type), type.FullName ?? type.Name);
		}

		/// <summary>
		/// Adds the joins a cached projection needs, for four root types only: Wallet,
		/// GuestChangedSubscription, CorporateNutritionOrganization and MarketingCampaign. The test
		/// is on the runtime query object, not on T, and a query over any other type is returned as
		/// it was.
		/// </summary>
		public static void ApplyCachedEntityJoins<T>(IQueryOver<T, T> query)
		{
			// A match applies CachedWallet's joins, and the return keeps the later checks from
			// also running on the same query.
			if (query is IQueryOver<BO.Wallet, BO.Wallet> qWallets) {
				CachedWallet.ApplyJoins(qWallets);
				return;
			}
			if (query is IQueryOver<BO.GuestChangedSubscription, BO.GuestChangedSubscription> qGuestChangedSubscriptions) {
				CachedGuestChangedSubscription.ApplyJoins(qGuestChangedSubscriptions);
				return;
			}
			if (query is IQueryOver<BO.CorporateNutritionOrganization, BO.CorporateNutritionOrganization> qCorporateNutritionOrganizations) {
				CachedCorporateNutritionOrganization.ApplyJoins(qCorporateNutritionOrganizations);
				return;
			}
			if (query is IQueryOver<BO.MarketingCampaign.MarketingCampaign, BO.MarketingCampaign.MarketingCampaign> qMarketingCampaigns) {
				CachedMarketingCampaign.ApplyJoins(qMarketingCampaigns);
				return;
			}
		}

		/// <summary>
		/// Each property reads instance.Value, so the first property read anywhere constructs all
		/// 33 flat DALs and the five per-company DALs at once, not only the one asked for.
		/// </summary>
		public static ApiClientLoginEntryDAL ApiClientLoginEntry => instance.Value.apiClientLoginEntry;
		public static ApiClientToOrganizationLinkDAL ApiClientToOrganizationLink => instance.Value.apiClientToOrganizationLink;
		public static BizSettingDAL BizSetting => instance.Value.bizSetting;
		public static ApplicationDAL Application => instance.Value.application;
		public static GuestCategoryDAL GuestCategory => instance.Value.guestCategory;
		public static WalletDAL Wallet => instance.Value.wallet;
		public static GuestChangedSubscriptionDAL GuestChangedSubscription => instance.Value.guestChangedSubscription;
		public static DaldeZaLoginEntryDAL DaldeZaLoginEntry => instance.Value.daldeZaLoginEntry;
		public static CorporateNutritionOrganizationDAL CorporateNutritionOrganization => instance.Value.corporateNutritionOrganization;
		public static MarketingCampaignDAL MarketingCampaign => instance.Value.marketingCampaign;
		public static MarketingCampaignActionConditionBindingDAL MarketingCampaignActionConditionBinding => instance.Value.marketingCampaignActionConditionBinding;
		public static MarketingCampaignActionDAL MarketingCampaignAction => instance.Value.marketingCampaignAction;
		public static MarketingCampaignActionConditionDAL MarketingCampaignActionCondition => instance.Value.marketingCampaignActionCondition;
		public static OrganizationDAL Organization => instance.Value.organization;
		public static NetworkDAL Network => instance.Value.network;
		public static OrganizationPropertiesDAL OrganizationProperties => instance.Value.organizationProperties;
		public static PatternOrganizationLinkDAL PatternOrganizationLink => instance.Value.patternOrganizationLink;
		public static SmsTemplatesFrontDAL SmsTemplatesFront => instance.Value.smsTemplatesFront;
		public static TransactionDAL Transaction => instance.Value.transaction;
		public static CertificateTransactionDAL CertificateTransaction => instance.Value.certificateTransaction;
		public static ChangeGuestCategoryTransactionDAL ChangeGuestCategoryTransaction => instance.Value.changeGuestCategoryTransaction;
		public static JalneLioOrderDAL JalneLioOrder => instance.Value.jalneLioOrder;
		public static ExceptionRuleDAL ExceptionRule => instance.Value.exceptionRule;
		public static LegalEntityDAL LegalEntity => instance.Value.legalEntity;
		public static AppleWalletProgramDAL AppleWalletProgram => instance.Value.appleWalletProgram;
		public static CorporateNutritionOrganizationApplyToOrganizationDAL CorporateNutritionOrganizationApplyToOrganization => instance.Value.corporateNutritionOrganizationApplyToOrganization;
		public static MergedOrganizationGuestRedirectionDAL MergedOrganizationGuestRedirection => instance.Value.mergedOrganizationGuestRedirection;
		public static RmsExchangeProtocolDAL RmsExchangeProtocol => instance.Value.rmsExchangeProtocol;
		public static PosServerStateDAL PosServerState => instance.Value.posServerState;
		public static BlockedNotificationDAL BlockedNotification => instance.Value.blockedNotification;
		public static HeavyOperationsSettingsDAL HeavyOperationsSettings => instance.Value.heavyOperationsSettings;
		public static SystemSettingDAL SystemSetting => instance.Value.systemSetting;
		public static CustomCounterSettingsDAL CustomCounterSettings => instance.Value.customCounterSettings;

		/// <summary>
		/// Clears every cache the singleton owns without needing a type name, building the
		/// singleton first if it does not exist yet.
		/// </summary>
		public static void ResetAll() => instance.Value.ResetAllImpl();

		/// <summary>
		/// Resets the flat DALs in field order and then the per-company DALs through
		/// ResetAllDALsByKey.
		/// </summary>
		private void ResetAllImpl()
		{
			apiClientLoginEntry.Reset();
			apiClientToOrganizationLink.Reset();
			bizSetting.Reset();
			application.Reset();
			guestCategory.Reset();
			wallet.Reset();
			guestChangedSubscription.Reset();
			daldeZaLoginEntry.Reset();
			corporateNutritionOrganization.Reset();
			marketingCampaign.Reset();
			marketingCampaignActionConditionBinding.Reset();
			marketingCampaignAction.Reset();
			marketingCampaignActionCondition.Reset();
			organization.Reset();
			network.Reset();
			organizationProperties.Reset();
			patternOrganizationLink.Reset();
			smsTemplatesFront.Reset();
			transaction.Reset();
			certificateTransaction.Reset();
			changeGuestCategoryTransaction.Reset();
			jalneLioOrder.Reset();
			exceptionRule.Reset();
			legalEntity.Reset();
			appleWalletProgram.Reset();
			corporateNutritionOrganizationApplyToOrganization.Reset();
			mergedOrganizationGuestRedirection.Reset();
			rmsExchangeProtocol.Reset();
			posServerState.Reset();
			blockedNotification.Reset();
			heavyOperationsSettings.Reset();
			systemSetting.Reset();
			customCounterSettings.Reset();
			// Runs after all flat resets, so both layers have been reset by the time ResetAll
			// returns.
			ResetAllDALsByKey();
		}
	}
}
