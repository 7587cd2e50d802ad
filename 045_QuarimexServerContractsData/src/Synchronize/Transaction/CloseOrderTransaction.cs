/*
 * Marks an order as closed, with an optional total and an optional terminal group id that defaults
 * to null.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class CloseOrderTransaction : Transaction
	{
		public CloseOrderTransaction(Guid id, Guid orderId, DateTimeOffset createdOn, decimal sum, Guid? terminalGroupId = null) 
			: base(id, createdOn, terminalGroupId)
		{
			OrderId = orderId;
			Sum = sum;
		}

		public CloseOrderTransaction()
		{
		}

		/// <summary>
		/// Nullable on the wire even though the constructor always supplies a value; the
		/// parameterless constructor leaves it null.
		/// </summary>
		[DataMember(Name = "sum")]
		public decimal? Sum { get; set; }
	}
}
