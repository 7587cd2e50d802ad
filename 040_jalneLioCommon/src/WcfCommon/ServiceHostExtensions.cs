/*
 * Opens and closes groups of WCF service hosts. StartAll opens the hosts in parallel through the
 * asynchronous begin/end pattern and blocks until all are open; on Mono it opens them one at a
 * time. StopAllSafe closes the hosts in parallel and aborts any that are faulted or whose close
 * cannot begin. It waits up to a timeout and logs failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using jalneLio.Common.Logging;

namespace jalneLio.Common.WcfCommon
{
	public static class ServiceHostExtensions
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ServiceHostExtensions));

		public static void StartAll(this IEnumerable<ServiceHost> hosts)
		{
			// Mono's HTTP channel keeps its listener table in a plain list that hosts opening at once
			// corrupt, so there they open one after another.
			if (Type.GetType("Mono.Runtime") != null)
			{
				foreach (var host in hosts)
				{
					host.Open();
					Log.DebugFormat("Service host for '{0}' started.", host.Description.ServiceType.Name);
				}
				return;
			}
			// Any open failure surfaces as an AggregateException from WaitAll, and hosts that did
			// open stay open.
			Task.WaitAll(hosts.Select(host => Task.Factory.FromAsync(host.BeginOpen, result =>
			{
				host.EndOpen(result);
				Log.DebugFormat("Service host for '{0}' started.", host.Description.ServiceType.Name);
			}, null)).ToArray());
		}

		public static void StopAllSafe(this IEnumerable<ServiceHost> hosts, TimeSpan waitTimeout)
		{
			try
			{
				// The result of WaitAll is ignored, so after the timeout any hosts still closing
				// keep closing in the background.
				Task.WaitAll(hosts.Select(StopHost).ToArray(), waitTimeout);
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		private static Task StopHost(ServiceHost host)
		{
			var currentState = host.State;
			// A faulted host cannot be closed, only aborted.
			if (currentState == CommunicationState.Faulted)
				return AbortServiceHostAsync(host);

			// Catches only exceptions thrown while starting the close; failures in EndClose end up
			// in the returned task.
			try
			{
				return Task.Factory.FromAsync(host.BeginClose, result 
					=>
					{
						host.EndClose(result);
						Log.DebugFormat("Service host for '{0}' stopped.", host.Description.ServiceType.Name);
					}, null);
			}
			catch (Exception e)
			{
				LogException(e);
				return AbortServiceHostAsync(host);
			}
		}

		private static Task AbortServiceHostAsync(ServiceHost host)
		{
			return Task.Factory.StartLong(()
				=>
				{
					Log.DebugFormat("Service host for '{0}' in faulted state. Aborting service host...", host.Description.ServiceType.Name);
					host.Abort();
					Log.DebugFormat("Service host for '{0}' aborted.", host.Description.ServiceType.Name);
				});
		}

		private static void LogException(Exception e)
		{
			// Flatten unwraps nested AggregateExceptions from WaitAll so that every inner error
			// appears in one message.
			if (e is AggregateException aggEx)
				Log.ErrorFormat("Errors occurred at stopping: {0}", aggEx.Flatten());
			else
				Log.ErrorFormat("Error occurred at stopping: {0}", e);
		}
	}
}
