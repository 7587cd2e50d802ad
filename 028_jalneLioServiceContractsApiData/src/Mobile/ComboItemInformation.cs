/*
 * Combo record holding the combo id, its source id and its group id, which only the constructor or
 * a serializer can set.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "comboItemInformation")]
	public class ComboItemInformation
	{
		/// <summary>
		/// The sourceId argument is stored as ComboSourceId.
		/// </summary>
		public ComboItemInformation(Guid comboId, Guid sourceId, Guid groupId)
		{
            ComboId = comboId;
            ComboSourceId = sourceId;
            GroupId = groupId;
		}

		/// <summary>
		/// No IsRequired is set, so a missing id deserializes as Guid.Empty.
		/// </summary>
		[DataMember(Name = "comboId")]
		public Guid ComboId { get; private set; }

		[DataMember(Name = "comboSourceId")]
		public Guid ComboSourceId { get; private set; }

		[DataMember(Name = "groupId")]
		public Guid GroupId { get; private set; }
	}
}
