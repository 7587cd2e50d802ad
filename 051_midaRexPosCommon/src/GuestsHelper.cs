/*
 * Finds the guest behind an entered credential by trying lookups in a fixed order: card track,
 * card number, certificate number, phone and e-mail. Each lookup is enabled by a search-scope
 * flag, and phone can also be forced on. AuthorizeGuest wraps this search: on a miss it can sync
 * the guest from main once and search again, otherwise it throws. Card masks read through the
 * session turn raw tracks into card numbers. When the organization setting restricting
 * registration to mask-matching cards is on, the same masks decide whether a track or number is
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Guests;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using NHibernate;

namespace midaRex.Pos.Common
{
    public static class GuestsHelper
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(GuestsHelper));

        /// <summary>
        /// Returns the first match found in scope order. With no match it returns a failed result
        /// whose message is either the card-number ambiguity note or a not-found text naming the
        /// scopes tried. It may rewrite authData.Credential in place.
        /// </summary>
        internal static AuthGuestResult TryAuthorizeGuest(
            ISession session,
            AuthData authData,
            bool searchByPhoneIgnoreScope,
            bool allowInvalidCardNumbers = false)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (authData == null) throw new ArgumentNullException("authData");

            // Each enabled scope that finds nothing adds its label here, and the labels are later
            // joined with '/' into the not-found message.
            List<string> notFoundMessages = new List<string>();
            StringBuilder ambiguousMessages = new StringBuilder();

            if (authData.SearchScope.HasFlag(UserSearchScope.Card))
            {
                // The credential is first read as a raw track and converted through the masks. If
                // a guest owns the resulting number, authData.Credential is replaced by it, and
                // every later scope and the result use that value.
                string cardNumber = TryGetCardNumberByMask(session, authData.Credential);

                GuestIdWithCard guestByCardId = null;
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    guestByCardId = Repositories.MagnetCard.TryGetGuestIdByTrack(session, cardNumber, false);

                    if (guestByCardId != null)
                    {
                        Log.Debug("Credential is changed from " + authData.Credential + " to " + cardNumber + ".");
                        authData.Credential = cardNumber;
                    }
                }

                // This falls back to a track lookup on the credential itself. It always runs when
                // invalid numbers are allowed, even after a masked hit, and then replaces that
                // result. Otherwise it runs only if the masked lookup failed and the track passes
                // IsCardTrackAllowed.
                if (allowInvalidCardNumbers || ((guestByCardId == null) && IsCardTrackAllowed(session, authData.Credential)))
                {
                    guestByCardId = Repositories.MagnetCard.TryGetGuestIdByTrack(session, authData.Credential, false);
                }

                if (guestByCardId != null)
                {
                    // For a track match the credential serves as both the auth value and the
                    // track, while the card number comes from the card record.
                    return new AuthGuestResult(Repositories.Guest.GetById(session, guestByCardId.GuestId), authData.Credential, AuthType.CardTrack, authData.Credential, guestByCardId.Number);
                }

                notFoundMessages.Add(Resources.ByCardTrack);
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.CardNumber))
            {
                IList<GuestIdWithCard> guestIdsByCardIds = Repositories.MagnetCard.GetGuestIdsByNumber(session, authData.Credential);

                // A number that matches existing cards is refused with an exception, not skipped,
                // only when the restricting setting marks it disallowed and it also fails as a
                // track. With the setting off this can never throw.
                if (!allowInvalidCardNumbers && (guestIdsByCardIds.Count > 0) && IsCardNumberDisallowed(session, authData.Credential) && !IsCardTrackAllowed(session, authData.Credential))
                {
                    throw new JalneLioException(
                        "Can not authorize guest with invalid CardNumber",
                        string.Format(Resources.CanNotAuthorizeGuestWithInvalidCardNumber, authData.Credential),
                        JalneLioFaultReason.ItemWasUpdatedBeforeThisTransaction);
                }

                // Exactly one card gives a result. Several cards sharing the number only record an
                // ambiguity note, and the search moves on to the next scopes.
                if (guestIdsByCardIds.Count == 1)
                {
                    GuestIdWithCard guestByCardId = guestIdsByCardIds.Single();

                    return new AuthGuestResult(Repositories.Guest.GetById(session, guestByCardId.GuestId), authData.Credential, AuthType.CardNumber, guestByCardId.Track, guestByCardId.Number);
                }

                if (guestIdsByCardIds.Count > 1)
                {
                    ambiguousMessages.AppendFormat(Resources.AmbiguousGuestByCardNumber, authData.Credential);
                }

                notFoundMessages.Add(Resources.ByCardNumber);
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.CertificateNumber))
            {
                Certificate certificate = Repositories.Certificate.TryGetByNumber(session, authData.Credential);

                // A certificate with no GuestId counts as not found.
                if (certificate != null)
                {
                    if (certificate.GuestId.HasValue)
                    {
                        return new AuthGuestResult(Repositories.Guest.GetById(session, certificate.GuestId.Value), authData.Credential, AuthType.Certificate);
                    }
                }

                notFoundMessages.Add(Resources.ByCertificateNumber);
            }

            if (searchByPhoneIgnoreScope || authData.SearchScope.HasFlag(UserSearchScope.Phone))
            {
                // The lookup and the result both use the normalized phone, not the raw credential.
                string phone = PhoneUtils.Normalize(authData.Credential);
                Guest guest = Repositories.Guest.TryGetByPhone(session, phone, false);

                if (guest != null)
                {
                    return new AuthGuestResult(guest, phone, AuthType.Phone);
                }

                notFoundMessages.Add(Resources.ByUserPhoneNumber);
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.Email))
            {
                Guest guestByEmail = Repositories.Guest.TryGetByEmail(session, authData.Credential);

                if (guestByEmail != null)
                {
                    return new AuthGuestResult(guestByEmail, authData.Credential, AuthType.Email);
                }

                notFoundMessages.Add(Resources.ByEmail);
            }

            // The not-found text is built only when no ambiguity was recorded, so the two messages
            // never combine. For example, with Card and Phone in scope and no match, the two scope
            // labels are joined as label1/label2.
            if (ambiguousMessages.Length == 0)
            {
                ambiguousMessages.AppendFormat(Resources.UserNotFoundWithinSearchScope, string.Join("/", notFoundMessages), authData.Credential);
            }

            return new AuthGuestResult(ambiguousMessages.ToString());
        }

        public static AuthGuestResult AuthorizeGuest(
            ISession session,
            AuthData authData,
            bool searchByPhoneIgnoreScope,
            bool checkMainForMissingGuests,
            UniformSynchronizeService syncService)
        {
            AuthGuestResult authResult = TryAuthorizeGuest(session, authData, searchByPhoneIgnoreScope);
            if (authResult.Success)
            {
                return authResult;
            }

            // SyncSingleGuest loads the guest from main into this session's data, then the search
            // reruns once. The retry passes false, so a second miss reaches the throw instead of
            // syncing again.
            if (checkMainForMissingGuests)
            {
                // there is no guest with specified credential, try to load it from main
                syncService.SyncSingleGuest(session, authData);

                // access database again after synchronization
                return AuthorizeGuest(session, authData, searchByPhoneIgnoreScope, checkMainForMissingGuests: false, syncService: syncService);
            }

            // The search's message is passed as both text arguments of the exception.
            throw new JalneLioException(authResult.ErrorMessage, authResult.ErrorMessage, JalneLioFaultReason.ItemWasUpdatedBeforeThisTransaction);
        }

        /// <summary>
        /// Tries the non-deleted masks from highest SortOrder down and returns the number built by
        /// the first one that fits the trimmed track. It returns null for a blank track, when there
        /// are no masks, or when nothing fits.
        /// </summary>
        internal static string TryGetCardNumberByMask(ISession session, string cardTrack)
        {
            if (cardTrack.IsNullOrWhiteSpace())
            {
                return null;
            }

            List<CardMask> cardMasks = Repositories.CardMask.GetAll(session)
                .Where(m => !m.IsDeleted)
                .OrderByDescending(m => m.SortOrder)
                .ToList();

            if (cardMasks.Count == 0)
            {
                return null;
            }

            cardTrack = cardTrack.Trim();

            foreach (string cardMask in cardMasks.Select(m => m.Mask))
            {
                string cardNumber = TryApplyMask(cardMask, cardTrack);

                // A mask with no 'N' positions yields an empty string on a fit, which is treated
                // as a miss so the next mask is tried.
                if (!cardNumber.IsNullOrWhiteSpace())
                {
                    Log.Info("Found number " + cardNumber + " for card track " + cardTrack + " is matched by mask '" + cardMask + "'");

                    return cardNumber;
                }
            }

            return null;
        }

        /// <summary>
        /// Walks the masks in the same order as TryGetCardNumberByMask and returns the first one
        /// whose 'N' count equals the trimmed number's length. It returns null when none match.
        /// </summary>
        private static string TryGetCardMaskByNumber(ISession session, string cardNumber)
        {
            if (cardNumber.IsNullOrWhiteSpace())
            {
                return null;
            }

            List<CardMask> cardMasks = Repositories.CardMask.GetAll(session)
                .Where(m => !m.IsDeleted)
                .OrderByDescending(m => m.SortOrder)
                .ToList();

            if (cardMasks.Count == 0)
            {
                return null;
            }

            cardNumber = cardNumber.Trim();

            foreach (string cardMask in cardMasks.Select(m => m.Mask))
            {
                if (IsCardNumberMatchesMask(cardMask, cardNumber))
                {
                    Log.Info("Found card mask '" + cardMask + "' for card number '" + cardNumber + "'");

                    return cardMask;
                }
            }

            return null;
        }

        /// <summary>
        /// With the restricting setting off, or with no settings object, every track is allowed.
        /// With it on, a track is allowed only if some mask turns it into a number.
        /// </summary>
        internal static bool IsCardTrackAllowed(ISession session, string cardTrack)
        {
            OrganizationSettings organizationSettings = session.TryGetSingleton<OrganizationSettings>();
            if (organizationSettings?.AllowRegistrationOnlyForCardMasksMatchingGuests != true)
            {
                return true;
            }

            return !string.IsNullOrEmpty(TryGetCardNumberByMask(session, cardTrack));
        }

        /// <summary>
        /// This has the opposite sense to IsCardTrackAllowed: it returns false while the setting is
        /// off. When the setting is on, a number is disallowed if no mask has as many 'N' positions
        /// as the number has characters.
        /// </summary>
        internal static bool IsCardNumberDisallowed(ISession session, string cardNumber)
        {
            OrganizationSettings organizationSettings = session.TryGetSingleton<OrganizationSettings>();
            if (organizationSettings?.AllowRegistrationOnlyForCardMasksMatchingGuests != true)
            {
                return false;
            }

            return string.IsNullOrEmpty(TryGetCardMaskByNumber(session, cardNumber));
        }

        /// <summary>
        /// Применяет маску карты, чтобы получить номер карты.
        /// Рекомендуется применять маски с одинаковой длиной, т.к. длина маски и номера карты должны совпадать.
        /// </summary>
        private static string TryApplyMask(string cardMask, string cardTrack)
        {
            // Positions map one to one, so the lengths must be equal. In the mask, '*' accepts any
            // character and drops it, 'N' copies the track character into the number, and any
            // other character must equal the track's. For example, mask AB**NNN on track AB12345
            // gives 345, while on track XB12345 it returns null.
            if (cardMask.Length != cardTrack.Length)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < cardMask.Length; i++)
            {
                if (cardMask[i] != '*')
                {
                    if (cardMask[i] == 'N')
                    {
                        sb.Append(cardTrack[i]);
                    }
                    else if (cardTrack[i] != cardMask[i])
                    {
                        return null;
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only 'N' positions are counted, and '*' and literal characters are ignored. For example,
        /// AB**NNN matches 345, but not 3456 (3 ≠ 4). Against 34 it stops early once the third 'N'
        /// would pass the length.
        /// </summary>
        private static bool IsCardNumberMatchesMask(string cardMask, string cardNumber)
        {
            if (string.IsNullOrEmpty(cardMask))
            {
                return false;
            }

            int maskLength = 0;

            foreach (var s in cardMask)
            {
                if (s == 'N')
                {
                    if (maskLength >= cardNumber.Length)
                    {
                        return false;
                    }

                    maskLength++;
                }
            }

            return maskLength == cardNumber.Length;
        }
    }
}
