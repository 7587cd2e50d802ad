/*
 * Records one employee money transaction with an id, name, comment, an EmployeeTransactionTypeDto
 * type, a double sum and string dates.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public class EmployeeTransactionDto
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        [DataMember(Name = "type")]
        public EmployeeTransactionTypeDto Type { get; set; }

        /// <summary>
        /// Held as a double, so sums carry binary floating-point rounding.
        /// </summary>
        [DataMember(Name = "sum")]
        public double Sum { get; set; }

        [DataMember(Name = "date")]
        public string Date { get; set; }

        [DataMember(Name = "createDate")]
        public string CreateDate { get; set; }
    }
}
