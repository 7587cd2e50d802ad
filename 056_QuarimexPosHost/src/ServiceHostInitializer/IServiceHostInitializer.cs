using System.ServiceModel;

namespace Quarimex.Pos.Host.ServiceHostInitializer
{
    /// <summary>
    /// Builds one WCF service host; WcfServiceHoster opens the hosts built this way.
    /// </summary>
    internal interface IServiceHostInitializer
    {
        ServiceHost Initialize();
    }
}
