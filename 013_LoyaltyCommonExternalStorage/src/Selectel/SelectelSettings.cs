/*
 * Configuration for the auth and storage endpoints, service credentials, retry count, timeouts,
 * and the name and id of each container type. These are plain settable properties that keep their
 * type defaults until set.
 */
using System;
namespace Loyalty.Common.ExternalStorage.Selectel
{
	public class SelectelSettings
	{
		public string AuthUrl { get; set; }

		public string SwiftUrl { get; set; }

		public string ServiceUserName { get; set; }

		public string ServicePassword { get; set; }
		public string AccountId { get; set; }

		public string ProjectName { get; set; }
		public string ProjectId { get; set; }

		/// <summary>
		/// Selectel storage requests and responses timeout.
		/// </summary>
		public TimeSpan RequestTimeout { get; set; }

		/// <summary>
		/// Number of tries per request in SendRequestAsync; each non-success status uses one try.
		/// </summary>
		public int AttemptsToSendRequest { get; set; }

		/// <summary>
		/// Format string whose {0} receives a container id to form a download base URL.
		/// </summary>
		public string ContainerDomainFormat { get; set; }

		public string NomenclatureContainerName { get; set; }
		public string ImagesContainerName { get; set; }
		public string ReportsContainerName { get; set; }
		public string PosLogsContainerName { get; set; }
		public string PosDbContainerName { get; set; }
		public string DocumentsContainerName { get; set; }

		public string NomenclatureContainerId { get; set; }
		public string ImagesContainerId { get; set; }
		public string ReportsContainerId { get; set; }
		public string PosLogsContainerId { get; set; }
		public string PosDbContainerId { get; set; }
		public string DocumentsContainerId { get; set; }

		/// <summary>
		/// Converted to seconds for the X-Delete-After header in POS upload info.
		/// </summary>
		public int PosFilesAutoDeleteDays { get; set; }
	}
}
