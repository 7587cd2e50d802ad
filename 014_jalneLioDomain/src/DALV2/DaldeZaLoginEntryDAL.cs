using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2 {

	/// <summary>Кэширующий DAO для общей навигации в контейнер UserCredentials.</summary>
	public class DaldeZaLoginEntryDAL : DAL<CachedDaldeZaLoginEntry, DaldeZaLoginEntry> {

		// UserName индекс.
		private Dictionary<string, CachedDaldeZaLoginEntry> UserNameIndex = new Dictionary<string, CachedDaldeZaLoginEntry>();

		internal DaldeZaLoginEntryDAL(ISessionManager sessionManager, ICacheConsistencyManager<DaldeZaLoginEntry, CachedDaldeZaLoginEntry> consistencyManager) :
				base(sessionManager, Repositories.DaldeZaLoginEntry, consistencyManager) {
		} // ctor



		/// <summary>
		/// ToDictionary throws on duplicate user names, so UserName must be unique across cached
		/// entries; a null UserName also throws here.
		/// </summary>
		protected override void Reindex() {
			// Индекс значений общей навигации UserName.
			UserNameIndex = Cache.Values.ToDictionary(e => e.UserName);
			// Дополнительные действия.
			ReindexCustom();
		} // Reindex


		#region UserName

		/// <summary>Возвращает экземпляр, связанный с заданным значением UserName</summary>
		public CachedDaldeZaLoginEntry TryGetByUserName(string key) {
			using (EnterReadMode()) {
				// Lookup uses the default case-sensitive string comparer; a null key throws.
				return UserNameIndex.TryGetValue(key, out var value) ? value : null;
			}
		}


		/// <summary>Выполняет поиск экземпляра, связанного с заданным значением UserName и вместе с результатом поиска возвращает значение, которое показывает, был ли найден заданных ключ. Без необходимости блокировать.</summary>
		public bool TryGetByUserName(string key, out CachedDaldeZaLoginEntry value) {
			using (EnterReadMode()) {
				return UserNameIndex.TryGetValue(key, out value);
			}
		}


		/// <summary>Возвращает экземпляр, связанный с заданным значением UserName</summary>
		/// <exception cref="InvalidOperationException">Исключение выбрасывается, если не удается найти элемент</exception>
		public CachedDaldeZaLoginEntry GetByUserName(string key) {
			// Acquires the read lock via TryGetByUserName; the lock is released before throwing.
			return TryGetByUserName(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedDaldeZaLoginEntry)}' not found by UserName = '{key}'.");
		}



		/// <summary>Проверяет наличие хотя бы одного экземпляра, связанного с заданным значением UserName.</summary>
		public bool ExistsByUserName(string key) {
			using (EnterReadMode()) {
				return UserNameIndex.ContainsKey(key);
			}
		}

		#region Async

		/// <summary>Возвращает экземпляр, связанный с заданным значением UserName асинхронно</summary>
		public async Task<CachedDaldeZaLoginEntry> TryGetByUserNameAsync(string key) {
			using (await EnterReadModeAsync()) {
				return UserNameIndex.TryGetValue(key, out var value) ? value : null;
			}
		}


		/// <summary>Возвращает экземпляр, связанный с заданным значением UserName асинхронно</summary>
		/// <exception cref="InvalidOperationException">Исключение выбрасывается, если не удается найти элемент</exception>
		public async Task<CachedDaldeZaLoginEntry> GetByUserNameAsync(string key) {
			return await TryGetByUserNameAsync(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedDaldeZaLoginEntry)}' not found by UserName = '{key}'.");
		}


		/// <summary>Проверяет наличие хотя бы одного экземпляра, связанного с заданным значением UserName.</summary>
		public async Task<bool> ExistsByUserNameAsync(string key) {
			using (await EnterReadModeAsync()) {
				return UserNameIndex.ContainsKey(key);
			}
		}

		#endregion

		#endregion

		#region Custom section

		public IList<string> GetAllUserNames() {
			using (EnterReadMode()) {
				// Copies the keys under the lock so callers get a snapshot independent of later
				// reindexes.
				return UserNameIndex.Keys.ToList();
			}
		}


		#endregion

	} // class DaldeZaLoginEntryDAL
} // namespace
