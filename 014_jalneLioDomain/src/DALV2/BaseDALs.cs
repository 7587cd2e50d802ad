using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Holds raw setting JSON by name and, for the names given at construction, the parsed sets of
	/// company ids built once up front.
	/// </summary>
	internal sealed class SettingsStorage
	{
		public IReadOnlyDictionary<string, string> Settings { get; }
		public IReadOnlyDictionary<string, HashSet<short>> CompanyIdsDictionary { get; }

		public SettingsStorage() : this(new Dictionary<string, string>())
		{
		}

		public SettingsStorage(IReadOnlyDictionary<string, string> settings, params string[] names)
		{
			Settings = settings;
			// Only the names passed here can later be checked with IsCompanyIdInList; any other
			// name throws there.
			CompanyIdsDictionary = names.ToDictionarySafe(name => name, GetCompanyIdsSafe);
		}

		/// <summary>
		/// Never throws: a missing setting or any parse failure gives an empty set, so a malformed
		/// list behaves as if no company is listed.
		/// </summary>
		public HashSet<short> GetCompanyIdsSafe(string settingName)
		{
			try
			{
				if (!Settings.TryGetValue(settingName, out var jsonValue))
				{
					return new HashSet<short>();
				}

				// The stored value is a JSON string that itself holds the id list, so it is
				// unwrapped to a string before splitting into short ids.
				return jsonValue.FromJson<string>().ToInt16Enumeration().ToHashSetOrEmpty();
			}
			catch
			{
			}

			return new HashSet<short>();
		}

		/// <summary>
		/// Проверяет, что компания с CompanyId есть в списке из настройки settingName.
		/// </summary>
		/// <param name="settingName">Имя настройки.</param>
		/// <param name="companyId">Id компании.</param>
		/// <returns>true, если компания есть в списке; иначе - false.</returns>
		/// <exception cref="ArgumentException">Если задано неправильное имя настройки.</exception>
		public bool IsCompanyIdInList(string settingName, short companyId)
		{
			// An unknown name is reported instead of returning false, so that a typo in a setting
			// name is not silently read as "company not listed".
			if (!CompanyIdsDictionary.TryGetValue(settingName, out var companyIds))
			{
				throw new ArgumentException($"Unknown setting name '{settingName}'.");
			}

			return companyIds.Contains(companyId);
		}

		/// <summary>
		/// Получает значение настройки settingName безопасно.
		/// Используется, когда нет возможности тестировать значение
		/// и есть вероятность того, что тип в БД не соответствует T.
		/// </summary>
		/// <typeparam name="T">Тип настройки.</typeparam>
		/// <param name="settingName">Имя настройки.</param>
		/// <param name="defaultValue">Значение по умолчанию.</param>
		/// <param name="logger">Для логирования ошибок.</param>
		public T GetValueFromJsonSafe<T>(string settingName, T defaultValue, ILog logger)
		{
			if (Settings.TryGetValue(settingName, out var json))
			{
				try
				{
					// A stored null gives the default, but whatever FromJsonOrDefault returns is
					// passed through unchanged.
					return json == null ? defaultValue : json.FromJsonOrDefault<T>();
				}
				catch (Exception ex)
				{
					logger.Error($"Failed to read setting {settingName}. Using default value.", ex);
				}
			}

			return defaultValue;
		}
	}

	/// <summary>
	/// DAL for an entity with the short identifier, like company and client segment.
	/// </summary>
	/// <typeparam name="T">Cached entity type.</typeparam>
	/// <typeparam name="TBase">Entity type.</typeparam>
	public abstract class ShortDAL<T, TBase> : DAL<T, TBase>
		where T : CachedEntity<TBase>
		where TBase : class, IEntity
	{
		/// <summary>
		/// Kept as its own field because the base class only sees the general consistency manager,
		/// while CachingStartDate comes from the partial one.
		/// </summary>
		private readonly IPartialConsistencyManager<TBase, T> partialConsistencyManager;

		protected abstract IReadOnlyList<Guid> GetOldEntitiesIds();

		protected DateTimeOffset? CachingStartDate => this.partialConsistencyManager.CachingStartDate;

		/// <summary>
		/// Dates of cached entities grouped by company id, used to count entities in a date range
		/// without going to the database.
		/// </summary>
		protected Dictionary<short, List<DateTimeOffset>> EntityDatesByCompany = new Dictionary<short, List<DateTimeOffset>>();

		protected ShortDAL(ISessionManager sessionManager, IReadonlyRepository<TBase> baseRepository, IPartialConsistencyManager<TBase, T> consistencyManager)
			: base(sessionManager, baseRepository, consistencyManager)
		{
			this.partialConsistencyManager = consistencyManager;
		}

		public int? CountBetweenDates(short companyId, DateTimeOffset from, DateTimeOffset to)
		{
			// The cache only covers dates from CachingStartDate onward, so an earlier start
			// returns null and the caller must count elsewhere. When CachingStartDate is null the
			// comparison is false and the cache is used.
			if (from < this.CachingStartDate)
			{
				return null;
			}

			using (EnterReadMode())
			{
				var entityDates = this.EntityDatesByCompany.GetValueOrDefault(companyId);
				// A company with no cached dates counts as 0, not null. Both ends of the range are
				// inclusive.
				return entityDates?.Count(d => from <= d && d <= to) ?? 0;
			}
		}

		public async Task<int?> CountBetweenDatesAsync(short companyId, DateTimeOffset from, DateTimeOffset to)
		{
			if (from < this.CachingStartDate)
			{
				return null;
			}

			using (await EnterReadModeAsync())
			{
				var entityDates = this.EntityDatesByCompany.GetValueOrDefault(companyId);
				return entityDates?.Count(d => from <= d && d <= to) ?? 0;
			}
		}

		protected override void ReindexCustom()
		{
			base.ReindexCustom();
			// After the base reindex, entities reported as old by the subclass are dropped from
			// the cache.
			this.RemoveByIds(this.GetOldEntitiesIds());
		}
	}

	/// <summary>
	/// Результат верификации
	/// </summary>
	public struct VerificationResult
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public VerificationResult(bool isVerified, long dbCount, long updatedEntitiesCount)
		{
			IsVerified = isVerified;
			DbCount = dbCount;
			UpdatedEntitiesCount = updatedEntitiesCount;
		}
		
		/// <summary>
		/// Свойство, идентифицирующее верификацию
		/// </summary>
		public bool IsVerified { get; }

		/// <summary>
		/// Счетчик в БД
		/// </summary>
		public long DbCount { get; }

		/// <summary>
		/// Количество обновленных сущностей
		/// </summary>
		public long UpdatedEntitiesCount { get; }
	}
}
