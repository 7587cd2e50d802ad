/*
 * Defines a WCF contract with one operation that takes a path, signature and parameter string and
 * returns a RunApplicationResult.
 */
using System.ServiceModel;
using Quarimex.Pos.Synchronization.Services;

namespace midaRex.Pos.Synchronization.Services
{
	[ServiceContract]
	public interface ITroubleshooterPipeService
	{
		[OperationContract]
		RunApplicationResult ExecuteApplication(string path, string signature, string parameters);
	}
}
