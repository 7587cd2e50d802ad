/*
 * Guest access: load and save by id, resolve guest ids from card numbers, fetch a settlement for a
 * date, and search by phone, email, card number, card track or aggregate criteria.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using jalneLio.Common.Domain.Search;
using jalneLio.Common.Domain.Search.SearchCriteria;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IGuestRepository
	{
		Guest Get(Guid id);

		IEnumerable<GuestIdWithCard> GetGuestIdByCard(IReadOnlyCollection<string> cardNumbers);

		Settlement GetSettlement(Guest guest, DateTime date);

		void Save(Guest entity);

		/// <summary>
		/// The single-value finders skip deleted guests unless findDeleted is passed as true.
		/// </summary>
		GuestSearchData FindByPhone(string phone, bool findDeleted = false);

		GuestSearchData FindByEmail(string email, bool findDeleted = false);

		GuestSearchData FindByMagnetCardNumber(string number, bool findDeleted = false);

		GuestSearchData FindByMagnetCardTrack(string track, bool findDeleted = false);

		IList<GuestSearchData> FindByCriteria(AggregateGuestSearchCriteria criteria);

		/// <summary>
		/// Paged variant of FindByCriteria; Count takes the same criteria without paging.
		/// </summary>
		IList<GuestSearchData> FindByCriteria(AggregateGuestSearchCriteria criteria, PagingCriteria paging);

		int Count(AggregateGuestSearchCriteria criteria);

		IList<MagnetCard> FindMagnetCardsByGuest(Guest guest);
	}
}
