using System;
using System.Threading.Tasks;

namespace jalneLio.Base.Configuration.Quartz
{
	/// <summary>
	/// Waits for an asynchronous Quartz call from synchronous code without taking the caller's
	/// synchronization context.
	/// </summary>
	internal static class AsyncHelper
	{
		public static T RunSync<T>(Func<Task<T>> func)
		{
			return Task.Run(func).GetAwaiter().GetResult();
		}
	}
}
