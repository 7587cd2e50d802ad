/*
 * Empty reply contract for a delete; it carries no members.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract()]
    public class DeletePosLoginResponse
    {
    }
}
