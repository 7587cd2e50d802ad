/*
 * Event arguments that carry one changed entity, typed so that handlers need no cast.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Common.Domain.DAL
{
    public class ChangeEntityEventArgs<T> : EventArgs where T : class, IEntity
    {
        public ChangeEntityEventArgs(T changedEntity)
        {
            ChangedEntity = changedEntity;
        }

        public T ChangedEntity { get; }
    }
}
