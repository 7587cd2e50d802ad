/*
 * Carries one image of a wallet program for a company export: raw bytes, a file name, an image
 * type enum and the owning program's id. The [DataMember] properties are serialized.
 * GetPropertyNames, GetPropertyTypes and GetPropertyValue give by-name access to the same six
 * values, so the switch, the array and the dictionary must name the same properties.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class AppleWalletImage : CompanyExportDataContract
    {
        
        #region Properties
        
        
        /// <summary>
        /// The property returns the stored array reference itself. Code that edits the bytes
        /// through GetPropertyValue changes this instance's data.
        /// </summary>
        [DataMember]
        public System.Byte[] ImageData
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String FileName
        { 
            get;
            set;
        }
        
        [DataMember]
        public jalneLio.Service.Contracts.Data.AppleWallet.AppleWalletImageType ImageType
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Guid AppleWalletProgramId
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// ImageData comes back as a byte[] object, or null when unset, and ImageType comes back as
        /// its boxed enum.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "ImageData":
                    return ImageData;
                case "FileName":
                    return FileName;
                case "ImageType":
                    return ImageType;
                case "AppleWalletProgramId":
                    return AppleWalletProgramId;
                default:
                    throw new ArgumentOutOfRangeException("propName", propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }
        
        public override String[] GetPropertyNames()
        {
            return propertyNames;
        }

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            return PropertyTypes;
        }

        /// <summary>
        /// Six names in the order GetPropertyNames reports them, inherited Id and Revision first.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "ImageData",
            "FileName",
            "ImageType",
            "AppleWalletProgramId",
        };
        
        /// <summary>
        /// Records ImageData as System.Byte[], so generic code can tell it apart from the string
        /// and Guid members.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "ImageData", typeof(System.Byte[])},
            { "FileName", typeof(System.String)},
            { "ImageType", typeof(jalneLio.Service.Contracts.Data.AppleWallet.AppleWalletImageType)},
            { "AppleWalletProgramId", typeof(System.Guid)},
        };
        #endregion
    }

}
