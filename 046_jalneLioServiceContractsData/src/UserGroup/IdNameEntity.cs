/*
 * Abstract base for serializable id-and-name pairs. Subclasses inherit the required Id and Name
 * members and add their own data contract names.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    [DataContract(Name = "idNameEntity")]
    [KnownType(typeof(IdNameEntity))]
    public abstract class IdNameEntity
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }
    }
}
