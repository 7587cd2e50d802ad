/*
 * Describes one labelled value placed on a pass: where it sits, how its value is typed, and its
 * label and text. The four values are fixed at construction, and only the serializer or a subclass
 * sets them later.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	[ProtoContract]
	public class AppleWalletField
	{
		/// <summary>
		/// Private, so code outside the class must supply all four values, while the serializer can
		/// still create an empty instance.
		/// </summary>
		private AppleWalletField() { }

		/// <summary>
		/// Each argument is stored as given, with no check, so null label or value strings are kept
		/// as null.
		/// </summary>
		public AppleWalletField(AppleWalletFieldPosition position,
		                        AppleWalletFieldDataType dataType,
		                        string labelName,
		                        string value)
		{
			Position = position;
			DataType = dataType;
			LabelName = labelName;
			Value = value;
		}

		/// <summary>
		/// Tags 1 to 4 follow the constructor's argument order, and changing a tag breaks data
		/// already written.
		/// </summary>
		[DataMember( Name = "position", IsRequired = true )]
		[ProtoMember( 1, IsRequired = true )]
		public AppleWalletFieldPosition Position { get; protected set; }

		[DataMember( Name = "dataType", IsRequired = true )]
		[ProtoMember( 2, IsRequired = true )]
		public AppleWalletFieldDataType DataType { get; protected set; }

		[DataMember( Name = "labelName", IsRequired = true )]
		[ProtoMember( 3, IsRequired = true )]
		public string LabelName { get; protected set; }

		[DataMember( Name = "value", IsRequired = true )]
		[ProtoMember( 4, IsRequired = true )]
		public string Value { get; protected set; }
	}
}
