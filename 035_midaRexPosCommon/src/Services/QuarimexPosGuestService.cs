/*
 * Serves guest operations for a point-of-sale terminal: binding cards to phones, reading wallets,
 * certificate info, registering and finding guests, setting and reading referrers, and activating
 * certificates. The constructor wraps each private method in a public handler field, so callers
 * reach them only through those handlers. Most methods validate input and find the guest through
 * GuestsHelper, using flags read from organization settings. They then read or write the
 * repositories within the supplied NHibernate session. State shared across calls is the inherited
 * syncService, which registration uses to queue new guests, and cacheProvider, which only the
 * referrer update resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Guests;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Domain.Repositories;
using Quarimex.Pos.Domain.Repositories.Extensions;
using Quarimex.Pos.Synchronization.Services.LoyaltyProgram;
using midaRex.Pos.Common.GuestSave;
using midaRex.Pos.Common.LoyaltyOperators;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using LoyaltyProgramEngine.Context;
using NHibernate;
using Brarovo.Framework.Common;

namespace midaRex.Pos.Common.Services
{
	/// <summary>
	/// Each operation is exposed as a handler taking a CallContext plus request tuple, and the
	/// private methods underneath receive either the session or the whole CallContext.
	/// </summary>
	public class QuarimexPosGuestService : BaseQuarimexPosService
	{
		/// <summary>
		/// Used only by SetReferrerInternal, which resets the shared caches before looking up the
		/// guest.
		/// </summary>
		private readonly ISharedCacheProvider cacheProvider;

		/// <summary>
		/// Handlers typed with a bool result wrap void methods through WrapAction, so the bool
		/// comes from the wrapper rather than from the wrapped method.
		/// </summary>
		public readonly IPosApiHandler<Tuple<CallContext, BindCardToPhoneRequest>, bool> BindCardToPhoneHandler;

		public readonly IPosApiHandler<Tuple<CallContext, UserWalletsRequest>, UserWalletsResult> GetUserWalletsHandler;

		public readonly IPosApiHandler<Tuple<CallContext, CertificateInfoRequest>, CertificateInfoResult> GetCertificateInfoHandler;

		public readonly IPosApiHandler<Tuple<CallContext, RegisterGuestRequest>, bool> RegisterGuestHandler;

		public readonly IPosApiHandler<Tuple<CallContext, AuthData>, AuthorizeResult> TryFindGuestHandler;

		public readonly IPosApiHandler<Tuple<CallContext, SetReferrerRequest>, ReferrerInfo> SetReferrerHandler;

		public readonly IPosApiHandler<Tuple<CallContext, AuthData>, ReferrerInfo> GetReferrerInfoHandler;

		public readonly IPosApiHandler<Tuple<CallContext, ActivateCertificateRequest>, bool> ActivateCertificateHandler;

		public QuarimexPosGuestService(HibernateSessionManager sessionManager, UniformSynchronizeService syncService, ISharedCacheProvider cacheProvider)
			: base(sessionManager, syncService)
		{
			// Handler fields are assigned once here, and because they are readonly, the set of
			// exposed operations is fixed for the service's lifetime.
			this.cacheProvider = cacheProvider;
			BindCardToPhoneHandler = FuncContextHandler<BindCardToPhoneRequest, bool>.WrapAction(BindCardToPhoneInternal);
			GetUserWalletsHandler = new FuncContextHandler<UserWalletsRequest, UserWalletsResult>(GetUserWalletsInternal);
			GetCertificateInfoHandler = new FuncContextHandler<CertificateInfoRequest, CertificateInfoResult>(GetCertificateInfoInternal);
			RegisterGuestHandler = FuncContextHandler<RegisterGuestRequest, bool>.WrapAction(RegisterGuest);
			TryFindGuestHandler = new FuncContextHandler<AuthData, AuthorizeResult>(TryFindGuestInternal);
			SetReferrerHandler = new FuncContextHandler<SetReferrerRequest, ReferrerInfo>(SetReferrerInternal);
			GetReferrerInfoHandler = new FuncContextHandler<AuthData, ReferrerInfo>(GetReferrerInfoInternal);
			ActivateCertificateHandler = FuncContextHandler<ActivateCertificateRequest, bool>.WrapAction(ActivateCertificateInternal);
		}

		/// <summary>
		/// Registration runs first so any guest it queued is already in the queue when
		/// SyncSingleGuestFromQueue runs. The drain call happens in every mode except Disabled,
		/// even though RegisterGuestInternal only enqueues in Synchronized mode.
		/// </summary>
		private void RegisterGuest(ISession session, RegisterGuestRequest request)
		{
			PosSyncMode posSyncMode = GetPosSyncMode(session);
			RegisterGuestInternal(session, request, syncService, posSyncMode);
			if (posSyncMode != PosSyncMode.Disabled)
			{
				syncService.SyncSingleGuestFromQueue();
			}
		}

		/// <summary>
		/// The request's phone is validated and then overwritten with its normalized form, so later
		/// lookups and the created guest use that form. The card number serves as both track and
		/// number of the new card.
		/// </summary>
		private static void BindCardToPhoneInternal(ISession session, BindCardToPhoneRequest request)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			if (request.PhoneNumber.IsNullOrWhiteSpace())
			{
				throw new InvalidOperationException("Phone number must be set");
			}
			if (!PhoneUtils.IsMatch(request.PhoneNumber))
			{
				throw new InvalidOperationException("Customer phone number is invalid");
			}
			request.PhoneNumber = PhoneUtils.Normalize(request.PhoneNumber);
			string cardNumber = request.CardNumber;
			Log.DebugFormat("BindCardToPhone, {0}, {1}{2}", cardNumber, request.PhoneNumber, TerminalIdForLog);
			// Both lookups run before either check. When a card matches by track and also by
			// number, the track error is the one raised.
			GuestIdWithCard guestIdWithCard = Quarimex.Pos.Domain.Repositories.MagnetCard.TryGetGuestIdByTrack(session, cardNumber);
			IList<GuestIdWithCard> guestIdsByNumber = Quarimex.Pos.Domain.Repositories.MagnetCard.GetGuestIdsByNumber(session, cardNumber);
			if (guestIdWithCard != null)
			{
				throw new BusinessProcessException("Card with track " + cardNumber + " already exists.", string.Format(Resources.BindCardToPhoneFailedCardTrackExists, cardNumber));
			}
			if (guestIdsByNumber.Count > 0)
			{
				throw new BusinessProcessException("Card with number " + cardNumber + " already exists.", string.Format(Resources.BindCardToPhoneFailedCardNumberExists, cardNumber));
			}
			// A guest missing for this phone is created on the spot. An existing guest flagged as
			// deleted stops the bind instead of getting a card.
			Quarimex.Pos.Domain.BO.Guest guest = Quarimex.Pos.Domain.Repositories.Guest.TryGetByPhone(session, request.PhoneNumber, true);
			if (guest == null)
			{
				// The normalized phone is passed as both of the first two arguments.
				guest = GuestSaveManager.CreateGuestWithRegistration(session, request.PhoneNumber, request.PhoneNumber, null);
			}
			else if (guest.IsDeleted)
			{
				throw new BusinessProcessException("Guest with phone '" + request.PhoneNumber + "' is deleted)", string.Format(Resources.GuestIsDeleted, request.PhoneNumber));
			}
			MagnetCard entity = new MagnetCard(cardNumber, cardNumber, guest);
			Quarimex.Pos.Domain.Repositories.MagnetCard.Add(session, entity);
		}

		/// <summary>
		/// Authorizes the guest, loads that guest's wallets through the wallet operator, and
		/// resolves the referrer only when ReferrerId has a value, so UserDataConverter receives
		/// null otherwise.
		/// </summary>
		private UserWalletsResult GetUserWalletsInternal(ISession session, UserWalletsRequest request)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			QuarimexPosWalletOperator quarimexPosWalletOperator = new QuarimexPosWalletOperator(session);
			OrganizationSettings settings = OrganizationSettingsManager.GetSettings(session);
			// True when the OnlyMainServer bit is set in GuestsCheckinMode, even if other bits are
			// set alongside it.
			bool ignoreScopeForAuth = settings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.OnlyMainServer);
			Log.DebugFormat("GetUserWallets, {0} ({1}, ignoreScope: {3}){2}", request.AuthData.Credential, request.AuthData.SearchScope, TerminalIdForLog, ignoreScopeForAuth);
			// Searching on the main server is enabled whenever PosSyncMode is not Disabled, and
			// syncService is handed over for that path.
			Quarimex.Pos.Domain.BO.Guest guest = GuestsHelper.AuthorizeGuest(session, request.AuthData, ignoreScopeForAuth, settings.PosSyncMode != PosSyncMode.Disabled, syncService).Guest;
			IList<IPaymentBalanceInfo> userWallets = quarimexPosWalletOperator.GetUserWallets(guest.Id);
			Quarimex.Pos.Domain.BO.Guest referrer = (guest.ReferrerId.HasValue ? Quarimex.Pos.Domain.Repositories.Guest.GetById(session, guest.ReferrerId.Value) : null);
			UserWalletsResult userWalletsResult = new UserWalletsResult(UserDataConverter.ToDto(guest, referrer), from uw in userWallets
				select UserWalletConverter.ToDto(uw));
			Log.InfoFormat("GetUserWallets, {0} ({1}): {2}", request.AuthData.Credential, request.AuthData.SearchScope, userWalletsResult);
			return userWalletsResult;
		}

		/// <summary>
		/// Returns null when no certificate has the number. A failed guest lookup is not an error:
		/// the result then simply carries no user data.
		/// </summary>
		private static CertificateInfoResult GetCertificateInfoInternal(ISession session, CertificateInfoRequest request)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			Log.Debug("GetCertificateInfoInternal, " + request.Number + TerminalIdForLog);
			// The certificate number itself is used as the credential, with the Certificate search
			// scope.
			AuthData authData = new AuthData(request.Number, UserSearchScope.Certificate);
			AuthGuestResult authGuestResult = GuestsHelper.TryAuthorizeGuest(session, authData);
			Quarimex.Pos.Domain.BO.Guest guest = null;
			if (authGuestResult.Success)
			{
				guest = authGuestResult.Guest;
			}
			Quarimex.Pos.Domain.BO.Certificate.Certificate certificate = Quarimex.Pos.Domain.Repositories.Certificate.TryGetByNumber(session, request.Number);
			if (certificate == null)
			{
				Log.Info("GetCertificateInfoInternal, " + request.Number + ": certificate not found");
				return null;
			}
			// Builds the holder name as "LastName Name" and trims it. With LastName "Smith" and
			// Name "Ann" this gives "Smith Ann". With no guest, the concatenation yields " ",
			// which trims to "".
			CardDataExternal certificateExternal = CardDataExternalConverter.ToCardDataExternalDto(certificate, ((guest?.LastName + " " + guest?.Name) ?? "").Trim());
			CertificateInfoResult certificateInfoResult = new CertificateInfoResult((guest != null) ? UserDataConverter.ToDto(guest) : null, certificate.Balance, certificateExternal);
			Log.Info($"GetCertificateInfoInternal, {request.Number}: {certificateInfoResult}");
			return certificateInfoResult;
		}

		/// <summary>
		/// Needs at least a phone or a card number. Resolves an existing guest by card first and by
		/// phone second, creates a new guest only when neither matches, and otherwise only
		/// refreshes the name of the guest found.
		/// </summary>
		private static void RegisterGuestInternal(ISession session, RegisterGuestRequest request, UniformSynchronizeService syncService, PosSyncMode posSyncMode)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			if (request.PhoneNumber.IsNullOrWhiteSpace() && request.CardNumber.IsNullOrWhiteSpace())
			{
				throw new InvalidOperationException("Can not register guest without PhoneNumber and CardNumber");
			}
			// The phone is checked and normalized only when present, since card-only registration
			// is allowed.
			if (!request.PhoneNumber.IsNullOrWhiteSpace())
			{
				if (!PhoneUtils.IsMatch(request.PhoneNumber))
				{
					throw new InvalidOperationException("Customer phone number is invalid");
				}
				request.PhoneNumber = PhoneUtils.Normalize(request.PhoneNumber);
			}
			// The email is replaced by whatever ValidateAndGetEmailOrNull returns before it is
			// logged or stored.
			request.Email = EmailHelper.ValidateAndGetEmailOrNull(request.Email);
			Log.DebugFormat("RegisterGuest, {0}, Phone={1}, CardNumber={2}, Email={3}, Comment={4}, Birthday={5}, Sex={6}{7}", (request.Name + " " + request.Surname).Trim(), request.PhoneNumber, request.CardNumber, request.Email, request.Comment, request.Birthday?.ToString(), request.Sex, TerminalIdForLog);
			Quarimex.Pos.Domain.BO.Guest guest = null;
			Guid? guestId = null;
			if (!request.CardNumber.IsNullOrWhiteSpace())
			{
				GuestIdWithCard guestIdWithCard = Quarimex.Pos.Domain.Repositories.MagnetCard.TryGetGuestIdByTrack(session, request.CardNumber);
				// Track lookup wins. Only when it finds nothing is the first guest matched by card
				// number used. For example, no track match plus two guests with that number picks
				// the first one returned.
				guestId = guestIdWithCard?.GuestId ?? Quarimex.Pos.Domain.Repositories.MagnetCard.GetGuestIdsByNumber(session, request.CardNumber).FirstOrDefault()?.GuestId;
			}
			// Phone lookup is skipped once the card already resolved a guest, so a card match
			// takes priority over a phone match.
			if (!request.PhoneNumber.IsNullOrWhiteSpace() && !guestId.HasValue)
			{
				guest = Quarimex.Pos.Domain.Repositories.Guest.TryGetByPhone(session, request.PhoneNumber);
			}
			if (guest == null && !guestId.HasValue)
			{
				// The new guest gets a card only when a card number was supplied. In Synchronized
				// mode it is also linked to the POS and queued for sync.
				Quarimex.Pos.Domain.BO.Guest newGuest = GuestSaveManager.CreateGuestWithRegistration(session, request.PhoneNumber, request.Name, request.Surname, request.Email, request.Comment, request.Birthday, request.Sex.ConvertSex(), request.ReferrerId);
				MagnetCard magnetCard = null;
				if (!request.CardNumber.IsNullOrWhiteSpace())
				{
					magnetCard = new MagnetCard(request.CardNumber, request.CardNumber, newGuest);
					Quarimex.Pos.Domain.Repositories.MagnetCard.Add(session, magnetCard);
				}
				if (posSyncMode == PosSyncMode.Synchronized)
				{
					Quarimex.Pos.Domain.Repositories.GuestToPosLink.AddLink(session, newGuest);
					// The card is passed so card-only guests, who have no phone, can still be
					// queued by card number.
					AuthData authData = TryCreateAuthData(newGuest, magnetCard);
					if (authData != null)
					{
						syncService.AddGuestToSyncQueue(authData);
					}
					else
					{
						Log.Debug($"Failed to create auth data for single guest sync. Guest: {newGuest}");
					}
				}
				// Returning here keeps the existing-guest branch below from running for a
				// just-created guest.
				return;
			}
			// When the card gave an id, the guest is loaded by it. Otherwise the phone lookup
			// result is used, which is non-null on this path.
			Quarimex.Pos.Domain.BO.Guest existingGuest = (guestId.HasValue ? Quarimex.Pos.Domain.Repositories.Guest.GetById(session, guestId.Value) : guest);
			if (existingGuest.IsDeleted)
			{
				throw new JalneLioException("Guest with phone '" + existingGuest.Phone + "' is deleted)", string.Format(Resources.GuestIsDeleted, existingGuest.Phone), JalneLioFaultReason.GuestIsDeleted);
			}
			// Strings are compared directly, so a null request name against a stored name also
			// triggers an update. A card is never added to an existing guest.
			if (request.Name != existingGuest.Name || request.Surname != existingGuest.LastName)
			{
				Quarimex.Pos.Domain.Repositories.Guest.UpdateGuestName(session, existingGuest, request.Name, request.Surname);
			}
			Log.DebugFormat("Guest {0} already exists with id {1} (MainServerId {2}).", request.PhoneNumber, existingGuest.Id, existingGuest.MainServerId);
		}

		/// <summary>
		/// Picks one credential in priority order: phone, then card number, then email. Returns
		/// null when the guest has none of them, and the caller then only logs.
		/// </summary>
		private static AuthData TryCreateAuthData(Quarimex.Pos.Domain.BO.Guest newGuest, MagnetCard magnetCard)
		{
			AuthData result = null;
			if (newGuest.Phone != null)
			{
				result = new AuthData(newGuest.Phone, UserSearchScope.Phone);
			}
			else if (magnetCard != null)
			{
				result = new AuthData(magnetCard.Number, UserSearchScope.Number);
			}
			else if (newGuest.Email != null)
			{
				result = new AuthData(newGuest.Email, UserSearchScope.Email);
			}
			return result;
		}

		/// <summary>
		/// Uses TryGetSettings and falls back to Disabled when settings are missing, unlike the
		/// other methods, which call GetSettings.
		/// </summary>
		private PosSyncMode GetPosSyncMode(ISession session)
		{
			OrganizationSettings settings = OrganizationSettingsManager.TryGetSettings(session);
			return settings?.PosSyncMode ?? PosSyncMode.Disabled;
		}

		/// <summary>
		/// Maps the lookup result for callers: user data is null when no guest was found, while
		/// card track and number pass through unchanged.
		/// </summary>
		private AuthorizeResult TryFindGuestInternal(ISession session, AuthData authData)
		{
			AuthGuestResult authGuestResult = TryFindGuestInternalAndReturnAuthGuestResult(session, authData);
			return new AuthorizeResult((authGuestResult.Guest != null) ? UserDataConverter.ToDto(authGuestResult.Guest) : null, authGuestResult.CardTrack, authGuestResult.CardNumber);
		}

		/// <summary>
		/// Shared by TryFindGuestInternal and ActivateCertificateInternal, so both apply the same
		/// settings-driven lookup. The caller inspects Success and no exception is raised for a
		/// miss.
		/// </summary>
		private AuthGuestResult TryFindGuestInternalAndReturnAuthGuestResult(ISession session, AuthData authData)
		{
			if (authData == null)
			{
				throw new ArgumentNullException("authData");
			}
			OrganizationSettings settings = OrganizationSettingsManager.GetSettings(session);
			bool ignoreScopeForAuth = settings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.OnlyMainServer);
			bool searchOnMain = settings.PosSyncMode != PosSyncMode.Disabled;
			Log.Debug($"Try find guest, authData {authData.Credential} (searchScope {authData.SearchScope}, ignoreScope: {ignoreScopeForAuth}, searchOnMain: {searchOnMain}) {TerminalIdForLog}");
			AuthGuestResult authGuestResult = GuestsHelper.AuthorizeGuest(session, authData, ignoreScopeForAuth, searchOnMain, syncService);
			if (authGuestResult.Success)
			{
				Log.Debug($"Guest {authData.Credential} was found by {authGuestResult.AuthType}.");
			}
			return authGuestResult;
		}

		/// <summary>
		/// Has three outcomes. With neither ReferrerId nor ReferrerAuthData, the referrer is
		/// cleared and null returned. With ReferrerId, the referrer is matched by main server id.
		/// Otherwise the first credential that authorizes becomes the referrer.
		/// </summary>
		private ReferrerInfo SetReferrerInternal(CallContext context, SetReferrerRequest request)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			Log.DebugFormat("{0}, {1}, {2}{3}", "SetReferrerInternal", request.GuestAuthData, (request.ReferrerAuthData != null) ? string.Join(",", request.ReferrerAuthData) : string.Empty, TerminalIdForLog);
			// Caches are reset before the lookup, so the authorization below reads fresh data.
			cacheProvider.ResetCaches();
			AuthGuestResult authGuestResult = GuestsHelper.TryAuthorizeGuest(context.Session, request.GuestAuthData, context.OrganizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.OnlyMainServer));
			if (!authGuestResult.Success)
			{
				throw new BusinessProcessException($"Guest was not found by '{request.GuestAuthData}'", authGuestResult.ErrorMessage);
			}
			if (!request.ReferrerId.HasValue && request.ReferrerAuthData == null)
			{
				authGuestResult.Guest.ReferrerId = null;
				Quarimex.Pos.Domain.Repositories.Guest.Update(context.Session, authGuestResult.Guest);
				return null;
			}
			if (request.ReferrerId.HasValue)
			{
				// ReferrerId holds a main server id, not a local id. When no local guest matches
				// it, null is returned without an error.
				Quarimex.Pos.Domain.BO.Guest referrer = Quarimex.Pos.Domain.Repositories.Guest.TryGetByMainServerId(context.Session, request.ReferrerId.Value);
				if (referrer != null)
				{
					authGuestResult.Guest.ReferrerId = referrer.Id;
					return new ReferrerInfo(referrer.Name + " " + referrer.LastName, referrer.Phone, referrer.Email);
				}
				return null;
			}
			AuthGuestResult referrerAuthResult = null;
			// Credentials are tried in list order and the first success stops the loop. An empty
			// list leaves referrerAuthResult null, which leads to the exception below.
			foreach (AuthData referrerAuthData in request.ReferrerAuthData)
			{
				referrerAuthResult = GuestsHelper.TryAuthorizeGuest(context.Session, referrerAuthData, ignoreScope: false);
				if (referrerAuthResult.Success)
				{
					break;
				}
			}
			if (referrerAuthResult == null || !referrerAuthResult.Success)
			{
				throw new BusinessProcessException("Referrer was not found by '" + request.ReferrerAuthData.AsString() + "'", authGuestResult.ErrorMessage);
			}
			Quarimex.Pos.Domain.BO.Guest guest = authGuestResult.Guest;
			// The update and the self-referral check run only when the referrer changes, so
			// setting the same referrer again only logs.
			if (guest.ReferrerId != referrerAuthResult.Guest.Id)
			{
				if (guest.Id == referrerAuthResult.Guest.Id)
				{
					throw new BusinessProcessException("Guest can't be own referrer", Resources.GuestCannotBeOwnReferrer);
				}
				guest.ReferrerId = referrerAuthResult.Guest.Id;
				Quarimex.Pos.Domain.Repositories.Guest.Update(context.Session, guest);
			}
			else
			{
				Log.Info("Referrer id is already set to the same value.");
			}
			return new ReferrerInfo(referrerAuthResult.Guest.Name + " " + referrerAuthResult.Guest.LastName, referrerAuthResult.Guest.Phone, referrerAuthResult.Guest.Email);
		}

		/// <summary>
		/// Returns null when the guest has no referrer. The phone in the result is blanked when it
		/// is null or does not pass PhoneUtils.IsMatch.
		/// </summary>
		private static ReferrerInfo GetReferrerInfoInternal(CallContext context, AuthData authData)
		{
			Log.Debug("GetReferrerInfo requested" + TerminalIdForLog + ".");
			// Guest lookup uses the scope flag from the context's settings, as SetReferrerInternal
			// does.
			AuthGuestResult authGuestResult = GuestsHelper.TryAuthorizeGuest(context.Session, authData, context.OrganizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.OnlyMainServer));
			if (!authGuestResult.Success)
			{
				throw new BusinessProcessException($"Guest was not found by '{authData}'", authGuestResult.ErrorMessage);
			}
			if (!authGuestResult.Guest.ReferrerId.HasValue)
			{
				return null;
			}
			Quarimex.Pos.Domain.BO.Guest referrer = Quarimex.Pos.Domain.Repositories.Guest.GetById(context.Session, authGuestResult.Guest.ReferrerId.Value);
			return new ReferrerInfo(referrer.Name + " " + referrer.LastName, (referrer.Phone != null && PhoneUtils.IsMatch(referrer.Phone)) ? referrer.Phone : string.Empty, referrer.Email);
		}

		/// <summary>
		/// Steps run in order: resolve the optional guest, validate the certificate, set its
		/// activation fields, optionally validate and link the order, then save the certificate and
		/// record an activation transaction. Any failing check throws before the repository
		/// updates.
		/// </summary>
		private void ActivateCertificateInternal(ISession session, ActivateCertificateRequest request)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			// An empty string is rejected as well as null.
			if (string.IsNullOrEmpty(request.CertificateNumber))
			{
				throw new ArgumentNullException("CertificateNumber");
			}
			Quarimex.Pos.Domain.BO.Guest guest = null;
			// Without AuthData the certificate is activated with no guest, so GuestId and
			// MainServerGuestId become null.
			if (request.AuthData != null)
			{
				AuthGuestResult authGuestResult = TryFindGuestInternalAndReturnAuthGuestResult(session, request.AuthData);
				if (!authGuestResult.Success)
				{
					throw new BusinessProcessException("Card with credentials " + request.AuthData.Credential + " not found.", Resources.GuestNotFound);
				}
				guest = authGuestResult.Guest;
			}
			Log.Debug($"Activate certificate {request.CertificateNumber} and bind to guest '{guest}' in order '{request.OrderId}'{TerminalIdForLog}.");
			Quarimex.Pos.Domain.BO.Certificate.Certificate certificate = GetAndValidateCertificateForActivation(session, request.CertificateNumber);
			certificate.ActivationDate = SystemTime.NowOffset;
			certificate.Status = CertificateStatus.Activated;
			certificate.GuestId = guest?.Id;
			certificate.MainServerGuestId = guest?.MainServerId;
			PosOrder posOrder = null;
			if (request.OrderId.HasValue)
			{
				// The order must exist and be free or already linked to this certificate. The
				// series check then needs the order's items.
				posOrder = GetAndValidateOrderForCeritificateActivation(request.OrderId.Value, certificate);
				ValidateCertificateSeriesForActivation(session, certificate, posOrder);
				posOrder.CertificateId = certificate.Id;
				Quarimex.Pos.Domain.Repositories.Order.Update(posOrder);
			}
			Quarimex.Pos.Domain.Repositories.Certificate.Update(session, certificate);
			// The transaction gets the order id only when an order was linked, and it takes its
			// timestamp from DateTime.Now.
			Quarimex.Pos.Domain.Repositories.Transaction.Add(session, new CertificateActivationTransaction(certificate, posOrder?.Id, guest, DateTime.Now));
		}

		/// <summary>
		/// Checks are applied in order (missing, deleted, blocked, already activated), and the
		/// first one that fails throws.
		/// </summary>
		private static Quarimex.Pos.Domain.BO.Certificate.Certificate GetAndValidateCertificateForActivation(ISession session, string certificateNumber)
		{
			Quarimex.Pos.Domain.BO.Certificate.Certificate certificate = Quarimex.Pos.Domain.Repositories.Certificate.TryGetByNumber(session, certificateNumber);
			if (certificate == null)
			{
				throw new BusinessProcessException("Certificate " + certificateNumber + " not found.", string.Format(Resources.CertificateWithNumberNotFound, certificateNumber));
			}
			if (certificate.IsDeleted)
			{
				throw new BusinessProcessException("Certificate " + certificateNumber + " is deleted.", Resources.CertificateIsDeleted);
			}
			if (certificate.IsBlocked)
			{
				throw new BusinessProcessException($"Certificate {certificate} was blocked on {certificate.BlockDate} with reason {certificate.BlockReason}.", string.Format(Resources.CertificateIsBlockedWithReason, certificate.Number, certificate.BlockDate, certificate.BlockReason));
			}
			if (certificate.IsActivated)
			{
				throw new BusinessProcessException($"Certificate {certificate} is already activated.", string.Format(Resources.CertificateIsAlreadyActivated, certificate.Number));
			}
			return certificate;
		}

		/// <summary>
		/// The order is looked up without the session argument. Relinking an order already tied to
		/// this same certificate is allowed, so repeating an activation request for that pair does
		/// not fail on this check.
		/// </summary>
		private static PosOrder GetAndValidateOrderForCeritificateActivation(Guid orderId, Quarimex.Pos.Domain.BO.Certificate.Certificate certificate)
		{
			PosOrder posOrder = Quarimex.Pos.Domain.Repositories.Order.TryGetById(orderId);
			if (posOrder == null)
			{
				throw new BusinessProcessException($"Order {orderId} not found.", Resources.OrderNotFound);
			}
			if (posOrder.CertificateId.HasValue && posOrder.CertificateId != certificate.Id)
			{
				throw new BusinessProcessException($"Certificate {certificate} can't be binded to order {posOrder.Id}, because order is binded to another certificate {posOrder.CertificateId}", Resources.CertificateBelongsToGuestDiffferentFromOrder);
			}
			return posOrder;
		}

		/// <summary>
		/// Applies only when the certificate has a series and that series has a product code. For
		/// code "X", items with codes "A" and "X" pass. Items with only "A" fail, and so does an
		/// order with no items, because All over an empty list is true.
		/// </summary>
		private static void ValidateCertificateSeriesForActivation(ISession session, Quarimex.Pos.Domain.BO.Certificate.Certificate certificate, PosOrder order)
		{
			if (certificate.Series == null)
			{
				return;
			}
			CertificateSeries series = Quarimex.Pos.Domain.Repositories.CertificateSeries.GetById(session, certificate.Series.Id);
			if (series.ProductCode == null)
			{
				return;
			}
			if (order.Items.All(x => x.ProductCode != series.ProductCode))
			{
				throw new BusinessProcessException($"Order doesn't contain products with code {series.ProductCode} required to activate certificate {certificate}.", Resources.OrderDoesntContainProductsRequiredToActivateCertificate);
			}
		}
	}
}
