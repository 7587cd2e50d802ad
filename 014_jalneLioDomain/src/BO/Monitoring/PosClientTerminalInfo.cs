/*
 * Plain data holder that pairs a POS id with a terminal id and a terminal group id.
 */
using System;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosClientTerminalInfo
	{
		public Guid PosId { get; set; }
		public string TerminalId { get; set; }
		public string TerminalGroupId { get; set; }
	}
}
