/*
 * Lets configuration attach the X-Unique-ID inspector to WCF endpoints. The extension element
 * builds XUniqueIdEndpointBehavour, and that behavior adds a new XUniqueIdMessageInspector to each
 * endpoint's dispatch runtime; its other hooks do nothing.
 */
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace jalneLio.Common.WcfCommon.XUniqueIdHandling
{
	public class XUniqueIdBehaviorExtensionElement : BehaviorExtensionElement
	{
		public override System.Type BehaviorType
		{
			get { return typeof(XUniqueIdEndpointBehavour); }
		}

		protected override object CreateBehavior()
		{
			return new XUniqueIdEndpointBehavour();
		}
	}

	public class XUniqueIdEndpointBehavour : IEndpointBehavior
	{
		public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
			// One inspector per endpoint, so its per-flow slot is not shared with other endpoints.
			endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new XUniqueIdMessageInspector());
		}

		public void Validate(ServiceEndpoint endpoint)
		{
		}
	}
}
