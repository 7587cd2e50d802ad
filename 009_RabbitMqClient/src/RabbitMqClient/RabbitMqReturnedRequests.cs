using System;
using System.Collections.Concurrent;

namespace RabbitMqClient
{
	/// <summary>
	/// Process-wide registry linking an in-flight request's correlation id to its response waiter, so
	/// that a <see cref="RabbitMqMessageReturnedException"/> raised for a returned request can reach
	/// the exact waiter that owns the request.
	///
	/// A waiter registers while it waits and removes itself by disposing the returned registration;
	/// removal only drops the entry if it still belongs to the same waiter.
	/// </summary>
	internal static class RabbitMqReturnedRequests
	{
		private static readonly ConcurrentDictionary<string, IReturnedRequestAwaiter> AwaitingRequests
			= new ConcurrentDictionary<string, IReturnedRequestAwaiter>();

		public static IDisposable Await(string correlationId, IReturnedRequestAwaiter awaiter)
		{
			// Requests without a correlation id cannot be matched, so they get a shared no-op
			// registration.
			if (string.IsNullOrEmpty(correlationId)) return Registration.None;

			// A later waiter with the same id replaces the earlier one, which then no longer
			// receives returns.
			AwaitingRequests[correlationId] = awaiter;
			return new Registration(correlationId, awaiter);
		}

		public static void OnReturned(string correlationId, RabbitMqMessageReturnedException exception)
		{
			if (string.IsNullOrEmpty(correlationId)) return;

			IReturnedRequestAwaiter awaiter;
			if (AwaitingRequests.TryGetValue(correlationId, out awaiter))
			{
				// FailWith runs on the thread delivering the return, and may run after the waiter
				// has finished but before it disposed its registration.
				awaiter.FailWith(exception);
			}
		}

		sealed class Registration : IDisposable
		{
			public static readonly Registration None = new Registration(null, null);

			private readonly string correlationId;
			private readonly IReturnedRequestAwaiter awaiter;

			public Registration(string correlationId, IReturnedRequestAwaiter awaiter)
			{
				this.correlationId = correlationId;
				this.awaiter = awaiter;
			}

			/// <summary>
			/// Removes by key and value together, so a stale registration cannot drop a newer
			/// waiter registered under the same id.
			/// </summary>
			public void Dispose()
			{
				if (correlationId == null) return;

				((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, IReturnedRequestAwaiter>>)AwaitingRequests)
					.Remove(new System.Collections.Generic.KeyValuePair<string, IReturnedRequestAwaiter>(correlationId, awaiter));
			}
		}
	}
}
