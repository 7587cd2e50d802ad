namespace jalneLio.Common.Domain.BO
{
    using System;

    /// <summary>
    /// Pairs a revision number with the identifier of the last entity at that revision.
    /// </summary>
    public class RevisionAndLastId
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public RevisionAndLastId()
        {
            // Nothing here.
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="revision">Ревизия.</param>
        /// <param name="lastId">ID.</param>
        public RevisionAndLastId(long revision, Guid? lastId)
        {
            this.Revision = revision;
            this.LastId = lastId;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="revisionAndLastId">Значение для копирования.</param>
        public RevisionAndLastId(RevisionAndLastId revisionAndLastId)
        {
            // Throws NullReferenceException when the source is null.
            this.Revision = revisionAndLastId.Revision;
            this.LastId = revisionAndLastId.LastId;
        }

        /// <summary>
        /// Ревизия.
        /// </summary>
        public long Revision { get; protected set; }

        /// <summary>
        /// ID.
        /// </summary>
        public Guid? LastId { get; protected set; }

        /// <inheritdoc />
        public override string ToString() => $"Revision: {this.Revision}, LastId: {this.LastId}";
    }
}
