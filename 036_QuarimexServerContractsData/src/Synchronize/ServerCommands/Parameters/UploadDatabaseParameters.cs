/*
 * Describes a database upload: a target path, a flag for including orders, and a string-to-string
 * HTTP header map.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System.Collections.Generic;
using System.Runtime.Serialization;

[DataContract(Name = "uploadDatabaseParameters")]
public sealed class UploadDatabaseParameters : CommandParameters
{
	public UploadDatabaseParameters(string uploadPath, bool uploadOrders, Dictionary<string,string> httpHeaders)
	{
		UploadPath = uploadPath;
		UploadOrders = uploadOrders;
		// The caller's dictionary is kept by reference, so later changes to it show here.
		HttpHeaders = httpHeaders;
	}

	/// <summary>
	/// All three members are required, so deserialization fails if any is missing.
	/// </summary>
	[DataMember(Name = "uploadPath", IsRequired = true)]
	public string UploadPath { get; private set; }

	[DataMember(Name = "uploadOrders", IsRequired = true)]
	public bool UploadOrders { get; private set; }

	[DataMember(Name = "httpHeaders", IsRequired = true)]
	public Dictionary<string, string> HttpHeaders { get; private set; }

}
