using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data;
using NHibernate;
using Organization = jalneLio.Domain.BO.Organization;
using Network = jalneLio.Domain.BO.Network;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Card storage for guests; a card belongs to a company, and the repository also moves cards
	/// into a network and syncs them to the POS in batches.
	/// </summary>
	public interface IMagnetCardRepository : IMergedToNetworkRepository<MagnetCard>, ICompanySyncRepository<MagnetCardForPos, BatchedEntitiesInfo>
	{
		/// <summary>
		/// Returns every card of the company, deleted ones included, since this method has no flag
		/// to leave them out; use GetNotDeletedByCompany for live cards only.
		/// </summary>
		[NotNull] IList<MagnetCard> GetByCompany([NotNull] ISession session, [NotNull] ICompany company);

		/// <summary>
		/// Same as the overload above, but by company id, so no company entity needs to be loaded
		/// first.
		/// </summary>
		[NotNull] IList<MagnetCard> GetByCompany([NotNull] ISession session, short companyId);

		/// <summary>
		/// Deleted cards are left out unless includeDeleted is true.
		/// </summary>
		[NotNull]
		IList<MagnetCard> GetBySpecificLoginInfo([NotNull] ISession session, [NotNull] SpecificLoginInfo specificLoginInfo, bool includeDeleted = false);

		/// <summary>
		/// A null magnetCardType means cards of every type are returned.
		/// </summary>
		[NotNull]
		IList<MagnetCard> GetBySpecificLoginInfo([NotNull] ISession session, Guid specificLoginId, bool includeDeleted = false, MagnetCardType? magnetCardType = null);

		/// <summary>
		/// Lookup by the private login rather than by the guest's company-specific login.
		/// </summary>
		[NotNull]
		IList<MagnetCard> GetByPrivateLoginInfo([NotNull] ISession session, [NotNull] JalneLioPrivateLoginInfo privateLoginInfo, bool includeDeleted = false);

		/// <summary>
		/// Returns only track strings, with no card entities; deleted cards are left out unless
		/// includeDeleted is true.
		/// </summary>
		[NotNull]
		IList<string> GetTracksBySpecificLogin([NotNull] ISession session, Guid specificLoginId, bool includeDeleted = false);
		
		/// <summary>
		/// A null id adds a new card; a given id updates that card. Track and card number must not
		/// be null.
		/// </summary>
		[NotNull]
		MagnetCard AddOrUpdateMagnetCard([NotNull] ISession session, Guid? id, [NotNull] SpecificLoginInfo specificLoginInfo, [NotNull] string track, [NotNull] string cardNumber, bool isDeleted, DateTime? validToDate, MagnetCardType type);

		/// <summary>
		/// Adds or updates cards for many guests in one call, keyed by the guest's login.
		/// </summary>
		void BulkAddOrUpdateMagnetCards(ISession session, Dictionary<SpecificLoginInfo, List<MagnetCardInfo>> cardsByGuests);

		/// <returns>Последняя ревизия трека</returns>
		MagnetCard AddMagnetCard([NotNull] ISession session, [NotNull] SpecificLoginInfo specificLoginInfo, [NotNull] string track,
			[NotNull] string cardNumber, bool isDeleted, DateTime? validToDate, MagnetCardType type);

		/// <summary>
		/// The card entity must already be loaded in the same session.
		/// </summary>
		void DeleteMagnetCard([NotNull] ISession session, [NotNull] MagnetCard cardToDelete);

		/// <summary>
		/// Восстанавливает существующий трек, привязанный к этой SLI/гостю.
		/// ВНИМАНИЕ! Метод НЕ проводит проверку, гость уже мог ПОЛУЧИТЬ другой трек! Данный случай мы НЕ обрабатываем.
		/// В случае, если трек на пос клиенте: система пос клиентов должна разобраться с ним: два случая:
		/// 1) конфликт появился на пос-клиенте. решается с помощью TakeReplace настройки карты.
		/// 2) конфликт появился на сервере, т.к. мы попробовали привязать трек гостю.
		/// </summary>
		void RestoreMagnetCardWithoutCheck([NotNull] ISession session, [NotNull] MagnetCard cardToRestore);

		/// <summary>
		/// Восстанавливает существующий трек, привязанный к этой SLI/гостю.
		/// Если уже есть привязанный к гостю трек, который можно восстановить, бросает исключение.
		/// В случае, если трек на пос клиенте: система пос клиентов должна разобраться с ним: два случая:
		/// 1) конфликт появился на пос-клиенте. решается с помощью TakeReplace настройки карты.
		/// 2) конфликт появился на сервере, т.к. мы попробовали привязать трек гостю.
		/// </summary>
		void RestoreMagnetCardWithCheck(ISession session, MagnetCard magnetCard, SpecificLoginInfo sli, Company company);

		/// <summary>
		/// Finds a card that is not deleted by its printed number within one organization or
		/// network; the result may be null when nothing matches.
		/// </summary>
		MagnetCard TryGetNotDeletedByNumber(ISession session, string cardNumber, OrganizationOrNetwork organizationOrNetwork);

		/// <summary>
		/// Finds a card that is not deleted by its track within one organization or network; the
		/// result may be null when nothing matches.
		/// </summary>
		MagnetCard TryGetNotDeletedByTrack(ISession session, [NotNull] string cardTrack, OrganizationOrNetwork organizationOrNetwork);

		/// <summary>
		/// Company-id variant of the track lookup; returns null when no live card has this track.
		/// </summary>
		[CanBeNull]
		MagnetCard TryGetNotDeletedByTrack(ISession session, [NotNull] string cardTrack, short companyId);

		/// <summary>
		/// Only cards that are not deleted, unlike GetByCompany.
		/// </summary>
		[NotNull]
		IList<MagnetCard> GetNotDeletedByCompany(ISession session, short companyId);

		/// <summary>
		/// Variant that takes the organization and the network separately instead of an
		/// OrganizationOrNetwork.
		/// </summary>
		MagnetCard TryGetNotDeletedByNumber(ISession session, string cardNumber, Organization organization, Network network);

		/// <summary>
		/// Variant that takes the organization and the network separately instead of an
		/// OrganizationOrNetwork.
		/// </summary>
		MagnetCard TryGetNotDeletedByTrack(ISession session, string cardTrack, Organization organization, Network network);

		/// <summary>
		/// Возвращает карты с непустым трэком, привязанные к гостям
		/// </summary>
		/// <returns>Список карт</returns>
		IList<MagnetCard> GetMagnetCardsBySpecificLogins(ISession session, ISet<Guid> specificLoginIds, OrganizationOrNetwork organizationOrNetwork);

		/// <summary>
		/// Возвращает карты с непустым трэком, привязанные к гостям
		/// </summary>
		/// <returns>Список карт</returns>
		IList<MagnetCard> GetMagnetCardsBySpecificLogins(ISession session, ISet<Guid> specificLoginIds, bool includeDeleted = false);

		/// <summary>
		/// В отличии от <see cref="GetMagnetCardsBySpecificLogins(ISession,System.Collections.Generic.ISet{System.Guid},jalneLio.Domain.BO.OrganizationOrNetwork)"/> ищет только активные карты и только с <see cref="MagnetCardType.Active"/>
		/// </summary>
		/// <param name="session">Сессия БД</param>
		/// <param name="specificLoginIds">Список SLI гостей</param>
		/// <param name="company">Компания</param>
		IList<MagnetCard> GetRestorableMagnetCardsBySpecificLogins(ISession session, ICollection<Guid> specificLoginIds, ICompany company);

		/// <summary>
		/// Метод возвращает коллекцию SLI гостей, у которых найдены "клоны" по трэкам карт.
		/// При этом оригиналы карт можно извлечь из повторно запрошенного контекста
		/// </summary>
		/// <param name="session">Сессия БД</param>
		/// <param name="oldCompany">Комания откуда переезжаем</param>
		/// <param name="newCompany">Комания куда переезжаем</param>
		/// <returns>Список пар SLI гостей конфликтующих при переезде из компании А в компанию Б </returns>
		[NotNull]
		IList<GuestTrackConflict> GetGuestsWithTrackConflicts(ISession session, ICompany oldCompany, ICompany newCompany);

		/// <summary>
		/// Метод возвращает коллекцию SLI гостей, у которых найдены "клоны" по трэкам карт +
		/// является анонимами
		/// </summary>
		/// <param name="session">Сессия БД</param>
		/// <param name="oldCompany">Комания откуда переезжаем</param>
		/// <param name="newCompany">Комания куда переезжаем</param>
		/// <param name="maxConflicts">Количество возвращаемых конфликтов</param>
		/// <returns>Список пар SLI гостей конфликтующих при переезде из компании А в компанию Б</returns>
		[NotNull]
		IList<AnonymousGuestTrackConflict> GetAnonymousGuestsWithTrackConflicts(ISession session, ICompany oldCompany, ICompany newCompany, int? maxConflicts = null);

		/// <summary>
		/// Метод возвращает коллекцию SLI гостей, у которых найдены "клоны" по трэкам карт И телефонам
		/// </summary>
		/// <param name="session">Сессия БД</param>
		/// <param name="oldCompany">Комания откуда переезжаем</param>
		/// <param name="newCompany">Комания куда переезжаем</param>
		/// <param name="maxConflicts">Количество возвращаемых конфликтов</param>
		/// <returns>Список пар SLI гостей конфликтующих при переезде из компании А в компанию Б</returns>
		[NotNull]
		IList<GuestTrackConflict> GetGuestsWithTrackAndPhonesConflicts(ISession session, ICompany oldCompany, ICompany newCompany, int? maxConflicts = null);

		/// <summary>
		/// Cards whose validity period has ended, across all companies, since no company filter is
		/// taken.
		/// </summary>
		[NotNull]
		IList<ExpiredMagnetCard> GetExpiredMagnetCards(ISession session);

		/// <summary>
		/// Помечает карты как удаленные, которые не содержат переданные SpecificLoginId
		/// </summary>
		/// <param name="session">Сессия, необходимая для доступа к DAL</param>
		/// <param name="companyId">Компания</param>
		/// <param name="specificLoginInfoIds">Список айди SpecificLoginInfo</param>
		/// <param name="revision">Ревизия компании, проставляется в случае изменения записей</param>
		/// <returns>Количество обновленных записей</returns>
		int MarkAsDeleted(ISession session, short companyId, ICollection<Guid> specificLoginInfoIds, long? revision = null);

		/// <summary>
		/// Восстанавливает карты, у которых в поле IsDeleted стоит true, а их SpecificLoginId содержится в переданном списке
		/// </summary>
		/// <param name="session">Сессия, необходимая для доступа к DAL</param>
		/// <param name="companyId">Компания</param>
		/// <param name="specificLoginInfoIds">Список айди SpecificLoginInfo</param>
		/// <param name="revision">Ревизия компании, проставляется в случае изменения записей</param>
		/// <returns>Количество обновленных записей</returns>
		int RestoreSafe(ISession session, short companyId, ICollection<Guid> specificLoginInfoIds, long? revision = null);

		/// <summary>
		/// Пытается найти гостя по его трэку среди всех активных, не удаленных карт.
		/// </summary>
		[CanBeNull]
		SpecificLoginInfo TryGetSliByTrack(ISession session, [NotNull] string cardTrack, [NotNull] ICompany company);

		/// <summary>
		/// Company-id variant; returns null when no live, active card has this track.
		/// </summary>
		[CanBeNull]
		SpecificLoginInfo TryGetSliByTrack(ISession session, [NotNull] string cardTrack, short companyId);

		/// <summary>
		/// Returns only the guest's login id, so no guest entity has to be loaded.
		/// </summary>
		Guid? TryGetSliIdByTrack(ISession session, [NotNull] string cardTrack, short companyId);

		/// <summary>
		/// Returns the id of the guest's login entry instead of the company-specific login.
		/// </summary>
		Guid? TryGetLoginEntryIdByTrack(ISession session, [NotNull] string cardTrack, short companyId);

		/// <summary>
		/// Пытается найти тех гостей по номеру карты среди всех активных, не удаленных карт.
		/// </summary>
		[NotNull]
		IList<SpecificLoginInfo> GetGuestsByNumber(ISession session, [NotNull] string cardNumber, [NotNull] ICompany company);

		/// <summary>
		/// Пытается найти гостя совладающего хоть одной активной, не удаленной карты переданному номеру .
		/// Если найдет больше одного - бросит исключение
		/// </summary>
		[CanBeNull]
		SpecificLoginInfo TryGetSliByNumber(ISession session, [NotNull] string cardNumber, [NotNull] ICompany company);

		/// <summary>
		/// Пытается найти гостя совладающего хоть одной активной, не удаленной карты переданному номеру .
		/// Если найдет больше одного - бросит исключение
		/// </summary>
		[CanBeNull]
		SpecificLoginInfo TryGetSliByNumber(ISession session, [NotNull] string cardNumber, short companyId);
	}
}
