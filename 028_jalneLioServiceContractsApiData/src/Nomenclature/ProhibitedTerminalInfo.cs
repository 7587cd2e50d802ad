/*
 * Names one terminal by its Guid, serialized under the key terminalId.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProhibitedTerminalInfo
	{
		[DataMember(Name = "terminalId")]
		public Guid TerminalID { get; set; }
	}
}
