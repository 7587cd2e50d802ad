namespace jalneLio.Common.Enums.CompanyToDelete
{
    /// <summary>
    /// Why a company is planned for deletion.
    /// </summary>
    public enum CompanyToDeleteReason
    {
        /// <summary>
        /// The company's data was exported to another server, so this copy goes.
        /// </summary>
        CompanyTransferExport = 0
    }
}
