/*
 * Root of the loyalty calculation trace: a list of ProgramTrace, each holding campaigns, which
 * hold bindings, which hold action and condition traces.
 */
namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using jalneLio.Service.Contracts.Data.Guests;

    [DataContract]
    public sealed class LoyaltyTraceCalculation
    {
        /// <summary>
        /// Starts with an empty list, so callers can add programs without a null check.
        /// </summary>
        public LoyaltyTraceCalculation()
        {
            this.Programs = new List<ProgramTrace>();
        }

        public LoyaltyTraceCalculation(IList<ProgramTrace> programs)
        {
            this.Programs = programs;
        }

        [DataMember(Name = "programs")]
        public IList<ProgramTrace> Programs { get; set; }
    }
}
