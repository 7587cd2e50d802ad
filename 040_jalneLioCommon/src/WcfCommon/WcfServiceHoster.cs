/*
 * Gathers a process's WCF service hosts: one ServiceHost for each given service instance, plus any
 * ready-made hosts. It then starts and stops them together, allowing one minute for shutdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace jalneLio.Common.WcfCommon
{
	public sealed class WcfServiceHoster
	{
		private readonly ServiceHost[] hosts;

		public WcfServiceHoster(IEnumerable serviceInstances, IEnumerable<ServiceHost> aopHosts)
		{
			var collectionHosts = new List<ServiceHost>();
			if (serviceInstances != null)
				collectionHosts.AddRange(serviceInstances.Cast<object>().Select(serviceInstance => new ServiceHost(serviceInstance)));
			if (aopHosts != null) 
				collectionHosts.AddRange(aopHosts);
			this.hosts = collectionHosts.ToArray();
		}

		public void StartAll()
		{
			hosts.StartAll();
		}

		public void StopAll()
		{
			hosts.StopAllSafe(TimeSpan.FromMinutes(1));
		}
	}
}
