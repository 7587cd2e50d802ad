/*
 * An exception that carries a settable flag for rerunning immediately.
 */
using System;

namespace midaRex.Pos.Synchronization.Jobs
{
	public class JobExecutionException : Exception
	{
		public bool RefireImmediately { get; set; }
	}
}
