/*
 * Data-contract value carrying a single barcode type, serialized as the required member
 * "barcodeType"; the public constructor sets it and it cannot change afterwards outside
 * subclasses.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
    [DataContract]
    public class AppleWalletBarcode
    {
        protected AppleWalletBarcode()
        {
        }

        public AppleWalletBarcode(AppleWalletBarcodeType barcodeType)
        {
            BarcodeType = barcodeType;
        }

        // Properties

        [DataMember(Name = "barcodeType", IsRequired = true)]
        public AppleWalletBarcodeType BarcodeType { get; protected set; }
    }
}
