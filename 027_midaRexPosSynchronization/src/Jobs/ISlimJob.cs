/*
 * Defines a minimal job contract whose context supplies the refire count, job name and a
 * cancellation token, plus a logged-parameter key.
 */
using System.Threading;
using Quartz;

namespace midaRex.Pos.Synchronization.Jobs
{
	public interface ISlimJobExecutionContext
	{
		int RefireCount { get; }
		string JobName { get; }
		CancellationToken CancellationToken { get; }
	}

	public interface ISlimJob
	{
		void Execute(ISlimJobExecutionContext context);
	}

	public enum JobLoggedParams
	{
		Attempt = 1
	}
}
