using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описание ручного условия
    /// </summary>
    [DataContract( Name = "manualCondition" )]
    public class ManualCondition
    {
        /// <summary>
        /// ID ручного условия
        /// </summary>
        [DataMember( Name = "id", IsRequired = true )]
        public Guid Id { get; set; }

        /// <summary>
        /// Название ручного условия
        /// </summary>
        [DataMember( Name = "name", IsRequired = true )]
        public string Name { get; set; }

        /// <summary>
        /// Определяет, включено ли ручное условие
        /// </summary>
        [DataMember( Name = "isActivated", IsRequired = true )]
        public bool IsActivated { get; set; }
    }
}
