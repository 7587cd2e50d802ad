/*
 * Wires the CORS inspector into WCF endpoints from configuration. The extension element builds a
 * CorsEndpointBehavour, which hands its allowed origin to a new CorsMessageInspector added to the
 * endpoint's dispatch runtime. The other endpoint-behavior hooks do nothing.
 */
using System;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace jalneLio.Common.WcfCommon.CorsHandling
{
	public class CorsBehaviorExtensionElement : BehaviorExtensionElement
	{
		public override Type BehaviorType
		{
			get { return typeof(CorsEndpointBehavour); }
		}

		protected override object CreateBehavior()
		{
			// Behaviors created from configuration always allow any origin; a specific origin
			// needs the constructor called from code.
			return new CorsEndpointBehavour("*");
		}
	}

	public class CorsEndpointBehavour : IEndpointBehavior
	{
		/// <summary>
		/// Passed unchanged to each inspector this behavior creates.
		/// </summary>
		private readonly string allowedOrigin;
		public CorsEndpointBehavour(string allowedOrigin)
		{
			this.allowedOrigin = allowedOrigin;
		}

		public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
			endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CorsMessageInspector(allowedOrigin));
		}

		public void Validate(ServiceEndpoint endpoint)
		{
		}
	}
}
