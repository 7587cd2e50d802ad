using System;
using System.Collections.Generic;

namespace jalneLio.Common.Domain.BO.DB
{
    using System;
    using System.Collections.Generic;

    using jalneLio.Common.Enums;

    /// <summary>
    /// Soft-deletable record of applied scripts and the imported revision.
    /// </summary>
    public class DBVersion : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
    {
        /// <summary>
        /// Применённые к базам скрипты
        /// </summary>
        public virtual ICollection<ExecutedScript> ExecutedScripts { get; set; } = new List<ExecutedScript>();

        /// <summary>
        /// Импортированная ревизия
        /// </summary>
        public virtual long ImportedRevision { get; protected set; } = -1;

        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? WhenDeleted { get; set; }

        /// <summary>
        /// Номер подревизии для импортированной ревизии
        /// </summary>
        public virtual long ImportedPart { get; protected set; } = -1;
    }
}
