/*
 * A serializable combo category made of an id, a name and a deletion flag.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class ComboCategory
	{
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Prints only Id and Name and leaves out IsDeleted.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Id:{0}, Name:{1}", Id, Name);
		}
	}
}
