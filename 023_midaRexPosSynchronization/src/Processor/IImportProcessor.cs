using NHibernate;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using jalneLio.Common.Enums;
using midaRex.Pos.Synchronization.Clients;
namespace midaRex.Pos.Synchronization.Processor
{
	public interface IImportProcessor
	{
        /// <summary>
        /// Проверяет что не изменилась организация, к которой мы подключены
        /// </summary>
        /// <returns>Если организация изменилась - возвращаем true</returns>
        bool IsOrganizationChanged(SynchronizeSettingsResponse settings);
        
        /// <summary>
        /// Обработать ответ от сервера 
        /// </summary>
        void ProcessResponse(UniformSynchronizeResponse response, PosSyncMode? posSyncMode);

        /// <summary>
        /// Сохранить сущности клиентов в базу данных
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="entities">Сущности клиентов</param>
        /// <param name="result">Результат обработки</param>
        void SaveEntitiesToDatabase(ISession session, BatchedSynchronizeResponse entities, ImportProcessor.ProcessResult result, PosSyncMode posSyncMode, bool skipUnconfirmedGuests);
    }
}
