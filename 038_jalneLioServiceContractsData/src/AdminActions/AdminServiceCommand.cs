/*
 * Describes an admin command a service exposes: its key, a description and whether it takes an
 * argument.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class AdminServiceCommand
	{
		/// <summary>
		/// Private constructor for deserialization; with private setters, values come only from the
		/// public constructor or a serializer.
		/// </summary>
		private AdminServiceCommand()
		{
		}

		public AdminServiceCommand(string key, string description, bool hasArgument)
		{
			Key = key;
			Description = description;
			HasArgument = hasArgument;
		}

		[ProtoMember(1)]
		[DataMember]
		public string Key { get; private set; }

		[ProtoMember(2)]
		[DataMember]
		public string Description { get; private set; }

		[ProtoMember(3)]
		[DataMember]
		public bool HasArgument { get; private set; }
	}
}
