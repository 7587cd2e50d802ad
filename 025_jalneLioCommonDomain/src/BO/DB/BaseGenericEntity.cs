namespace jalneLio.Common.Domain.BO.DB
{
    using System;

    using NHibernate;

    /// <summary>
    /// Базовая сущность, реализующая основные операции по ID.
    /// </summary>
    /// <typeparam name="T">Тип ID сущности.</typeparam>
    /// <remarks>
    /// Каждая сущность должна иметь ID.
    /// Для обратной совместимости ID свойство имеет set.
    /// </remarks>
    public abstract class BaseGenericEntity<T> : IEntity<T>, IIdEntity<T>, ICloneable
    {
        // На случай неправильного использования сущностей.
        private bool saved;

        private T id;

        /// <summary>
        /// Cached hash of Id; zero means not yet computed, so an ID whose hash is zero is
        /// recomputed on every call.
        /// </summary>
        private int hashCode;

        /// <summary>
        /// Ctor.
        /// </summary>
        protected BaseGenericEntity()
        {
            // Ничего не делаем.
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="id">ID сущности в БД.</param>
        protected BaseGenericEntity(T id)
        {
            this.Id = id;
        }

        /// <inheritdoc />
        public virtual T Id
        {
            get => this.id;
            set
            {
                this.id = value;
                // Changing the ID drops the cached hash, but an entity already stored in a hash
                // set or dictionary under the old hash will no longer be found.
                this.hashCode = 0;
            }
        }

        /// <inheritdoc />
        public virtual void OnCreated(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
        }

        /// <inheritdoc />
        public virtual object Clone() => this.MemberwiseClone();

        /// <inheritdoc />
        public abstract void GenerateIdIfEmpty();

        /// <inheritdoc />
        public virtual void OnSave() => this.saved = true;

        /// <inheritdoc />
        public virtual void OnLoad() => this.saved = true;

        /// <inheritdoc />
        public virtual bool IsSaved => this.saved;

        /// <inheritdoc />
        public override int GetHashCode()
        {
            if (this.hashCode == 0)
            {
                // Throws NullReferenceException when Id is a reference type and still null.
                return this.hashCode = this.Id.GetHashCode();
            }

            return this.hashCode;
        }

        /// <summary>
        /// Получить нетранспарентный тип.
        /// </summary>
        /// <returns>Нетранспарентный тип.</returns>
        // ReSharper disable once InconsistentNaming
        private Type GetUnproxiedType() => this.GetType();

        /// <summary>
        /// Сравнивает сущность с другой.
        /// </summary>
        /// <param name="obj">Другая сущность.</param>
        /// <returns>Сравнение выполнено успешно.</returns>
        /// <remarks>Использует <see cref="Equals(BaseGenericEntity{T})"/>.</remarks>
        public override bool Equals(object obj) => this.Equals(obj as BaseGenericEntity<T>);

        /// <inheritdoc />
        public virtual bool Equals(BaseGenericEntity<T> other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Distinct instances are equal only when both have been saved or loaded and share an
            // ID; unsaved entities are equal only to themselves.
            if (this.saved && other.saved && object.Equals(this.Id, other.Id))
            {
                var otherType = other.GetUnproxiedType();
                var type = this.GetUnproxiedType();
                // Types are compared in both directions so an entity and its subclass or proxy
                // with the same ID count as equal.
                return type.IsAssignableFrom(otherType) || otherType.IsAssignableFrom(type);
            }

            return false;
        }
    }
}
