/*
 * Wraps the per-program combo results of an optimization together with a flag telling whether the
 * combination found is optimal.
 */
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "optimalCombosResult")]
    public class OptimalCombosResult
    {
        /// <summary>
        /// Leaves ProgramResults null and IsOptimal false; being private, it can only be reached
        /// through reflection.
        /// </summary>
        private OptimalCombosResult()
        {
        }

        public OptimalCombosResult([NotNull] OptimalProgramCombosResult[] programResults, bool isOptimal)
        {
            ProgramResults = programResults;
            IsOptimal = isOptimal;
        }

        [DataMember(Name = "programResults", IsRequired = true)]
        [NotNull]
        public OptimalProgramCombosResult[] ProgramResults { get; set; }

        [DataMember(Name = "isOptimal", IsRequired = true)]
        public bool IsOptimal { get; set; }
    }
}
