using System.Linq;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2 {
	/// <summary>Кэширующий DAO для общей навигации в контейнер HeavyOperationsSettings.</summary>
	public class HeavyOperationsSettingsDAL : DAL<CachedHeavyOperationsSettings, HeavyOperationsSettings> {

		internal HeavyOperationsSettingsDAL(ISessionManager sessionManager, ICacheConsistencyManager<HeavyOperationsSettings, CachedHeavyOperationsSettings> consistencyManager) :
				base(sessionManager, Repositories.HeavyOperationsSettings, consistencyManager) {
		} // ctor



		protected override void Reindex() {
			// Дополнительные действия.
			ReindexCustom();
		} // Reindex


		#region Custom section

		/// <summary>Блокированы ли отправка Firebase Data Messages и запись в джарничку операций с гостями, бонусными программами, маркетинговыми кампаниями?</summary>
		public bool IsGlobalPushesBlocked {
			get {
				using (EnterReadMode()) {
					return isGlobalPushesBlocked;
				}
			}
		} // IsGlobalPushesBlocked


		/// <summary>
		/// The flag is computed once per reindex, so the property getter stays cheap and reflects
		/// only the last reindex.
		/// </summary>
		protected override void ReindexCustom() {
			base.ReindexCustom();
			isGlobalPushesBlocked = EvalGlobalPushesBlocked();
		} // ReindexCustom


		private bool EvalGlobalPushesBlocked() {
			// Exactly one settings row is expected; zero or several rows both mean nothing is
			// blocked globally.
			var settings = Cache.Values.ToArray();
			if (settings.Length != 1) {
				// Пока не определились, считаем, что ничего глобально не блокировано.
				return false;
			}
			return settings[0].BlockedNotifications.IsAnyPushBlocked();
		} // EvalGlobalPushesBlocked


		private bool isGlobalPushesBlocked = false;

		#endregion

	} // class HeavyOperationsSettingsDAL
} // namespace
