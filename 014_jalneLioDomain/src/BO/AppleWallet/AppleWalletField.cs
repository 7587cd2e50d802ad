/*
 * Data-contract value describing one pass field: where it sits, what kind of data it holds, its
 * label and its text value. Every member is marked required, so deserialization rejects input
 * lacking any of the four names; otherwise the values are set only through the constructor or
 * subclasses.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
    [DataContract]
    public class AppleWalletField
    {
        public AppleWalletField(AppleWalletFieldPosition position, AppleWalletFieldDataType dataType, string labelName, string value)
        {
            Position = position;
            DataType = dataType;
            LabelName = labelName;
            Value = value;
        }

        // Properties

        [DataMember(Name = "position", IsRequired = true)]
        public AppleWalletFieldPosition Position { get; protected set; }

        [DataMember(Name = "dataType", IsRequired = true)]
        public AppleWalletFieldDataType DataType { get; protected set; }

        [DataMember(Name = "labelName", IsRequired = true)]
        public string LabelName { get; protected set; }

        [DataMember(Name = "value", IsRequired = true)]
        public string Value { get; protected set; }
    }
}
