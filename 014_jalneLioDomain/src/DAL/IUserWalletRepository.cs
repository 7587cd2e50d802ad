/*
 * Declares the repository of per-user wallets, one per specific login and Wallet, and supports
 * company merge and company sync of balance infos. It creates, restores and deletes user wallets,
 * and reads balances singly or keyed by login id. Money operations on a user wallet return a typed
 * transaction for the refill, hold, cancelled hold, withdrawal, automatic refill or nullify. All
 * operations run in a caller-supplied ISession.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.AppleWallet;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.Transaction;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// ICompanySyncRepository is typed by UserWalletBalanceInfo and BatchedEntitiesInfo.
    /// </summary>
    public interface IUserWalletRepository : IMergedToCompanyRepository<UserWallet>, ICompanySyncRepository<UserWalletBalanceInfo, BatchedEntitiesInfo>
    {
        void DeleteForUser(ISession session, SpecificLoginInfo specificUserInfo, Wallet wallet);
        /// <summary>
        /// reason defaults to null, and change-participation listeners are notified unless the
        /// caller passes false.
        /// </summary>
        void Delete(ISession session, UserWallet userWallet, string reason = null, bool notifyChangeParticipationListeners = true);

        IList<UserWallet> GetForUser(ISession session, SpecificLoginInfo specificUserInfo);
        IList<UserWallet> GetForUsers(ISession session, ICollection<Guid> specificLoginInfoIds);
		IList<UserWallet> GetInActiveNutritionOrganizationsForUser(ISession session, SpecificLoginInfo specificUserInfo);
	    /// <summary>
	    /// Overload keyed by raw ids, taking the company id explicitly instead of a loaded
	    /// SpecificLoginInfo.
	    /// </summary>
	    IList<UserWallet> GetInActiveNutritionOrganizationsForUser(ISession session, Guid specificLoginId, short companyId);
        
        /// <summary>
        /// includeDeleted chooses whether deleted user wallets are included in the lookup; the
        /// overload below takes the login id instead of the entity.
        /// </summary>
        UserWallet TryGetForUser(ISession session, SpecificLoginInfo specificUserInfo, Guid walletId, bool includeDeleted);
	    UserWallet TryGetForUser(ISession session, Guid specificLoginInfoId, Guid walletId, bool includeDeleted);
	    /// <summary>
	    /// Returns a plain decimal balance rather than the user wallet.
	    /// </summary>
	    decimal TryGetBalance(ISession session, SpecificLoginInfo specificLoginInfo, Guid walletId, bool includeDeleted);
        
	    Guid? TryGetIdForUser(ISession session, Guid specificLoginInfoId, Guid walletId, bool includeDeleted);

	    /// <summary>
	    /// Returns balances keyed by specific login id for one wallet, for a set of logins.
	    /// </summary>
	    IDictionary<Guid, decimal> GetBalances(ISession session, ISet<Guid> specificLoginInfoIds, Guid walletId);

        /// <summary>
        /// Named for a locked read, unlike TryGetForUser.
        /// </summary>
        UserWallet GetForUserWithLock(ISession session, SpecificLoginInfo specificUserInfo, Guid walletId);

		/// <summary>
		/// checkExistingRecord defaults to true; the overloads below report a change through an out
		/// flag or supply the id for a newly created entity.
		/// </summary>
		UserWallet RestoreOrCreate(ISession session, SpecificLoginInfo specificUserInfo, Wallet wallet, bool checkExistingRecord = true);
        UserWallet RestoreOrCreate(ISession session, SpecificLoginInfo specificUserInfo, Wallet wallet, out bool isChanged);
		UserWallet RestoreOrCreate(ISession session, SpecificLoginInfo specificUserInfo, Wallet wallet, Guid idForNewEntity);
        /// <summary>
        /// Returns a bool for a user wallet that is already loaded.
        /// </summary>
        bool Restore(ISession session, UserWallet userWallet);
        /// <summary>
        /// The manager, comment and allowNegativeBalance are optional; allowNegativeBalance is
        /// nullable, so null is a third option alongside true and false.
        /// </summary>
        RefillWalletTransaction Refill(ISession session, UserWallet userWallet, decimal sum, DaldeZaLoginEntry bizManager = null, string comment = null, bool? allowNegativeBalance = null);
        RefillWalletFromApiTransaction RefillFromApi(ISession session, UserWallet userWallet, ApiClientLoginEntry apiClient, decimal sum, string comment);
        /// <summary>
        /// The caller may supply a nullable transaction id for the hold.
        /// </summary>
        HoldMoneyTransaction HoldMoneyFromApi(ISession session, UserWallet userWallet, ApiClientLoginEntry apiClient, decimal sum, string comment, Guid? transactionId);
        /// <summary>
        /// Takes the HoldMoneyTransaction being cancelled as its parent, together with the API
        /// client.
        /// </summary>
        CancelHoldMoneyTransaction CancelHoldMoneyFromApi(ISession session, UserWallet userWallet, HoldMoneyTransaction parentTransaction, ApiClientLoginEntry apiClient);
		WithdrawWalletFromApiTransaction WithdrawFromApi(ISession session, UserWallet userWallet, ApiClientLoginEntry apiClient, decimal sum, string comment);

        IList<UserWallet> GetForWallet(ISession session, Guid walletId);
		/// <summary>
		/// Narrows GetForWallet to a set of login ids; deleted user wallets are excluded unless
		/// includeDeleted is true.
		/// </summary>
		IList<UserWallet> GetForWallet(ISession session, Guid walletId, ISet<Guid> specificLoginIds, bool includeDeleted = false);
		/// <summary>
		/// Returns UserWalletBalanceInfo records rather than UserWallet entities for the same
		/// wallet and login set.
		/// </summary>
		IList<UserWalletBalanceInfo> GetBalanceInfosForWallet(ISession session, Guid walletId, ISet<Guid> specificLoginIds);

	    IList<UserWallet> GetByGuests(ISession session, ISet<Guid> specificLoginIds);
	    IList<UserWallet> GetBySpecificLoginId(ISession session, Guid specificLoginId);

        /// <summary>
        /// Marketing campaign id is nullable here. Notification type, text and the custom webhook
        /// options default to off or null.
        /// </summary>
        AutomaticRefillWalletTransaction AutomaticRefill(ISession session, UserWallet userWallet, Guid? marketingCampaignId, decimal sum, bool isAllowMinusBalance, WalletNotificationType walletNotificationType = default, string walletNotificationText = null, bool sendCustomWebHook = false, Guid? webHookEndpointId = default, string webHookText = null);
        /// <summary>
        /// Unlike AutomaticRefill, this requires a marketing campaign id and takes no sum.
        /// </summary>
        AutomaticRefillWalletTransaction AutomaticNullify(ISession session, UserWallet userWallet, Guid marketingCampaignId);
        
        (ResetBalanceTransaction transaction, UserWallet userWallet) ExpireBalance(ISession session, UserWallet userWallet, Guid marketingCampaignId, decimal expiredSum, WalletNotificationType walletNotificationType, string walletNotificationText, bool sendCustomWebHook, Guid? webHookEndpointId, string webHookText);

        IList<UserWallet> GetAllActiveByCompany(ISession session, ICompany company);
        
        /// <summary>
        /// Returns a nullable revision for one Apple Wallet program and specific login id.
        /// </summary>
        long? TryGetRevisionByAppleWalletProgramAndSliId(ISession session, AppleWalletProgram program, Guid sliId);

        /// <summary>
        /// Создаёт новый кошелёк без приведения объекта к сущности NHibernate. Объект будет недоступен в течение текущей транзакции.
        /// </summary>
        void Create(ISession session, UserWallet userWallet, SpecificLoginInfo specificUserInfo, Wallet wallet, bool forceFlush);
    }
}
