using jalneLio.Common.Converter;
using jalneLio.Common.Enums;
using System;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// The attribute binds this contract to its implementing type PosServerState; renaming or
	/// moving that type must keep the two in step.
	/// </summary>
	[ContractImplementedBy(typeof(BO.Monitoring.PosServerState))]
	public interface IPosServerState
	{
		/// <summary>
		/// »дентификатор записи
		/// </summary>
		Guid Id { get; }

		/// <summary>
		/// ¬рем€ последнего обнаружени€ ошибки синхронизации
		/// </summary>
		DateTime? LastSyncErrorExchangeTime { get; }

		/// <summary>
		/// ѕоследнее врем€ синхронизации
		/// </summary>
		/// <remarks>
		/// <see cref="LastSyncSuccessExchangeTime"/> не вли€ет на выбор POS
		/// дла отправки синхронизируемой транзакции. 
		/// Ёто позвол€ет верно определить занимает ли синхронизации это POS.
		/// </remarks>
		DateTime? LastSyncExchangeTime { get; }

		/// <summary>
		/// ѕоследнее врем€ успешной синхронизации
		/// </summary>
		DateTime? LastSyncSuccessExchangeTime { get; }

		/// <summary>
		/// »дентификатор POS'а
		/// </summary>
		Guid PosId { get; }

		/// <summary>
		/// ѕриоритет синхронизаций
		/// </summary>
		RequestPriority SyncPriority { get; }
	}
}
