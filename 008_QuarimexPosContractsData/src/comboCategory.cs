/*
 * Named category with an id; both members are required, and CombosInfoResult carries an array of
 * these.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "comboCategory")]
    public sealed class ComboCategory
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }
    }
}
