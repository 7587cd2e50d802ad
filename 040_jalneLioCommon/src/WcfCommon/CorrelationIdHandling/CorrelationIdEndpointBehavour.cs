/*
 * Plugs the correlation-id message inspector into WCF endpoints. Configuration creates the
 * endpoint behavior through the extension element, and the behavior adds a new
 * CorrelationIdMessageInspector to each endpoint's dispatch runtime. The client, binding-parameter
 * and validation hooks do nothing.
 */
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace jalneLio.Common.WcfCommon.CorrelationIdHandling
{
	public class CorrelationIdBehaviorExtensionElement : BehaviorExtensionElement
	{
		public override System.Type BehaviorType
		{
			get { return typeof(CorrelationIdEndpointBehavour); }
		}

		protected override object CreateBehavior()
		{
			return new CorrelationIdEndpointBehavour();
		}
	}

	public class CorrelationIdEndpointBehavour : IEndpointBehavior
	{
		public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
			// Each call adds a fresh inspector, so its AsyncLocal slot is never shared between
			// endpoints.
			endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CorrelationIdMessageInspector());
		}

		public void Validate(ServiceEndpoint endpoint)
		{
		}
	}
}
