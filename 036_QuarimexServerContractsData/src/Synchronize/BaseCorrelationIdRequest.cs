/*
 * Abstract base for requests that carry a correlation id, which ResetCorrelationId replaces with a
 * new random Guid.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize
{
    using System;
    using System.Runtime.Serialization;

    using MessagePack;

    [DataContract]
    public abstract class BaseCorrelationIdRequest : ICorrelationId
    {
        protected BaseCorrelationIdRequest()
        {
        }

        /// <summary>
        /// Excluded from MessagePack here; each derived class chooses its own storage and
        /// serialized name.
        /// </summary>
        [IgnoreMember]
        public abstract Guid CorrelationId
        {
            get;

            protected set;
        }

        public void ResetCorrelationId()
        {
            this.CorrelationId = Guid.NewGuid();
        }
    }
}
