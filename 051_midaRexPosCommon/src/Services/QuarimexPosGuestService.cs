/*
 * Exposes guest operations for the point of sale as handler objects. These cover registering a
 * guest, binding a card to a phone, reading wallets and certificate info, finding a guest, setting
 * or reading a referrer, and activating a certificate. The constructor builds each handler around
 * a private method that receives a session or call context, and every one of those methods starts
 * with AssertIfStandaloneMode. Guests are resolved through GuestsHelper and the Repositories, and
 * changes are written back through the same session. The organization's PosSyncMode decides
 * whether lookups may search on the main server and whether a newly registered guest is linked to
 * it and synchronized through the shared UniformSynchronizeService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Guests;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using midaRex.Pos.Common.LoyaltyOperators;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.GuestSave;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using LoyaltyProgramEngine.Context;
using NHibernate;
using Brarovo.Framework.Common;
using PosSyncMode = Quarimex.Pos.Domain.BO.PosSyncMode;
using Guest = Quarimex.Pos.Domain.BO.Guest;
using MagnetCard = Quarimex.Pos.Domain.BO.MagnetCard;
using Certificate = Quarimex.Pos.Domain.BO.Certificate.Certificate;
using Sex = jalneLio.Common.Enums.Sex;
using PersonalDataConsentStatus = jalneLio.Common.Enums.PersonalDataConsentStatus;
using BusinessProcessException = jalneLio.Service.Contracts.Front.Exceptions.BusinessProcessException;

namespace midaRex.Pos.Common.Services
{
	public class QuarimexPosGuestService : BaseQuarimexPosService
	{
		public readonly IPosApiHandler<Tuple<CallContext, ActivateCertificateRequest>, bool> ActivateCertificateHandler;

		public readonly IPosApiHandler<Tuple<CallContext, BindCardToPhoneRequest>, bool> BindCardToPhoneHandler;

		/// <summary>
		/// Used only by SetReferrerInternal, which resets the shared caches before it reads or
		/// changes any guest's referrer.
		/// </summary>
		private readonly ISharedCacheProvider cacheProvider;

		/// <summary>
		/// The same instance is also handed to the base class. It is kept here to check whether a
		/// guest was synchronized recently, to start single-guest syncs and to pass to
		/// GuestsHelper.AuthorizeGuest.
		/// </summary>
		private readonly UniformSynchronizeService uniformSynchronizeService;

		public readonly IPosApiHandler<Tuple<CallContext, CertificateInfoRequest>, CertificateInfoResult> GetCertificateInfoHandler;

		public readonly IPosApiHandler<Tuple<CallContext, AuthData>, ReferrerInfo> GetReferrerInfoHandler;

		public readonly IPosApiHandler<Tuple<CallContext, UserWalletsRequest>, UserWalletsResult> GetUserWalletsHandler;

		public readonly IPosApiHandler<Tuple<CallContext, RegisterGuestRequest>, bool> RegisterGuestHandler;

		public readonly IPosApiHandler<Tuple<CallContext, SetReferrerRequest>, ReferrerInfo> SetReferrerHandler;

		public readonly IPosApiHandler<Tuple<CallContext, AuthData>, AuthorizeResult> TryFindGuestHandler;

		public QuarimexPosGuestService(
			ISessionManager sessionManager,
			UniformSynchronizeService syncService,
			ISharedCacheProvider cacheProvider,
			PosServerState posServerState)
			: base(sessionManager, syncService, posServerState)
		{
			this.cacheProvider = cacheProvider;
			uniformSynchronizeService = syncService;
			// The methods with no result (bind card, register guest, activate certificate) are
			// wrapped with WrapAction to fit the bool-returning handler type. Methods that return
			// a value are passed straight to the FuncContextHandler constructor.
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
		/// Runs in three steps: an optional sync before registering, the local create-or-update in
		/// RegisterGuestInternal, then an optional second sync for a newly created guest.
		/// </summary>
		private void RegisterGuest(ISession session, RegisterGuestRequest request)
		{
			AssertIfStandaloneMode();
			// Falls back to ClientOnly when the organization has no settings.
			var posSyncMode = GetPosSyncMode(session);
			// Built from the request as it arrives, before RegisterGuestInternal validates or
			// normalizes the phone. It is null only when phone, card and email are all null.
			var authData = TryCreateAuthData(request);
			// For example, ClientOnly with NeedRequestNewGuestsDataFromMain returning false gives
			// false and skips the first sync, while FullSync with a phone in the request gives
			// true.
			var needExtendedGuestRequestSync =
				authData != null
					&& (posSyncMode == PosSyncMode.FullSync
						|| (posSyncMode == PosSyncMode.ClientOnly && OrganizationSettingsManager.NeedRequestNewGuestsDataFromMain(session)));

			if (authData != null && needExtendedGuestRequestSync)
			{
				//previously processed extended sync requests for same guest data is freezed (e.g braratroFront called checkin before register-guest),
				//to not overload main server (full or extended requests),
				//to ensure data appears after batch sync,
				//to request latest data in nearest batch sync.
				if (!uniformSynchronizeService.IsSingleGuestSynchronizedRecently(authData, UniformSynchronizeService.LastSingleGuestRequestExtendedExpirationTime))
				{
					uniformSynchronizeService.SyncSingleGuest(session, authData);
				}
			}

			// Non-null only when a new guest was created in FullSync mode; an existing guest or
			// any other mode gives null, which skips the second sync below.
			authData = RegisterGuestInternal(session, request, posSyncMode);

			var useWaitingSync = posSyncMode == PosSyncMode.FullSync;

			if (useWaitingSync && authData != null)
			{
				//In case batch sync freezed new authData already (for previous sync request).
				//Blocking sync for extended data
				//will be initiated as far as it's possibility of guest to sync with main server was registered.
				if (!uniformSynchronizeService.IsSingleGuestSynchronizedRecently(authData))
				{
					uniformSynchronizeService.SyncSingleGuest(session, authData);
				}
			}
		}

		/// <summary>
		/// Attaches a new card, whose number also serves as its track, to the guest with the given
		/// phone, creating that guest when none exists.
		/// </summary>
		private void BindCardToPhoneInternal(ISession session, BindCardToPhoneRequest request)
		{
			AssertIfStandaloneMode();

			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// Checked before normalization, so the raw request value is what is validated.
			if (request.PhoneNumber.IsNullOrWhiteSpace())
				throw new InvalidOperationException("Phone number must be set");

			if (!PhoneUtils.IsMatch(request.PhoneNumber))
				throw new InvalidOperationException("Customer phone number is invalid");

			// The cleaned value is used for every check below and becomes both the number and the
			// track of the new card.
			var cardNumber = request.CardNumber.TrimGarbage();

			// A card is rejected only when its number is disallowed and it is also not allowed as
			// a track; passing either test lets it through.
			if (GuestsHelper.IsCardNumberDisallowed(session, cardNumber) && !GuestsHelper.IsCardTrackAllowed(session, cardNumber))
				throw new JalneLioException(
					"Can not bind guest to invalid CardNumber",
					string.Format(Resources.CanNotBindCardInvalidCardNumber, cardNumber),
					JalneLioFaultReason.CantRegisterGuest);

			// Normalized after validation so the phone lookup and any new guest use the same
			// normalized form.
			request.PhoneNumber = PhoneUtils.Normalize(request.PhoneNumber);
			Log.DebugFormat("BindCardToPhone, {0}, {1}{2}", cardNumber, request.PhoneNumber, TerminalIdForLog);
			var guestIdWithCardByTrack = Repositories.MagnetCard.TryGetGuestIdByTrack(session, cardNumber, false);
			var guestIdWithCardByNumber = Repositories.MagnetCard.GetGuestIdsByNumber(session, cardNumber);
			// Both ownership checks run before any guest is created, so a duplicate card never
			// leaves a freshly registered guest behind.
			if (guestIdWithCardByTrack != null)
			{
				throw new BusinessProcessException("Card with track " + cardNumber + " already exists.",
						string.Format(Resources.BindCardToPhoneFailedCardTrackExists, cardNumber));
			}

			if (guestIdWithCardByNumber.Count > 0)
			{
				throw new BusinessProcessException("Card with number " + cardNumber + " already exists.",
						string.Format(Resources.BindCardToPhoneFailedCardNumberExists, cardNumber));
			}

			var guestWithPhone = Repositories.Guest.TryGetByPhone(session, request.PhoneNumber, true);

			if (guestWithPhone == null)
			{
				// Создаем гостя с регистрацией
				var terminalGroupId = PosAmbientContext.GetValueOrDefault(PosAmbientContext.TerminalGroupIdPropertyName, null);
				// The phone number doubles as the guest's name; the other personal fields are left
				// empty, sex is Unknown and consent is NotSet.
				guestWithPhone = GuestSaveManager.CreateGuestWithRegistration(
					session,
					request.PhoneNumber,
					request.PhoneNumber, //name
					null,
					null,
					null,
					null,
					Sex.Unknown,
					null,
					terminalGroupId.TryParseGuid(),
					PersonalDataConsentStatus.NotSet);
			}
			else if (guestWithPhone.IsDeleted)
			{
				// A deleted guest is rejected rather than given a new card.
				var shortMessage = string.Format(Resources.GuestIsDeleted, request.PhoneNumber);
				throw new BusinessProcessException("Guest with phone '" + 
					request.PhoneNumber + "' is deleted)", shortMessage);
			}

			var newMagnetCard = new MagnetCard(cardNumber, cardNumber, guestWithPhone);

			Repositories.MagnetCard.Add(session, newMagnetCard);
		}

		/// <summary>
		/// Returns the guest's wallets together with the guest and referrer data. The guest is
		/// found with a main-server search unless the mode is ClientOnly.
		/// </summary>
		private UserWalletsResult GetUserWalletsInternal(ISession session,
			UserWalletsRequest request)
		{
			AssertIfStandaloneMode();

			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			var walletOperator = new QuarimexPosWalletOperator(session);

			var organizationSettings = OrganizationSettingsManager.GetSettings(session);
			var ignoreScopeForAuth = 
				organizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.SingleScopeForAllEntities);
			// The arguments are ordered so that ignoreScope fills placeholder {3} and
			// TerminalIdForLog fills {2}.
			Log.DebugFormat("GetUserWallets, {0} ({1}, ignoreScope: {3}){2}", 
				request.AuthData.Credential, 
				request.AuthData.SearchScope, 
				TerminalIdForLog,
				ignoreScopeForAuth);
			
			var posSyncMode = organizationSettings.PosSyncMode;

			var guest = GuestsHelper.AuthorizeGuest(session, request.AuthData, ignoreScopeForAuth, posSyncMode != PosSyncMode.ClientOnly, uniformSynchronizeService).Guest;
			var userWallets = walletOperator.GetUserWallets(guest.Id, false);
			// The referrer is loaded only when the guest has a ReferrerId; otherwise null goes to
			// the converter.
			var referrer = guest.ReferrerId.HasValue
														? Repositories.Guest.GetById(session, guest.ReferrerId.Value)
														: null;
			var result =
				new UserWalletsResult(UserDataConverter.ToDto(guest, referrer),
									  userWallets.Select(uw => UserWalletConverter.ToDto(uw)));
			Log.InfoFormat("GetUserWallets, {0} ({1}): {2}", request.AuthData.Credential, request.AuthData.SearchScope, result);
			return result;
		}

		/// <summary>
		/// The guest is optional here: a failed lookup by certificate number is not an error and
		/// leaves the user part of the result null.
		/// </summary>
		private CertificateInfoResult GetCertificateInfoInternal(
			ISession session,
			CertificateInfoRequest request)
		{
			AssertIfStandaloneMode();

			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			Log.DebugFormat("GetCertificateInfoInternal, {0}{1}",
				request.Number,
				TerminalIdForLog);

			var authData = new AuthData(request.Number, UserSearchScope.CertificateNumber);
			var authResult= GuestsHelper.TryAuthorizeGuest(session, authData, false, false);
			Guest guest = null;
			if (authResult.Success)
			{
				guest = authResult.Guest;
			}
			
			var certificate = Repositories.Certificate.TryGetByNumber(session, request.Number);
			// A missing certificate returns null instead of throwing, even after a guest was
			// found.
			if (certificate == null)
			{
				Log.InfoFormat("GetCertificateInfoInternal, {0}: certificate not found", request.Number);
				return null;
			}

			// The holder name is "LastName Name" trimmed; with no guest, null + " " + null trims
			// to an empty string.
			var cardDataExternal = CardDataExternalConverter.ToCardDataExternalDto(certificate,
				((guest?.LastName + " " + guest?.Name)).Trim());
			
			var result = new CertificateInfoResult((guest == null ? null : UserDataConverter.ToDto(guest, null)), certificate.Balance, cardDataExternal);
			Log.Info($"{nameof(GetCertificateInfoInternal)}, {request.Number}: {result}");
			return result;
		}

		/// <summary>
		/// Either creates a new guest or updates an existing one. It returns auth data for a later
		/// sync only when a guest was created in FullSync mode.
		/// </summary>
		private static AuthData RegisterGuestInternal(
			ISession session,
			RegisterGuestRequest request,
			PosSyncMode posSyncMode)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// At least one of phone or card must be present; email alone is not enough.
			if (request.PhoneNumber.IsNullOrWhiteSpace()
			    && request.CardNumber.IsNullOrWhiteSpace())
			{
				throw new InvalidOperationException("Can not register guest without PhoneNumber and CardNumber");
			}

			if (!request.PhoneNumber.IsNullOrWhiteSpace())
			{
				if (!PhoneUtils.IsMatch(request.PhoneNumber))
					throw new InvalidOperationException("Customer phone number is invalid");

				// Normalized in place on the request, so the phone lookup and RegisterNewGuest see
				// the normalized value.
				request.PhoneNumber = PhoneUtils.Normalize(request.PhoneNumber);
			}
			// The email is replaced with its validated form or null.
			request.Email = EmailHelper.ValidateAndGetEmailOrNull(request.Email);

			Log.DebugFormat("RegisterGuest, {0}, Phone={1}, CardNumber={2}, Email={3}, Comment={4}, Birthday={5}, Sex={6}{7}",
				(request.Name + " " + request.Surname).Trim(),
				request.PhoneNumber,
				request.CardNumber,
				request.Email,
				request.Comment,
				request.Birthday?.ToString(),
				request.Sex.ToString(),
				TerminalIdForLog);

			Guest existingGuestWithPhone = null;
			Guid? existingGuestIdWithCard = null;

			// The card owner is looked up by track first, then by number; when several guests
			// share the number, the first one is taken.
			if (!request.CardNumber.IsNullOrWhiteSpace())
			{
				var cardNumber = request.CardNumber.TrimGarbage();
				var guestIdWithCardByTrack = Repositories.MagnetCard.TryGetGuestIdByTrack(session, cardNumber, false);
				var guestIdWithCard = guestIdWithCardByTrack
					?? Repositories.MagnetCard.GetGuestIdsByNumber(session, cardNumber).FirstOrDefault();
				existingGuestIdWithCard = guestIdWithCard?.GuestId;
			}

			// The phone lookup is skipped when a card owner was found, so a card match always
			// takes precedence over a phone match.
			if (!request.PhoneNumber.IsNullOrWhiteSpace() && !existingGuestIdWithCard.HasValue)
			{
				existingGuestWithPhone = Repositories.Guest.TryGetByPhone(session, request.PhoneNumber, true);
			}

			if (existingGuestWithPhone == null && !existingGuestIdWithCard.HasValue)
			{
				// Если гостя с таким телефоном и такой картой не существует, то создаем нового гостя
				return RegisterNewGuest(session, request, posSyncMode);
			}

			// An existing guest found by card is loaded by id, while one found by phone is already
			// loaded.
			var existingGuest = existingGuestIdWithCard.HasValue
				? Repositories.Guest.GetById(session, existingGuestIdWithCard.Value)
				: existingGuestWithPhone;

			// Если гость найден по телефону и карте, значит, гость уже существует. Обновляем данные гостя в БС.
			if (existingGuest.IsDeleted)
			{
				var shortMessage = string.Format(Resources.GuestIsDeleted, existingGuest.Phone);
				throw new JalneLioException("Guest with phone '" + 
					existingGuest.Phone + "' is deleted)", shortMessage, JalneLioFaultReason.CantRegisterGuest);
			}

			// Name and consent are each written only when they differ, so an unchanged guest
			// causes no update.
			if (request.Name != existingGuest.Name || request.Surname != existingGuest.LastName)
			{
				Repositories.Guest.UpdateGuestName(session, existingGuest, request.Name, request.Surname);
			}

			if (PersonalDataConsentStatusConverter.ToBo(request.PersonalDataConsent) != existingGuest.ConsentStatus)
			{
				existingGuest.ConsentStatus = PersonalDataConsentStatusConverter.ToBo(request.PersonalDataConsent);
				Repositories.Guest.Update(session, existingGuest);
			}

			Log.DebugFormat(
				"Guest {0} already exists with id {1} (MainServerId {2}).",
				request.PhoneNumber,
				existingGuest.Id,
				existingGuest.MainServerId);

			// Null tells RegisterGuest that no new guest was created, so no second sync is
			// started.
			return null;
		}

		private static AuthData RegisterNewGuest(
			ISession session,
			RegisterGuestRequest request,
			PosSyncMode posSyncMode)
		{
			// Creation is deferred so that a card rejected below throws before any guest has been
			// saved.
			Lazy<Guest> newGuest = new Lazy<Guest>(() =>
			{
				var terminalGroupId = PosAmbientContext.GetValueOrDefault(PosAmbientContext.TerminalGroupIdPropertyName, null);

				return GuestSaveManager.CreateGuestWithRegistration(session,
					request.PhoneNumber,
					request.Name,
					request.Surname,
					request.Email,
					request.Comment,
					request.Birthday,
					PosToEngineConverter.ConvertSex(request.Sex),
					request.ReferrerId,
					terminalGroupId.TryParseGuid(),
					PersonalDataConsentStatusConverter.ToBo(request.PersonalDataConsent));
			});

			MagnetCard magnetCard = null;
			if (!request.CardNumber.IsNullOrWhiteSpace())
			{
				var cardNumber = request.CardNumber.TrimGarbage();

				// Same card rule as in BindCardToPhoneInternal: rejected only if the number is
				// disallowed and the track is not allowed.
				if (GuestsHelper.IsCardNumberDisallowed(session, cardNumber) && !GuestsHelper.IsCardTrackAllowed(session, cardNumber))
				{
					throw new JalneLioException(
						"Can not register guest with invalid CardNumber",
						string.Format(Resources.CanNotRegisterGuestWithInvalidCardNumber, cardNumber),
						JalneLioFaultReason.CantRegisterGuest);
				}

				// This first access to newGuest.Value creates and registers the guest, then the
				// card is added with its number also used as its track.
				magnetCard = new MagnetCard(cardNumber, cardNumber, newGuest.Value);
				Repositories.MagnetCard.Add(session, magnetCard);
			}

			AuthData authData = null;
			// Only FullSync links the new guest to the main server as Unconfirmed and produces
			// auth data for the blocking sync.
			if (posSyncMode == PosSyncMode.FullSync)
			{
				//link newly created guest to server as full sync disabled in slaves
				Repositories.GuestToPosLink.AddLink(session, newGuest.Value, GuestToPosLinkStatus.Unconfirmed);

				//If answer received we could sync guest in blocking manner getting
				//new guest data from master server (e.g. guest was created from event from evreRia4) and adding automatic discounts to guest.
				authData = TryCreateAuthData(newGuest.Value, magnetCard);
				if(authData == null)
				{
					Log.Debug($"Failed to create auth data for single guest sync. Guest: {newGuest.Value}");
				}
			}

			// Forces the guest to be created when there is no card and the mode is not FullSync;
			// without it the Lazy would never run and nothing would be saved.
			var _ = newGuest.Value;

			return authData;
		}

		private static AuthData TryCreateAuthData(Guest newGuest, MagnetCard magnetCard)
		{
			return TryCreateAuthData(newGuest.Phone, magnetCard?.Number, newGuest.Email);
		}

		private static AuthData TryCreateAuthData(RegisterGuestRequest request)
		{
			return TryCreateAuthData(request.PhoneNumber, request.CardNumber, request.Email);
		}

		/// <summary>
		/// Picks the first non-null credential in the order phone, card, email. For example, phone
		/// null, card "123" and an email given produce ("123", Card); all three null produce null.
		/// </summary>
		private static AuthData TryCreateAuthData(string phone, string cardNumber, string email)
		{
			AuthData data = null;

			if (phone != null)
			{
				data = new AuthData(phone, UserSearchScope.Phone);
			}
			else if (cardNumber != null)
			{
				data = new AuthData(cardNumber, UserSearchScope.Card);
			}
			else if (email != null)
			{
				data = new AuthData(email, UserSearchScope.Email);
			}

			return data;
		}

		/// <summary>
		/// Returns the organization's PosSyncMode, or ClientOnly when no settings exist.
		/// </summary>
		private static PosSyncMode GetPosSyncMode(ISession session)
		{
			var settings = OrganizationSettingsManager.TryGetSettings(session);

			return settings?.PosSyncMode ?? PosSyncMode.ClientOnly;
		}

		/// <summary>
		/// A guest that is not found still yields a result: the user DTO is null, alongside
		/// whatever card track and number the lookup reported.
		/// </summary>
		private AuthorizeResult TryFindGuestInternal(ISession session, AuthData authData)
		{
			AssertIfStandaloneMode();

			var authResult = TryFindGuestInternalAndReturnAuthGuestResult(session, authData);

			return new AuthorizeResult(authResult.Guest == null ? null : UserDataConverter.ToDto(authResult.Guest, null), authResult.CardTrack, authResult.CardNumber);
		}

		/// <summary>
		/// Shared by TryFindGuestInternal and ActivateCertificateInternal. It searches on the main
		/// server unless the mode is ClientOnly and, when SingleScopeForAllEntities is set, ignores
		/// the requested search scope.
		/// </summary>
		private AuthGuestResult TryFindGuestInternalAndReturnAuthGuestResult(ISession session, AuthData authData)
		{
			if (authData == null)
				throw new ArgumentNullException(nameof(authData));

			var organizationSettings = OrganizationSettingsManager.GetSettings(session);
			var ignoreScopeForAuth =
				organizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.SingleScopeForAllEntities);
			var posSyncMode = organizationSettings.PosSyncMode;

			Log.Debug($"Try find guest, authData {authData.Credential} (searchScope {authData.SearchScope}, " +
				$"ignoreScope: {ignoreScopeForAuth}, searchOnMain: {posSyncMode != PosSyncMode.ClientOnly}) {TerminalIdForLog}");

			var authGuestResult = GuestsHelper.AuthorizeGuest(session, authData, ignoreScopeForAuth, posSyncMode != PosSyncMode.ClientOnly, uniformSynchronizeService);

			if (authGuestResult.Success)
			{
				Log.Debug($"Guest {authData.Credential} was found by {authGuestResult.AuthType}.");
			}

			return authGuestResult;
		}

		/// <summary>
		/// Handles three request shapes: no referrer at all clears it, a ReferrerId selects a guest
		/// by main server id, and a list of ReferrerAuthData is tried in order.
		/// </summary>
		private ReferrerInfo SetReferrerInternal(CallContext context, SetReferrerRequest request)
		{
			AssertIfStandaloneMode();

			if (context == null)
				throw new ArgumentNullException(nameof(context));
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			Log.DebugFormat($"{nameof(SetReferrerInternal)}, {request.GuestAuthData}, {(request.ReferrerAuthData != null ? string.Join<AuthData>(",", request.ReferrerAuthData) : string.Empty)}{TerminalIdForLog}");

			// Caches are reset before any lookup so that the guest and referrer are read fresh.
			cacheProvider.ResetCaches();

			var organizationSettings = context.OrganizationSettings;
			var ignoreScopeForAuth = organizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.SingleScopeForAllEntities);

			var guestInfo = GuestsHelper.TryAuthorizeGuest(context.Session, request.GuestAuthData, ignoreScopeForAuth, false);
			if (!guestInfo.Success)
			{
				throw new BusinessProcessException($"Guest was not found by '{request.GuestAuthData}'", guestInfo.ErrorMessage);
			}

			// With neither referrer field set, the guest's referrer is cleared and saved, and null
			// is returned.
			if (request.ReferrerId == null && request.ReferrerAuthData == null)
			{
				// sync referrer cleanup
				guestInfo.Guest.ReferrerId = null;
				Repositories.Guest.Update(context.Session, guestInfo.Guest);
				return null;
			}

			if (request.ReferrerId != null)
			{
				// The id is matched against MainServerId, not the local Id; an unknown id returns
				// null without an error.
				var referrer = Repositories.Guest.TryGetByMainServerId(context.Session, (Guid)request.ReferrerId);
				if (referrer == null)
					return null;

				guestInfo.Guest.ReferrerId = referrer.Id;

				return new ReferrerInfo(referrer.Name + " " + referrer.LastName, referrer.Phone, referrer.Email);
			}

			if (request.ReferrerAuthData == null)
				throw new BusinessProcessException("ReferrerAuthData is null.", guestInfo.ErrorMessage);

			AuthGuestResult referrerInfo = null;

			// Stops at the first credential that resolves to a guest; later credentials are not
			// tried.
			foreach (var referrerAuthData in request.ReferrerAuthData)
			{
				referrerInfo = GuestsHelper.TryAuthorizeGuest(context.Session, referrerAuthData, false, true);

				if (referrerInfo.Success)
				{
					break;
				}
			}

			// Also throws when the list is empty, because referrerInfo then stays null.
			if (referrerInfo?.Success != true)
				throw new BusinessProcessException($"Referrer was not found by '{request.ReferrerAuthData.AsString()}'", guestInfo.ErrorMessage);

			var guest = guestInfo.Guest;

			if (guest.ReferrerId != referrerInfo.Guest.Id)
			{
				// Self-reference is rejected only when the referrer actually changes; an unchanged
				// value is only logged.
				if (guest.Id == referrerInfo.Guest.Id)
					throw new BusinessProcessException("Guest can't be own referrer", Resources.GuestCannotBeOwnReferrer);

				guest.ReferrerId = referrerInfo.Guest.Id;
				Repositories.Guest.Update(context.Session, guest);
			}
			else
			{
				Log.Info("Referrer id is already set to the same value.");
			}

			return new ReferrerInfo(referrerInfo.Guest.Name + " " + referrerInfo.Guest.LastName, referrerInfo.Guest.Phone, referrerInfo.Guest.Email);
		}

		/// <summary>
		/// Reads the referrer of the guest resolved from the given credentials. It returns null
		/// when the guest has none and throws when the guest is not found.
		/// </summary>
		private ReferrerInfo GetReferrerInfoInternal(CallContext context, AuthData authData)
		{
			AssertIfStandaloneMode();

			Log.Debug($"GetReferrerInfo requested{TerminalIdForLog}.");

			var organizationSettings = context.OrganizationSettings;
			var ignoreScopeForAuth =
				organizationSettings.GuestsCheckinMode.HasFlag(GuestsCheckinMode.SingleScopeForAllEntities);

			var guestInfo = GuestsHelper.TryAuthorizeGuest(context.Session, authData, ignoreScopeForAuth, false);
			if (!guestInfo.Success)
			{
				throw new BusinessProcessException($"Guest was not found by '{authData}'", guestInfo.ErrorMessage);
			}

			if (guestInfo.Guest.ReferrerId == null)
				return null;

			var referrer = Repositories.Guest.GetById(context.Session, guestInfo.Guest.ReferrerId.Value);

			// The phone is replaced with an empty string when it is null or fails
			// PhoneUtils.IsMatch.
			return new ReferrerInfo(referrer.Name + " " + referrer.LastName, referrer.Phone != null && PhoneUtils.IsMatch(referrer.Phone) ? referrer.Phone : string.Empty, referrer.Email);
		}

		/// <summary>
		/// Активирует серт., привязывает его к гостю или заказу и создает транзакцию активации
		/// </summary>
		private void ActivateCertificateInternal(ISession session, ActivateCertificateRequest request)
		{
			// Each check runs before any change: guest, then certificate, then order. The order,
			// certificate and transaction are written only after all checks pass.
			AssertIfStandaloneMode();

			if (session == null)
				throw new ArgumentNullException(nameof(session));

			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// An empty certificate number is rejected with the same exception type as a null one.
			if (string.IsNullOrEmpty(request.CertificateNumber))
				throw new ArgumentNullException(nameof(request.CertificateNumber));

			Guest guest = null;

			// Binding to a guest is optional, but credentials that are supplied must resolve, or
			// activation fails.
			if (request.AuthData != null)
			{
				var authResult = TryFindGuestInternalAndReturnAuthGuestResult(session, request.AuthData);
				if (!authResult.Success)
				{
					throw new BusinessProcessException("Card with credentials " + request.AuthData.Credential + " not found.", Resources.GuestNotFound);
				}

				guest = authResult.Guest;
			}

			Log.Debug($"Activate certificate {request.CertificateNumber} and bind to guest '{guest}' in order '{request.OrderId}'{TerminalIdForLog}.");

			// Rejects missing, deleted, blocked or already activated certificates before any field
			// is set.
			var certificate = GetAndValidateCertificateForActivation(session, request.CertificateNumber);

			certificate.ActivationDate = SystemTime.NowOffset;
			certificate.Status = CertificateStatus.Active;
			// With no guest, both guest ids become null, so the certificate is activated without
			// an owner.
			certificate.GuestId = guest?.Id;
			certificate.MainServerGuestId = guest?.MainServerId;

			PosOrder order = null;
			if (request.OrderId != null)
			{
				// The order must exist, must not be bound to a different certificate, and must
				// satisfy the certificate's series rule.
				order = GetAndValidateOrderForCertificateActivation(request.OrderId.Value, certificate);
				ValidateCertificateSeriesForActivation(session, certificate, order);

				order.CertificateId = certificate.Id;
				Repositories.Order.Update(order);
			}

			Repositories.Certificate.Update(session, certificate);
			// The transaction records the order id when an order was given, or null when it was
			// not.
			Repositories.Transaction.Add(session, new CertificateActivationTransaction(certificate, order?.Id, guest, SystemTime.Now));
		}

		/// <summary>
		/// Проверяет и возвращает серт. для активации
		/// </summary>
		/// <exception cref="BusinessProcessException">Невалидный серт.</exception>
		private static Certificate GetAndValidateCertificateForActivation(ISession session, string certificateNumber)
		{
			// The checks run in a fixed order (not found, deleted, blocked, activated), so a
			// certificate that is both deleted and blocked is reported as deleted.
			var certificate = Repositories.Certificate.TryGetByNumber(session, certificateNumber);

			if (certificate == null)
			{
				throw new BusinessProcessException(
					"Certificate " + certificateNumber + " not found.",
					string.Format(Resources.CertificateWithNumberNotFound, certificateNumber));
			}

			if (certificate.IsDeleted)
			{
				throw new BusinessProcessException(
					"Certificate " + certificateNumber + " is deleted.",
					Resources.CertificateIsDeleted);
			}

			if (certificate.IsBlocked)
			{
				throw new BusinessProcessException(
					$"Certificate {certificate} was blocked on {certificate.BlockDate} with reason {certificate.BlockReason}.",
					string.Format(Resources.CertificateIsBlockedWithReason, certificate.Number, certificate.BlockDate, certificate.BlockReason));
			}

			if (certificate.IsActivated)
			{
				throw new BusinessProcessException(
					$"Certificate {certificate} is already activated.",
					string.Format(Resources.CertificateIsAlreadyActivated, certificate.Number));
			}

			return certificate;
		}

		/// <summary>
		/// Проверяет и возвращает заказ для активации серт.
		/// </summary>
		/// <exception cref="BusinessProcessException">Невалидный заказ.</exception>
		private static PosOrder GetAndValidateOrderForCertificateActivation(Guid orderId, Certificate certificate)
		{
			// Unlike the other repository calls, this lookup takes no session argument.
			var order = Repositories.Order.TryGetById(orderId);
			if (order == null)
			{
				throw new BusinessProcessException(
					$"Order {orderId} is not found.",
					Resources.OrderNotFound);
			}

			// Не можем активировать серт. для заказа, который привязан к другому серт.
			if (order.CertificateId != null && order.CertificateId != certificate.Id)
			{
				throw new BusinessProcessException(
					$"Certificate {certificate} can't be binded to order {order.Id}, because order is binded to another certificate {order.CertificateId}",
					Resources.CertificateBelongsToGuestDiffferentFromOrder);
			}

			return order;
		}

		private static void ValidateCertificateSeriesForActivation(
			ISession session,
			Certificate certificate,
			PosOrder order)
		{
			// No series, or a series without a product code, places no requirement on the order.
			if (certificate.Series == null)
				return;

			// В целях сохранения целостности бизнес-логики учтено только применение серии через продукт заказа
			var series = Repositories.CertificateSeries.GetById(session, certificate.Series.Id);

			if (series.ProductCode == null)
				return;

			// Проверяем продукты в заказе только если серт. способен быть скидкой
			if (order.Items.All(x => x.ProductCode != series.ProductCode))
			{
				throw new BusinessProcessException(
					$"Order doesn't contain products with code {series.ProductCode} required to activate certificate {certificate}.",
					Resources.OrderDoesntContainProductsRequiredToActivateCertificate);
			}
		}
	}
}
