namespace jalneLio.Service.Contracts.Exceptions
{
	/// <summary>
	/// Sealed fault that also names the organization by its external id.
	/// </summary>
	public sealed class ReplicationBlockedException : CustomFaultException
	{
		public string OrganizationExternalId { get; set; }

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
