using System;
using System.ServiceModel.Configuration;

namespace Quarimex.Pos.Host
{
    /// <summary>
    /// Lets the app.config add RestFaultHandlingBehavior to a service.
    /// </summary>
    public sealed class RestFaultHandlingElement : BehaviorExtensionElement
    {
        protected override object CreateBehavior()
        {
            return new RestFaultHandlingBehavior();
        }

        public override Type BehaviorType => typeof(RestFaultHandlingBehavior);
    }
}
