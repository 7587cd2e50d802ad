/*
 * Declares access to the ImageInfo records of an Organization: listing them, checking for one by
 * external id with optional level and product ids, removing them all, and adding or updating one.
 * Each method runs in the caller's ISession, and AddOrUpdateImage reads and writes the caller's
 * image reference only through the getter and setter it is given.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Nomenclature;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IImageInfoRepository : IRepository<ImageInfo>
    {
        IEnumerable<ImageInfo> GetByOrganization(ISession session, Organization organization);
        bool CheckExists(ISession session, Organization organization, Guid externalId, Guid? levelId, Guid? productId);
        void RemoveByOrganization(ISession session, Organization organization);

        ImageInfo AddOrUpdateImage(
            ISession session,
            Organization organization,
            Action<ImageInfo> imagePropSetter,
            Func<ImageInfo> imagePropGetter,
            string imageUrl,
            DateTime now);
    }
}
