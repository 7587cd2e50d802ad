/*
 * Pairs one program's combo specifications with the combination of available combos chosen for it.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "optimalProgramCombosResult")]
    public class OptimalProgramCombosResult
    {
        /// <summary>
        /// Carries no DataMember, so it is not part of the data contract.
        /// </summary>
        public Guid ProgramId { get; set; }

        [DataMember(Name = "combos", IsRequired = true)]
        [NotNull]
        public ComboSpecification[] Combos { get; set; }

        /// <summary>
        /// The C# name differs from the wire name, which both the data contract and
        /// System.Text.Json set to availableCombos.
        /// </summary>
        [DataMember(Name = "availableCombos", IsRequired = true)]
        [JsonPropertyName("availableCombos")]
        [NotNull]
        public AvailableCombo[] OptimalCombosCombination { get; set; }
    }
}
