/*
 * Immutable outcome of a guest authentication. The two success constructors store the guest, the
 * credential and the search type, and one of them also stores the card track and number. The
 * failure constructor stores only an error message, leaving Guest null and AuthType as None.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Guests;

namespace Quarimex.Pos.Domain.BO.Guests
{
	public sealed class AuthGuestResult
	{
		public AuthGuestResult(Guest guest, String authCredential, AuthType authType)
		{
			Success = true;
			Guest = guest;
			AuthCredential = authCredential;
			AuthType = authType;
		}

		public AuthGuestResult(Guest guest, String authCredential, AuthType authType, String cardTrack, String cardNumber)
		{
			// Throws InvalidOperationException when HasFlag finds neither the CardNumber bit nor
			// the CardTrack bit in authType.
			if (!authType.HasFlag(AuthType.CardNumber) && !authType.HasFlag(AuthType.CardTrack))
				throw new InvalidOperationException("This ctor can be used only for authorization with card");

			Success = true;
			Guest = guest;
			AuthCredential = authCredential;
			AuthType = authType;
			CardTrack = cardTrack;
			CardNumber = cardNumber;
		}

		public AuthGuestResult(String errorMessage)
		{
			Success = false;
			ErrorMessage = errorMessage;
		}

		public Boolean Success { get; }

		public Guest Guest { get; }

		public String AuthCredential { get; }

		public AuthType AuthType { get; }

		public String ErrorMessage { get; }

        public String CardTrack { get; }

        public String CardNumber { get; }

        public override String ToString()
        {
            return $"{Guest}: {AuthCredential}(searchScope {AuthType}),cardTrack:{this.CardTrack}";
        }
    }
}
