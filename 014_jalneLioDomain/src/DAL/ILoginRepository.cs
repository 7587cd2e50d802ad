using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Login lookups shared by every login entry type.
    /// </summary>
    public interface ILoginRepository<T> : IRepository<T> where T : AbstractLoginEntry
    {
        /// <summary>
        /// Проверяет, есть ли в базе пользователь с указанным именем.
        /// Сравнение без учёта регистра.
        /// </summary>
        /// <param name="session">Сессия к БД</param>
        /// <param name="userName">Имя пользователя</param>
        /// <returns>Есть ли в базе пользователь с указанным именем</returns>
        bool CheckUserExist(ISession session, string userName);

        /// <summary>
        /// Проверяет, есть ли в базе пользователь с указанным именем и паролем
        /// Сравнение без учёта регистра.
        /// </summary>
        /// <param name="session">Сессия к БД</param>
        /// <param name="userName">Имя пользователя</param>
        /// <param name="passHash">Хеш пароля</param>
        /// <returns>Есть ли в базе пользователь с указанным именем и паролем</returns>
        bool CheckUserExist(ISession session, string userName, string passHash);

        /// <summary>
        /// GetByName expects the user to exist; GetByNameIfExists is the variant for a name that
        /// may be absent.
        /// </summary>
        T GetByName(ISession session, string userName);
        T GetByNameIfExists(ISession session, string userName);
    }
}
