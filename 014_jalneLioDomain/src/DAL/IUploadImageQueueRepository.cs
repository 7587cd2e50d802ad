/*
 * Stores queued image uploads and counts how many are queued for one organization.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Nomenclature;
using jalneLio.Domain.BO.RmsExchange;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IUploadImageQueueRepository : IRepository<UploadImageQueue>
    {
        int GetNumberOfImagesInQueue(ISession session, Organization organization);
    }
}
