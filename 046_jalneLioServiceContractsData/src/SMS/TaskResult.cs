/*
 * Byte-coded send results: Accepted is zero, the failure codes run implicitly up to 23, and a few
 * members carry explicit higher values.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	public enum TaskResult : byte
	{
		Accepted,
		InvalidMobilePhone,
		TextIsEmpty,
		SenderAddressInvalid,
		WapurlInvalid,
		InvalidScheduleTimeFormat,
		InvalidStatusQueueName,
		NotEnoughCredits,
		TooOftenSendingSameMessage,
		InvalidRequestSyntax,
		InvalidLoginOrPassword,
		IpAddressTemporaryLocked,
		MessageDisallowedByTextOrRecipientName,
		MessageCouldNotBeDelivered,
		ConnectionProblem,
		UnknownError,
		IgnoredAsDepricated,
		Expired,
		MessageTooLong,
		PhoneInBlackList,
		IpNotAllowed,
		NotImplemented,
		UnknownStatus,
		UnrecognizedResponseFormat,
		/// <summary>
		/// Set explicitly to 30, so the values 24 to 29 are unused.
		/// </summary>
		Postponed = 30,
		SkipStandardConfigurations = 110,
		/// <summary>
		/// Takes its value implicitly from the previous member, making it 111.
		/// </summary>
		SkipAllConfigurations,
	}
}
