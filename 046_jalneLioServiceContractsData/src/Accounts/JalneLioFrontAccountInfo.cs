/*
 * A serializable contract whose one required member is an organization's external id.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public class JalneLioFrontAccountInfo
    {
        [DataMember(IsRequired = true)]
        public string OrganizationExternalId
        {
            get;
            set;
        }
    }
}
