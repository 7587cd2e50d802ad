namespace RmsApi.Contracts
{
    /// <summary>
    /// A request made for one organization.
    /// </summary>
    public interface IOrganizationRelatedRequest
    {
        string OrganizationId { get; }
    }
}
