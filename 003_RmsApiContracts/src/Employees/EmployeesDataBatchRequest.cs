/*
 * Extends EmployeesDataRequest with a required list of function names, serialized as functions, on
 * top of whatever the base contract declares.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees
{
    [DataContract]
    public class EmployeesDataBatchRequest : EmployeesDataRequest
    {
        [DataMember(Name = "functions", IsRequired = true)]
        public List<string> Functions { get; set; }
    }
}
