/*
 * One field of a wallet pass: its position, its data type, a label and a value. The constructor
 * sets all four, each carries a required camelCase wire name, and the protected setters leave
 * later changes to subclasses.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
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
