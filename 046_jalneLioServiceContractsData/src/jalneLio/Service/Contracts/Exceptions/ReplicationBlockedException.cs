namespace jalneLio.Service.Contracts.Exceptions
{
	/// <summary>
	/// Sealed fault that also names the organization by its external id.
	/// </summary>
	public sealed class ReplicationBlockedException : CustomFaultException
	{
		public string OrganizationExternalId { get; set; }

		/// <summary>
		/// Carries the error message so that logs and remote callers see it.
		/// </summary>
		public override string Message => ErrorMessage ?? base.Message;

		/// <summary>
		/// Only constructor; all three values are stored as given, with no null checks.
		/// </summary>
		public ReplicationBlockedException(string errorMessage, string frontMessage, string organizationExternalId)
		{
			ErrorMessage = errorMessage;
			FrontMessage = frontMessage;
			OrganizationExternalId = organizationExternalId;
		}

	}
}
