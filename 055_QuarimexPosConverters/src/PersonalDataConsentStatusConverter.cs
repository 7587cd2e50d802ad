/*
 * Maps the contract personal data consent status onto the common enum of the same name for its
 * three known values; any other value, such as an undefined integer cast to the enum, throws
 * ArgumentException.
 */
using System;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Converters
{
	public static class PersonalDataConsentStatusConverter
	{
		public static PersonalDataConsentStatus ToBo(this Contracts.PersonalDataConsentStatus status)
		{
			switch (status)
			{
				case Contracts.PersonalDataConsentStatus.NotAvailable:
					return PersonalDataConsentStatus.NotAvailable;
				case Contracts.PersonalDataConsentStatus.Created:
					return PersonalDataConsentStatus.Created;
				case Contracts.PersonalDataConsentStatus.Revoked:
					return PersonalDataConsentStatus.Revoked;
				default:
					throw new ArgumentException($"Unexpected status {status}");
			}
		}
	}
}
