using JetBrains.Annotations;
using System.ServiceModel;

namespace Brarovo.Troubleshooter.Core.Contracts
{
	/// <summary>
	/// This contract is exposed only on the local named-pipe endpoint opened in
	/// TroubleshooterServiceLoop.
	/// </summary>
	[ServiceContract]
	public interface ITroubleshooterPipeService
	{
		/// <summary>
		/// Executes application file. Doesn't throw exceptions.
		/// </summary>
		/// <param name="path">Application path.</param>
		/// <param name="signature">RSA signature, encoded in base-64</param>
		/// <param name="parameters">Parameters, which will be sended to application.</param>
		/// <returns><see cref="RunApplicationResult"/>.</returns>
		[OperationContract]
		[NotNull]
		RunApplicationResult ExecuteApplication( [NotNull] string path, [NotNull] string signature, [CanBeNull] string parameters );
	}
}
