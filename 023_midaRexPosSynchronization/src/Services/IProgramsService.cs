using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>
    /// Stores loyalty programs with their marketing campaigns.
    /// </summary>
    public interface IProgramsService
    {
        SaveProgramsResponse Save(SaveProgramsRequest request);
    }
}
