/*
 * Request contract carrying one required string, serialized under the JSON name externalPin.
 */
using System.Runtime.Serialization;


namespace RmsApi.Contracts.Employees
{
    [DataContract]
    public class EmployeeInfoRequest
    {
        [DataMember(Name = "externalPin", IsRequired = true)]
        public string ExternalPin { get; set; }
    }
}
