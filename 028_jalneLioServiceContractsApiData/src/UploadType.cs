namespace jalneLio.Service.Contracts.Api.Data
{
    /// <summary>
    /// Kind of upload an RMS authenticates for. No caller names a member, so none is declared.
    /// </summary>
    public enum UploadType
    {
    }
}
