/*
 * Tags a RevisionAndLastId position with the name of the type being archived, so that progress can
 * be tracked per type.
 */
using System;
using jalneLio.Common.Domain.BO;

namespace jalneLio.Domain.DAL.Archiving
{
    public class ArchivingProgressMarker : RevisionAndLastId
    {
        /// <summary>
        /// This overload starts the marker at revision -1L with a null last entity id, while the
        /// other two overloads take the position from the caller.
        /// </summary>
        public ArchivingProgressMarker(string typeName) 
            : base(-1L, null)
        {
            TypeName = typeName;
        }

        public ArchivingProgressMarker(string typeName, long revision, Guid? lastEntityId)
            :base(revision, lastEntityId)
        {
            TypeName = typeName;
        }

        public ArchivingProgressMarker(string typeName, RevisionAndLastId revisionAndLastId)
            : base(revisionAndLastId)
        {
            TypeName = typeName;
        }

        public string TypeName { get; }
    }
}
