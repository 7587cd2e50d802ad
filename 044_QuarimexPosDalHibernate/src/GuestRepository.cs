/*
 * Reads and updates Guest records through NHibernate: looking them up by main server id, phone or
 * email, pairing local guest ids with main server ids, and managing a guest's category bit mask.
 * Most lookups start from CreateQueryOver, which already drops rows flagged dirty, so they only
 * see clean guests. TryGetByEmail, GetGuestsWithoutMainServerId and TryGetMainServerIdsByPhones
 * build their own queries instead. The static projections are built once and reused by every
 * query, and the two overridden criteria give the base sync repository the rules for which guests
 * to send and export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Domain.BO;
using Brarovo.Framework.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using static jalneLio.Common.Hibernate.NHibernateExtensions;

namespace Quarimex.Pos.Dal.Hibernate
{
    public class GuestRepository : SyncedEntityRepository<Guest>, IGuestRepository
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger( typeof( GuestRepository ), null );

        /// <summary>
        /// Property projections are built once per type and shared by all queries below, so they
        /// are read-only.
        /// </summary>
        private static readonly PropertyProjection MainServerIdProperty = Projections.Property<Guest>( g => g.MainServerId );

        private static readonly PropertyProjection PhoneProperty = Projections.Property<Guest>( g => g.Phone );

        private static readonly PropertyProjection EmailProperty = Projections.Property<Guest>( g => g.Email );

        private static readonly PropertyProjection IsDeletedProperty = Projections.Property<Guest>( g => g.IsDeleted );

        private static readonly PropertyProjection IsDirtyProperty = Projections.Property<Guest>( g => g.IsDirty );

        private static readonly PropertyProjection CategoryIsDeletedProperty = Projections.Property<GuestCategory>( g => g.IsDeleted );

        /// <summary>
        /// The aliases are the same as the property names of GuestIdAndMainServerId, the row type
        /// that GetMainServerIds pairs with this projection.
        /// </summary>
        private static readonly IProjection GuestIdAndMainServerIdProjection = CachingProjectionList.Create()
			.Add( Projections.Property<Guest>( g => g.Id ), "GuestId" )
			.Add( Projections.Property<Guest>( g => g.MainServerId ), "MainServerId" );

		public Guest TryGetByMainServerId( ISession session, Guid mainServerGuestId )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );
			// SingleOrDefault expects at most one clean guest per main server id; no match gives
			// null.
			return CreateQueryOver( session ).Where( Restrictions.Eq( MainServerIdProperty, mainServerGuestId ) ).SingleOrDefault();
		}		
		
		public IDictionary< Guid, Guest > GetByMainServerIds( ISession session, ISet< Guid > mainServerGuestIds )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );
			// TryGetByMainServerIds keeps one guest per main server id, so equal counts mean every
			// requested id was found. For example, asking for {A, B} when only A exists gives a
			// count of 1 against 2, and the message names B.
			var guests = TryGetByMainServerIds( session, mainServerGuestIds );
			if (guests.Count != mainServerGuestIds.Count)
				throw new InvalidOperationException("Guest was not found by mainServerIds " + mainServerGuestIds.Except(guests.Keys).AsString() + ".");
			return guests;
		}		
		
		public IDictionary< Guid, Guest > TryGetByMainServerIds( ISession session, ISet< Guid > mainServerGuestIds )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );
			// An empty set returns at once, so no query with an empty IN list is built.
			if( mainServerGuestIds.Count == 0 ) return new Dictionary< Guid, Guest >( 0 );
			// Guests without a main server id are dropped. When several clean guests share one id,
			// the one with the greatest LastProcessedOrderDate is kept. For example, with rows
			// dated January and March, ordering ascending and taking the last picks the March
			// guest.
			return HibernateUtil.ApplyRestrictionInSafe( mainServerGuestIds, ids => CreateQueryOver( session ).Where( Restrictions.InG( MainServerIdProperty, ids ) ).List()
			    .Where( g => g.MainServerId.HasValue ).GroupBy( g => g.MainServerId ).Select( gr => new KeyValuePair< Guid, Guest >( gr.Key.Value, gr.OrderBy( g => g.LastProcessedOrderDate ).Last() ) ) );
		}

        public IDictionary<string, Guid?> TryGetMainServerIdsByPhones(ISession session, ISet<string> phones)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if (phones.Count == 0)
            {
                return new Dictionary<string, Guid?>(0);
            }

            // The dirty filter is added by hand because this query uses Criteria rather than
            // CreateQueryOver. Only the phone and main server id columns are fetched, as object
            // arrays.
            return HibernateUtil.ApplyRestrictionInSafe(phones, phoneValues => session.CreateCriteria<Guest>()
                .Add(Restrictions.Eq(IsDirtyProperty, false))
                .Add( Restrictions.InG( PhoneProperty, phoneValues ) )
                .SetProjection(
                    Projections.ProjectionList()
                        .Add(PhoneProperty)
                        .Add(MainServerIdProperty)
                )
                .List<object[]>()
                .Select(pair =>
                {
                    var phoneValue = pair[0].ToString();
                    // The id is read back through its string form. A null or unparsable value
                    // becomes a null Guid? rather than an error.
                    var hasValidAndValue = Guid.TryParse(pair[1]?.ToString(), out var value);
                    var mainServerIdValue = hasValidAndValue ? (Guid?)value : null;
                    return new KeyValuePair<string, Guid?>(phoneValue, mainServerIdValue);
                })
                .GroupBy(kv => kv.Key)
                .Select(g => new KeyValuePair<string, Guid?>(g.Key, g.FirstOrDefault().Value)));
        }
	
		public Guest GetByMainServerId( ISession session, Guid mainServerGuestId )		
		{		
			// Turns the null result of TryGetByMainServerId into an exception naming the missing
			// id.
			Guest result = TryGetByMainServerId( session, mainServerGuestId );		
			if( result == null ) throw new InvalidOperationException( string.Format( "Guest was not found by mainServerId {0}.", mainServerGuestId ) );		
			return result;		
		}	

		public Guid GetMainServerId(ISession session, Guid posGuestId)
		{
			// With no clean guest of that local id, SingleOrDefault yields the default Guid
			// instead of throwing.
			return CreateQueryOver(session).Where(Restrictions.Eq(IdProperty, posGuestId))
			                               .Select(MainServerIdProperty)
			                               .SingleOrDefault<Guid>();
		}

		public IDictionary<Guid, Guid?> GetMainServerIds(ISession session, ISet<Guid> guestIds)
		{
			// The result is keyed by local guest id. The value is null for guests not yet given a
			// main server id.
			return HibernateUtil.GetEntitiesByIds<Guest, GuestIdAndMainServerId>(CreateQueryOver(session), session, guestIds,
			                                                                     e => e.Id, "Id", true,
			                                                                     GuestIdAndMainServerIdProjection)
			                    .ToDictionary(g => g.GuestId, g => g.MainServerId);
		}

		public Guest TryGetByPhone( ISession session, string phone, bool includeDeleted = false )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );
			ICriterion criterion = Restrictions.Eq( PhoneProperty, phone );
		    // By default deleted guests are skipped; includeDeleted drops only that condition, and
		    // the dirty filter still applies.
		    if (!includeDeleted)
		    {
		        ICriterion deletedCriterion = Restrictions.Eq(IsDeletedProperty, false);

		        criterion = Restrictions.And(criterion, deletedCriterion);
		    }

			// Take(1) keeps duplicate phones from failing the single-result call, but which match
			// comes back is not ordered.
			return CreateQueryOver( session )
                .Where( criterion )
		        .Take(1)
				.SingleOrDefault();		
		}		
		
		public Guest TryGetByEmail( ISession session, string email )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );		
			// This starts from session.QueryOver rather than CreateQueryOver, so dirty and deleted
			// guests can be returned too.
			return session.QueryOver<Guest>()
			    .Where( Restrictions.Eq( EmailProperty, email ) )
				.Take(1)
				.SingleOrDefault();		
		}		
		
		public Guest GetByPhone( ISession session, string phone )		
		{		
			// Always excludes deleted guests and throws when none match.
			return TryGetByPhone( session, phone, false ) ?? throw new InvalidOperationException( "Guest was not found by phone " + phone + "." );		
		}		
		
		public void UpdateGuestName( ISession session, Guest guest, string name, string lastName )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );		
			if( guest == null ) throw new ArgumentNullException( "guest" );		
			// Only the first name is required; lastName may be null and is stored as given.
			if( name == null ) throw new ArgumentNullException( "name" );
			guest.Name = name;
			guest.LastName = lastName;
			Update( session, guest );	
			Log.Debug( string.Format( "Guest updated {0}.", guest ) );		
		}	
		
		public IList< Guid > GetAllMainServerIds( ISession session )		
		{		
			if( session == null ) throw new ArgumentNullException( "session" );		
		    // Returns ids of clean guests that already have a main server id.
		    return CreateQueryOver(session)
		        .Where(Restrictions.IsNotNull(MainServerIdProperty))
		        .Select(MainServerIdProperty)
		        .List<Guid>();
		}

		public IList<string> GetNewGuestsPhones(ISession session)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			// Phones of clean, non-deleted guests that have no main server id yet.
			return CreateQueryOver(session).Where(Restrictions.IsNull(MainServerIdProperty))
										   .And(Restrictions.Eq(IsDeletedProperty, false))
										   .Select(Projections.Property<Guest>(e => e.Phone))
										   .TransformUsing(new DistinctRootEntityResultTransformer())
										   .List<string>();
		}

		public IList<Guest> GetGuestsWithoutMainServerId(ISession session, int batchSize)		
		{		
			if( session == null )
				throw new ArgumentNullException( "session" );
			// Unlike GetNewGuestsPhones, this query does not filter out dirty rows. batchSize caps
			// how many guests one call returns.
			return session.QueryOver<Guest>()
			              .Where( Restrictions.IsNull( MainServerIdProperty ) )
			              .And( Restrictions.Eq( IsDeletedProperty, false ) )
						  .Take(batchSize)
			              .List();
		}

		public IList<GuestCategory> GetCategoriesByMask(ISession session, long categoriesMask)
		{
			// A zero mask has no bits set, so it can match no category and no query is run.
			if (categoriesMask == 0L)
				return new List<GuestCategory>(0);
		    // The bitwise criterion on the Mask column is combined with a filter that keeps only
		    // categories not marked deleted.
		    var inCriterion = HibernateUtil.GetBitwiseMultiplyCriterion("Mask", categoriesMask);
		    var isDeletedCriterion = Restrictions.Eq(CategoryIsDeletedProperty, false);
		    var criterion = Restrictions.And(inCriterion, isDeletedCriterion);
			return session.QueryOver<GuestCategory>().Where(criterion).List();
		}

	    public bool AddCategoryToMask(ISession session, Guest guest, GuestCategory category)
	    {
	        // The guest is saved only when its mask actually changed, so an unchanged mask causes
	        // no write.
	        var result = guest.TryAddCategoryToMask(category);
            if (result) Update(session, guest);
            return result;
	    }

	    public bool RemoveCategoryFromMask(ISession session, Guest guest, GuestCategory category )
        {
            var result = guest.TryRemoveCategoryFromMask(category);
	        // As with adding, the guest is persisted only on a change, here through
	        // Repositories.Guest rather than this instance.
	        if (result) Repositories.Guest.Update(session, guest);
            return result;
        }

        public override IQueryOver<Guest, Guest> CreateQueryOver(ISession session)
        {
			// Every query built from this base leaves out guests flagged dirty.
			return session.QueryOver<Guest>().Where( Restrictions.Eq( IsDirtyProperty, false ) );
		}

		protected override AbstractCriterion EntitiesToSendDisjunctionCriteria
		{
			// Tells the base repository that guests with no main server id yet are among those to
			// send.
			get { return Restrictions.IsNull( MainServerIdProperty ); }
		}

		protected override AbstractCriterion RestrictExportToMainCriteria
		{
			// Limits export to clean guests.
			get { return Restrictions.Eq( IsDirtyProperty, false ); }
		}

	    /// <summary>
	    /// Row shape for GetMainServerIds: a local guest id paired with a main server id that may
	    /// be null.
	    /// </summary>
	    private class GuestIdAndMainServerId
	    {
	        public GuestIdAndMainServerId()
	        {
	        }

	        public GuestIdAndMainServerId(Guid key, Guid? value)
	        {
	            GuestId = key;
	            MainServerId = value;
	        }

	        public Guid GuestId { get; set; }
	        public Guid? MainServerId { get; set; }
	    }
	}
}
