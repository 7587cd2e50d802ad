/*
 * Revisioned loyalty program settings: active flag, SMS and push flags with an optional push
 * endpoint, a service start with an optional end, program and refill types, a welcome bonus flag
 * and sum, and an exchange rate switch.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO
{
    public class Program : BaseRevisionEntity
    {
        public virtual string Name { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual bool IsSendSms { get; set; }
        public virtual bool IsSendPush { get; set; }
        public virtual Guid? PushEndpointId { get; set; }

        public virtual DateTime ServiceFrom { get; set; }
        public virtual DateTime? ServiceTo { get; set; }
        public virtual string Comment { get; set; }
        public virtual ProgramType ProgramType { get; set; }
        public virtual RefillType RefillType { get; set; }
        public virtual bool HasWelcomeBonus { get; set; }
        public virtual decimal WelcomeBonusSum { get; set; }
        public virtual bool IsExchangeRateEnabled { get; set; }
        public override string ToString()
        {
            // Formats as, e.g., "Gold(active) [<id>]": no space before the parenthesised state,
            // one space before the bracketed Id.
            return $"{Name}({(IsActive ? "active" : "not active")}) [{Id}]";
        }
    }
}
