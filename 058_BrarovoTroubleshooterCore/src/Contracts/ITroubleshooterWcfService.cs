using System.IO;
using System.ServiceModel;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core.Contracts
{
	/// <summary>
	/// Сервис, который запускается с правами служб
	/// </summary>
	[ServiceContract]
	public interface ITroubleshooterWcfService
	{
		/// <summary>
		/// Возвращает информацию по компьютеру.
		/// </summary>
		/// <returns><see cref="ComputerInfo"/>.</returns>
		[NotNull]
		[OperationContract]
		ComputerInfo GetComputerInfo();

		/// <summary>
		/// Collects data of the requested collectors for the requested period into a zip archive.
		/// </summary>
		[OperationContract]
		Stream CollectData( CollectDataRequest request );
	}
}
