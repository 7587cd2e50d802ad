/*
 * Totals an employee's money by category, each as a double: schedule payments, incentives, dish
 * and order receipts, bonuses, the addictionsSum member, penalties, deductions, cash and a total.
 * No member is required, so any absent sum reads as 0.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public sealed class EmployeeTransactionsAggregatedInfoDto
    {
        [DataMember(Name = "schedulePayments")]
        public double SchedulePayments { get; set; }

        [DataMember(Name = "incentiveSum")]
        public double IncentiveSum { get; set; }

        [DataMember(Name = "dishReceiptsSum")]
        public double DishReceiptsSum { get; set; }

        [DataMember(Name = "orderReceiptsSum")]
        public double OrderReceiptsSum { get; set; }

        [DataMember(Name = "bonusesSum")]
        public double BonusesSum { get; set; }

        [DataMember(Name = "addictionsSum")]
        public double AddictionsSum { get; set; }

        [DataMember(Name = "penaltySum")]
        public double PenaltySum { get; set; }

        [DataMember(Name = "deductionSum")]
        public double DeductionSum { get; set; }

        [DataMember(Name = "cashSum")]
        public double CashSum { get; set; }

        /// <summary>
        /// Sent as its own member; nothing in this type computes it from the other sums.
        /// </summary>
        [DataMember(Name = "totalSum")]
        public double TotalSum { get; set; }
    }
}
