using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
	/// <summary>
	/// Базовый класс запроса для синхронизации, содержащий CorrelationId
	/// </summary>
	[DataContract]
	public abstract class BaseCorrelationIdRequest : ICorrelationId
	{
		/// <summary>
		/// ID запроса, который объединяет несколько запросов для неделимой операции (например, <see cref="UniformSynchronizeRequest"/>).
		/// </summary>
		[IgnoreMember]
		public abstract Guid CorrelationId { get; protected set; }

		/// <summary>
		/// Сгенерировать новый <see cref="CorrelationId"/>
		/// </summary>
		public void ResetCorrelationId()
		{
			// Each call replaces the id with a new random Guid, which separates this request from
			// any operation it was previously grouped with.
			CorrelationId = Guid.NewGuid();
		}
	}
}
