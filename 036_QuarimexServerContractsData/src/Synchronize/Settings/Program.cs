/*
 * Settings snapshot of one program. It holds identity, active flag, name, service period, type,
 * SMS and push options, welcome bonus, exchange-rate flag and refill type. Every setter is
 * protected on a sealed class, so values change only through the constructor or deserializers.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Settings;

using System;
using System.Runtime.Serialization;
using MessagePack;

using jalneLio.Common.Enums;

[DataContract(Name = "program")]
[MessagePackObject]
public sealed class Program
{
	/// <summary>
	/// The parameters come in a different order from the MessagePack keys. Assignment is by name,
	/// so the wire order follows the Key attributes alone.
	/// </summary>
	public Program(Guid id, bool isActive, bool isSendSms, string name, DateTime serviceFrom, DateTime? serviceTo,
		string comment, ProgramType programType, bool hasWelcomeBonus, decimal welcomeBonusSum, bool isExchangeRateEnabled,
		bool isSendPush, Guid? pushEndpointId, RefillType refillType)
	{
		Id = id;
		IsActive = isActive;
		IsSendSms = isSendSms;
		IsSendPush = isSendPush;
		PushEndpointId = pushEndpointId;
		Name = name;
		ServiceFrom = serviceFrom;
		ServiceTo = serviceTo;
		Comment = comment;
		ProgramType = programType;
		HasWelcomeBonus = hasWelcomeBonus;
		WelcomeBonusSum = welcomeBonusSum;
		IsExchangeRateEnabled = isExchangeRateEnabled;
		RefillType = refillType;
	}

	// for deserializer
	public Program() { }

	/// <summary>
	/// Keys 0 to 13 identify members in MessagePack payloads, so changing or reusing an index makes
	/// existing payloads decode into the wrong member.
	/// </summary>
	[DataMember(Name = "id")]
	[Key(0)]
	public Guid Id
	{
        get;
		protected set;
    }

	[DataMember(Name = "isActive")]
	[Key(1)]
	public bool IsActive { get; protected set; }

	[DataMember(Name = "isSendSms")]
	[Key(2)]
	public bool IsSendSms { get; protected set; }

	[DataMember(Name = "name")]
	[Key(3)]
	public string Name { get; protected set; }

	[DataMember(Name = "serviceFrom")]
	[Key(4)]
	public DateTime ServiceFrom { get; protected set; }

	/// <summary>
	/// ServiceTo may be null, while a missing ServiceFrom decodes as DateTime.MinValue because it
	/// is not nullable.
	/// </summary>
	[DataMember(Name = "serviceTo")]
	[Key(5)]
	public DateTime? ServiceTo
	{
		get; protected set;
	}

	[DataMember(Name = "comment")]
	[Key(6)]
	public string Comment { get; protected set; }

	[DataMember(Name = "programType")]
	[Key(7)]
	public ProgramType ProgramType { get; protected set; }

	[DataMember(Name = "hasWelcomeBonus")]
	[Key(8)]
	public bool HasWelcomeBonus { get; protected set; }

	/// <summary>
	/// decimal keeps the bonus sum exact, free of binary floating-point rounding.
	/// </summary>
	[DataMember(Name = "welcomeBonusSum")]
	[Key(9)]
	public decimal WelcomeBonusSum { get; protected set; }

	[DataMember(Name = "isExchangeRateEnabled")]
	[Key(10)]
	public bool IsExchangeRateEnabled { get; protected set; }

	[DataMember(Name = "isSendPush")]
	[Key(11)]
	public bool IsSendPush { get; protected set; }

	[DataMember(Name = "pushEndpointId")]
	[Key(12)]
	public Guid? PushEndpointId { get; protected set; }

	[DataMember(Name = "refillType")]
	[Key(13)]
	public RefillType RefillType { get; protected set; }
}
