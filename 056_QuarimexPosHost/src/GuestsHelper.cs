/*
 * Finds a guest from one credential string by trying each lookup enabled in the request's search
 * scope, in a fixed order: card track, card number, face ID, certificate, phone, then email. The
 * first lookup that finds a guest returns a success result. When none does, the failure result
 * holds either an ambiguity message for a card number or a message naming every lookup tried. The
 * card-track path first tries to rewrite the credential through the stored non-deleted card masks,
 * and can write that rewritten track back into the caller's AuthData. AuthorizeGuest turns a
 * failed result into an exception.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO.Guests;
using Quarimex.Pos.Host.Properties;
using jalneLio.Service.Contracts.Front.Exceptions;
using NHibernate;
using AuthType = Quarimex.Pos.Domain.BO.AuthType;
using Guest = Quarimex.Pos.Domain.BO.Guest;

namespace Quarimex.Pos.Host
{
    public static class GuestsHelper
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(GuestsHelper));

        /// <summary>
        /// searchByPhoneIgnoreScope forces the phone lookup even when PhoneNumber is not among the
        /// scope flags. Only a null session or authData throws; a missed lookup is recorded as a
        /// reason instead.
        /// </summary>
        public static AuthGuestResult TryAuthorizeGuest(ISession session, AuthData authData, bool searchByPhoneIgnoreScope)
        {
            if (session == null) { throw new System.ArgumentNullException("session"); }
            if (authData == null) { throw new System.ArgumentNullException("authData"); }

            // Collects one label per lookup that found nothing; they are joined with '/' into the
            // final not-found message.
            var authorizationFailedReasons = new List<string>();
            // Filled only when a card number matches several guests, and then it replaces the
            // generic not-found message.
            var searchError = new StringBuilder();
            if (authData.SearchScope.HasFlag(UserSearchScope.CardTrack))
            {
                var cardTrack = TryGetCardTrackByMask(session, authData.Credential);
                Domain.BO.GuestIdWithCard guestIdWithCard = null;
                // The masked track is used only if a card with that exact track exists; otherwise
                // the raw credential is tried below.
                if (!cardTrack.IsNullOrEmpty())
                {
                    guestIdWithCard = Domain.Repositories.MagnetCard.TryGetGuestIdByTrack(session, cardTrack);
                    if (guestIdWithCard != null)
                    {
                        Log.Debug($"{"Credential"} is changed from {authData.Credential} to {cardTrack}.");
                        // Changes the caller's object, so the result and every later lookup in
                        // this call use the masked track instead of the raw input.
                        authData.Credential = cardTrack;
                    }
                }

                // Falls back to matching the credential as given; this second query runs only when
                // the mask path found no card.
                var card = guestIdWithCard ?? Domain.Repositories.MagnetCard.TryGetGuestIdByTrack(session, authData.Credential);
                if (card != null)
                {
                    return new AuthGuestResult(
                        Domain.Repositories.Guest.GetById(session, card.GuestId),
                        authData.Credential, AuthType.CardTrack,
                        authData.Credential,
                        card.Number);
                }
                else
                {
                    authorizationFailedReasons.Add(Resources.ByCardTrack);
                }
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.CardNumber))
            {
                var guestIds = Domain.Repositories.MagnetCard.GetGuestIdsByNumber(session, authData.Credential);
                // Exactly one match authorizes, and the result carries the card's stored track
                // rather than the typed number.
                if (guestIds.Count == 1)
                {
                    var card = guestIds.Single();
                    return new AuthGuestResult(
                        Domain.Repositories.Guest.GetById(session, card.GuestId),
                        authData.Credential,
                        AuthType.CardNumber,
                        card.Track,
                        card.Number);
                }
                // Several matches give an ambiguity message; no guest is chosen, and the remaining
                // scopes are still tried.
                if (guestIds.Count > 1)
                {
                    searchError.AppendFormat(Resources.AmbiguousGuestByCardNumber, authData.Credential);
                }
                authorizationFailedReasons.Add(Resources.ByCardNumber);
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.FindFaceId))
            {
                var guest = Domain.Repositories.Guest.TryGetByFindFaceId(session, authData.Credential);
                if (guest != null)
                {
                    return new AuthGuestResult(
                        guest,
                        authData.Credential,
                        AuthType.FindFaceId);
                }
                authorizationFailedReasons.Add(Resources.ByUserFindFaceId);
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.Certificate))
            {
                var certificate = Domain.Repositories.Certificate.TryGetByNumber(session, authData.Credential);
                if (certificate != null)
                {
                    // A certificate with no linked guest counts as a miss, the same as no
                    // certificate at all.
                    if (certificate.GuestId != null)
                    {
                        return new AuthGuestResult(
                            Domain.Repositories.Guest.GetById(session, certificate.GuestId.Value),
                            authData.Credential,
                            AuthType.CertificateNumber);
                    }
                }
                authorizationFailedReasons.Add(Resources.ByUserFindFaceId);
            }

            if (searchByPhoneIgnoreScope || authData.SearchScope.HasFlag(UserSearchScope.PhoneNumber))
            {
                // The normalized phone is both the lookup key and the credential returned on
                // success, so callers get it instead of the raw input.
                var normalizedPhone = PhoneUtils.Normalize(authData.Credential);

                var guest = Domain.Repositories.Guest.TryGetByPhone(session, normalizedPhone);
                if (guest != null)
                {
                    return new AuthGuestResult(guest, normalizedPhone, AuthType.Phone);
                }

                authorizationFailedReasons.Add(Resources.ByUserPhoneNumber);
            }

            if (authData.SearchScope.HasFlag(UserSearchScope.Email))
            {
                var guest = Domain.Repositories.Guest.TryGetByEmail(session, authData.Credential);

                if (guest != null)
                {
                    return new AuthGuestResult(guest, authData.Credential, AuthType.Email);
                }

                authorizationFailedReasons.Add(Resources.ByEmail);
            }

            // With no scope flags set and the phone override off, the reason list is empty and the
            // message names no lookups.
            if (searchError.Length == 0)
            {
                searchError.AppendFormat(Resources.UserNotFoundWithinSearchScope, string.Join("/", authorizationFailedReasons), authData.Credential);
            }
            return new AuthGuestResult(searchError.ToString());
        }

        /// <summary>
        /// Runs the same search, but a failed result becomes a JalneLioException with fault reason
        /// GuestNotFound, using the error message for both message arguments.
        /// </summary>
        public static AuthGuestResult AuthorizeGuest(ISession session, AuthData authData, bool searchByPhoneIgnoreScope)
        {
            var result = TryAuthorizeGuest(session, authData, searchByPhoneIgnoreScope);
            if (result.Success)
            {
                return result;
            }
            throw new JalneLioException(result.ErrorMessage, result.ErrorMessage, JalneLioFaultReason.GuestNotFound);
        }

        /// <summary>
        /// Returns the digits taken out by the first non-deleted mask that fits the trimmed track.
        /// Returns null for a blank track, when no masks exist, or when no mask fits. Masks are
        /// tried in the order the repository returns them.
        /// </summary>
        private static string TryGetCardTrackByMask(ISession session, string cardTrack)
        {
            if (cardTrack.IsNullOrWhiteSpace())
            {
                return null;
            }

            var masks = Domain.Repositories.CardMask.GetAll(session).Where(m => !m.IsDeleted).ToList();
            if (masks.Count == 0)
            {
                return null;
            }

            // Trimming comes first because a mask fits only a track of exactly its own length.
            cardTrack = cardTrack.Trim();

            foreach (var mask in masks.Select(m => m.Mask))
            {
                var maskTrack = TryApplyMask(mask, cardTrack);
                if (!maskTrack.IsNullOrWhiteSpace())
                {
                    Log.Info($"Card track is matched by mask '{mask}'");
                    return maskTrack;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the two strings character by character: '*' accepts any character and drops it,
        /// 'N' needs a digit and keeps it, and any other mask character must match exactly and is
        /// dropped. For example, mask "%NNN*?" against "%123x?" gives "123", and against "%12ax?"
        /// it fails at 'a'.
        /// </summary>
        private static string TryApplyMask(string cardMask, string cardTrack)
        {
            // A length mismatch rejects at once, so each mask describes a track of one fixed
            // length.
            if (cardMask.Length != cardTrack.Length)
            {
                return null;
            }

            var result = new StringBuilder();

            for (int i = 0; i < cardMask.Length; i++)
            {
                if (cardMask[i] == '*')
                {
                    continue;
                }

                if (cardMask[i] == 'N')
                {
                    if (char.IsDigit(cardTrack[i]))
                    {
                        result.Append(cardTrack[i]);
                    }
                    else
                    {
                        return null;
                    }

                    continue;
                }

                if (cardTrack[i] != cardMask[i])
                {
                    return null;
                }
            }

            return result.ToString();
        }
    }
}
