using Brarovo.Troubleshooter.Core.Helper;
using System.IO.Compression;

using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
	/// <summary>
	/// Общий интерфейс для коллекторов данных
	/// </summary>
	public interface ICollector
	{
		///<summary>
		/// Collects data into the passed zip archive.
		///</summary>
		void Collect( [ NotNull ] UsersHelper usersHelper, [ NotNull ] CollectorParameters parameters, [ NotNull ] ZipArchive zipFile );
	}
}
