/*
 * Carries the highest revision the client already holds, and that value is required on the wire.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Settings;

using System.Runtime.Serialization;

using Versioning;

[DataContract(Name = "synchronizeSettingsRequest")]
public class SynchronizeSettingsRequest
{
	public SynchronizeSettingsRequest(long maxKnownRevision)
	{
		MaxKnownRevision = maxKnownRevision;
	}

	[DataMember(Name = "maxKnownRevision", IsRequired = true)]
	public long MaxKnownRevision { get; set; }
}
