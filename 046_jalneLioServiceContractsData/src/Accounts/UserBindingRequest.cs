/*
 * Names an existing user and lists the organization bindings to apply to that user. ToString
 * flattens both into a single log string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Request for binding an existing user to organizations
    /// </summary>
    [DataContract]
    public class UserBindingRequest
    {
        [DataMember(IsRequired = true)]
        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// Not required, so Bindings may be null after deserialization. ToString guards against
        /// that case.
        /// </summary>
        [DataMember(IsRequired = false)]
        public IList<OrganizationUserBinding> Bindings
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing is inserted between the user name and "bindings:". For user "ann" with one
        /// binding the result is "userName:annbindings:Rights:Guests, OrganizationId:…;", with a
        /// semicolon after each binding.
        /// </summary>
        public override string ToString()
        {
            StringBuilder bindingsSb = new StringBuilder();
            bindingsSb.AppendFormat("userName:{0}", UserName);
            bindingsSb.Append("bindings:");

            // With null Bindings the string ends right after "bindings:".
            if (Bindings != null)
            {
                foreach (OrganizationUserBinding binding in Bindings)
                {
                    bindingsSb.Append($"{binding};");
                }
            }

            return bindingsSb.ToString();
        }
    }
}
