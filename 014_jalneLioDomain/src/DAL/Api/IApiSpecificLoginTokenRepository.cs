/*
 * Stores ApiSpecificLoginToken entities, each tied to a specific login and an API client.
 * GetOrCreate yields a token for such a pair, and GetByToken finds one by its string within one
 * API client.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IApiSpecificLoginTokenRepository : IRepository<ApiSpecificLoginToken>
    {
        ApiSpecificLoginToken GetOrCreate(ISession session, SpecificLoginInfo specificLogin, ApiClientLoginEntry apiLogin);
        ApiSpecificLoginToken GetByToken(ISession session, ApiClientLoginEntry apiLogin, string token);
    }
}
