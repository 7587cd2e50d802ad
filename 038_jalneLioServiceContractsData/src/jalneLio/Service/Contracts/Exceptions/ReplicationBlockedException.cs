namespace jalneLio.Service.Contracts.Exceptions
{
    /// <summary>
    /// Исключение для страницы загрузки данных.
    /// Репликация была приостановлена для организации в ресторане, пользователю нужно связаться с braratro.
    /// </summary>
    public sealed class ReplicationBlockedException : CustomFaultException
    {
        /// <summary>
        /// Identifies the organization whose replication is suspended, so the front end can name it
        /// to the user.
        /// </summary>
        public string OrganizationExternalId { get; set; }

        /// <summary>
        /// Carries the error message so that logs and remote callers see it.
        /// </summary>
        public override string Message
        {
            get { return ErrorMessage ?? base.Message; }
        }

        /// <summary>
        /// All three values are set here because the base class declares no constructor that takes
        /// them.
        /// </summary>
        public ReplicationBlockedException(string errorMessage, string frontMessage, string organizationExternalId)
        {
            ErrorMessage = errorMessage;
            FrontMessage = frontMessage;
            OrganizationExternalId = organizationExternalId;
        }
    }
}
