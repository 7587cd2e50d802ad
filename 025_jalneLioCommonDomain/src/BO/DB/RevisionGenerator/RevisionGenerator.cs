/*
 * Hands out one revision per thread, drawn lazily from a vendor-specific IRevisionGenerator that
 * the static constructor picks. Until ResetRevision runs on a thread, every call on that thread
 * returns the same number. Each public GetOrInitRevision overload takes that revision. When a
 * revisions cache is registered, it then records the revision as uncommitted in the session, once
 * for each given entity type or for the given entity.
 */
using System;
using System.Linq;
using CommonServiceLocator;
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace jalneLio.Common.Domain.BO.DB.RevisionGenerator
{
	public static class RevisionGenerator
	{
		/// <summary>
		/// ThreadStatic gives each thread its own copy. It starts at 0, which means no revision has
		/// been drawn yet.
		/// </summary>
		[ThreadStatic]
		private static long newRevision;

		private static IRevisionGenerator revisionGenerator;

		private static readonly IRevisionsCache RevisionsCache;

		static RevisionGenerator()
		{
			ResetGeneratorSource();
			// FirstOrDefault yields null when no cache is registered, and then every
			// RevisionsCache?. call below does nothing.
			RevisionsCache = ServiceLocator.Current.GetAllInstances<IRevisionsCache>().FirstOrDefault();
		}

		internal static void ResetGeneratorSource()
		{
			revisionGenerator = VendorSpecificFactoryContainer.GetVendorSpecificFactory().GetRevisionGenerator();
		}

		public static long GetOrInitRevision(ISession session, short entityCompanyId, Type appliedEntityType)
		{
			long newRevision = GetOrInitRevision();
            RevisionsCache?.AddUncommittedRevision(session,
                appliedEntityType,
                entityCompanyId,
                newRevision);

			return newRevision;
		}

		public static long GetOrInitRevision(ISession session, short entityCompanyId, Type appliedEntityType1,
			Type appliedEntityType2)
		{
			long newRevision = GetOrInitRevision();
            RevisionsCache?.AddUncommittedRevision(session,
                appliedEntityType1,
                entityCompanyId,
                newRevision);
            RevisionsCache?.AddUncommittedRevision(session,
                appliedEntityType2,
                entityCompanyId,
                newRevision);
			return newRevision;
		}

		public static long GetOrInitRevision(ISession session, short entityCompanyId, params Type[] appliedEntitiesTypes)
		{
			long newRevision = GetOrInitRevision();
			foreach (Type type in appliedEntitiesTypes)
			{
                RevisionsCache?.AddUncommittedRevision(session,
                    type,
                    entityCompanyId,
                    newRevision);
			}
			return newRevision;
		}

		public static long GetOrInitRevision(ISession session, IChangeableRevision entity)
		{
			long newRevision = GetOrInitRevision();
            RevisionsCache?.AddUncommittedRevision(session, entity, newRevision);
			return newRevision;
		}

		public static long GetOrInitRevisionIgnoringCache()
		{
			return GetOrInitRevision();
		}

		/// <summary>
		/// For example, the first call on a thread draws 42 from the generator. Later calls return
		/// 42 with no database round trip until ResetRevision sets the value back to 0.
		/// </summary>
		private static long GetOrInitRevision()
		{
			if (newRevision == 0)
			{
				newRevision = revisionGenerator.GetNewRevision();
			}
			return newRevision;
		}

		public static long? MaxGivenRevision
		{
			get { return revisionGenerator.MaxGivenRevision; }
		}

		/// <summary>
		/// Drop current revision (i.e. forces to create new revision next time)
		/// </summary>
		public static void ResetRevision()
		{
			newRevision = 0;
		}
	}
}
