/*
 * A data contract pairing a mask string with an id and a deletion flag.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class CardMask
	{
		public CardMask()
		{
		}

		/// <summary>
		/// Lets callers build a populated mask in one step.
		/// </summary>
		public CardMask(Guid id, string mask, bool isDeleted)
		{
			Id = id;
			Mask = mask;
			IsDeleted = isDeleted;
		}

		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }
		[DataMember(IsRequired = true)]
		public string Mask { get; set; }
		[DataMember(IsRequired = true)]
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Leaves out IsDeleted, so a deleted mask prints the same as a live one.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Id:{0}, Mask:{1}", Id, Mask);
		}
	}
}
