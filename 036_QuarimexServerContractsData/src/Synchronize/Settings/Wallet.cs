/*
 * Wallet tied to a program by id, with its program type and active flag.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Settings;

using System.Runtime.Serialization;
using System;
using MessagePack;

[DataContract(Name = "Wallet")]
[MessagePackObject]
public class Wallet
{
	public Wallet()
	{ }

	public Wallet(
		Guid id,
		string name, ProgramType programType,
		bool isActive, Guid programId)
	{
		Id = id;
		Name = name;
		ProgramType = programType;
		IsActive = isActive;
		ProgramId = programId;
		// IsInteger is derived rather than passed in: ProgramType.Product gives true, and every
		// other type gives false.
		IsInteger = programType == ProgramType.Product;
	}
	[DataMember(Name = "Id")]
	[Key(0)]
	public Guid Id { get; protected set; }

	/// <summary>
	/// The obsolete Name and IsInteger still travel in DataContract payloads, but IgnoreMember
	/// leaves them out of MessagePack.
	/// </summary>
	[DataMember(Name = "Name")]
	[Obsolete]
	[IgnoreMember]
	public string Name { get; protected set; }

	[DataMember(Name = "IsInteger", IsRequired = false)]
	[Obsolete("Replaced with ProgramType in v30")]
	[IgnoreMember]
	public bool IsInteger { get; protected set; }

	/// <summary>
	/// The DataContract names Id, Name and Type are capitalised, unlike isActive and programId, and
	/// these names are matched case-sensitively.
	/// </summary>
	[DataMember(Name = "Type", IsRequired = false)]
	[Key(1)]
	public ProgramType ProgramType { get; set; }

	[DataMember(Name = "isActive", IsRequired = false)]
	[Key(2)]
	public bool IsActive { get; set; }

	[DataMember(Name = "programId", IsRequired = false)]
	[Key(3)]
	public Guid ProgramId { get; set; }
}
