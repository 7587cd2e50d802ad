/*
 * Declares a generic repository for KeyJsonValueEntity records addressed by a string name. A value
 * can be read as a type through GetValue or TryGetValue, or as raw text through GetJsonValue, and
 * it can be written the same two ways. Add, AddOrUpdateValue and Get handle the whole entity, and
 * every method runs in the caller's ISession.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IKeyJsonValueRepository<T> : IRepository<T> where T:KeyJsonValueEntity
    {
        TValue GetValue<TValue>(ISession session,string name);

        string GetJsonValue(ISession session, string name);

        bool TryGetValue<TValue>(ISession session, string name, out TValue value);

        bool Exists(ISession session, string name);

        void Add(ISession session, T setting);

        void AddOrUpdateValue(ISession session, T setting);

        void UpdateValue<TValue>(ISession session, string name, TValue value);

        void UpdateJsonValue(ISession session, string name, string jsonValue);

        void Delete(ISession session, string name);

        bool DeleteIfExists(ISession session, string name);

        T Get(ISession session, string name);
    }
}
