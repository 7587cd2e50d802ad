/*
 * Persisted JSON payload attached to a scheduled task, with a processing status and free-form info
 * set after processing. Two readers parse the payload: DeserializeData turns a serialization
 * failure into a business exception that carries the messages the caller supplies, while
 * DeserializeDataOrGetNull logs the failure when given a log and returns null.
 */
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using System.Runtime.Serialization;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.ScheduledTask
{
	public class ScheduledTaskData : BaseGenericEntity<long>
	{
		public ScheduledTaskData(int taskId, [NotNull] string data)
		{
			TaskId = taskId;
			Data = data;
			// New data is marked None until processing code sets Result.
			Result = ScheduledTaskDataProcessingResult.None;
		}

		protected ScheduledTaskData()
		{
		}

		/// <summary>
		/// Ссылка на задачу, в рамках которой происходила обработка данных.
		/// </summary>
		public virtual int TaskId
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Данные.
		/// </summary>
		public virtual string Data
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Результат обработки данных, в виде эдакого статуса.
		/// </summary>
		public virtual ScheduledTaskDataProcessingResult Result
		{
			get;
			set;
		}

		/// <summary>
		/// Дополнительная информация обработки данных.
		/// </summary>
		public virtual string ProcessingInfo
		{
			get;
			set;
		}

		public virtual T DeserializeData<T>([CanBeNull] ILog log, [NotNull] string errorMessage, [NotNull] string endUserMessage) where T : class
		{
			try
			{
				return Data.FromJson<T>();
			}
			catch (SerializationException ex)
			{
				if (log != null)
				{
					log.Error($"Can't deserialize data to type {typeof(T).Name}. Task id: {TaskId}, TaskData id: {Id}, Data: {Data.Cut(1000)}.", ex);
				}

				// Only SerializationException is caught and wrapped, with the original as the
				// inner exception; any other exception from FromJson passes through unchanged.
				throw new BusinessProcessException(errorMessage, endUserMessage, ex);
			}
		}

		public virtual T DeserializeDataOrGetNull<T>([CanBeNull] ILog log = null) where T : class
		{
			try
			{
				return Data.FromJson<T>();
			}
			catch (SerializationException ex)
			{
				log?.Error($"Can't deserialize data to type {typeof(T).Name}. Task id: {TaskId}, TaskData id: {Id}, Data: {Data.Cut(1000)}.", ex);
			}

			// Reached only after a caught SerializationException; with a null log the failure is
			// not recorded anywhere.
			return null;
		}

		#region Overrides of AbstractEntity

		/// <summary>Ничего</summary>
		public override void GenerateIdIfEmpty()
		{
		}

		#endregion
	}
}
