/*
 * Presents a program record for company export through the by-name protocol the export contracts
 * share. It has an ordered name list, a switch that returns each value boxed, and a name-to-type
 * table, all keyed on the same seven names. It sets no column-name overrides.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GooglePayProgram : CompanyExportDataContract
    {
        [DataMember]
        public Guid? CorporateProgramId { get; set; }

        /// <summary>
        /// A short, so GetPropertyValue returns a boxed Int16 and PropertyTypes records short.
        /// Unboxing that object directly as int would throw InvalidCastException.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        [DataMember]
        public Boolean IsActive { get; set; }

        [DataMember]
        public Boolean UsePushInsteadSms { get; set; }

        [DataMember]
        public Guid? PushEndpointId { get; set; }

        /// <summary>
        /// Each case returns the current property value. CorporateProgramId and PushEndpointId come
        /// back as null or as a boxed Guid, never as a boxed nullable.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(CorporateProgramId):
                    return CorporateProgramId;
                case nameof(CompanyId):
                    return CompanyId;
                case nameof(IsActive):
                    return IsActive;
                case nameof(UsePushInsteadSms):
                    return UsePushInsteadSms;
                case nameof(PushEndpointId):
                    return PushEndpointId;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// This order, Id and Revision first, is the order GetPropertyNames returns, independent of
        /// the dictionary below.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(CorporateProgramId),
            nameof(CompanyId),
            nameof(IsActive),
            nameof(UsePushInsteadSms),
            nameof(PushEndpointId)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// The Guid? entries mark CorporateProgramId and PushEndpointId as nullable. The other
        /// types match the property declarations.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(CorporateProgramId), typeof(Guid?) },
                { nameof(CompanyId), typeof(short) },
                { nameof(IsActive), typeof(Boolean) },
                { nameof(UsePushInsteadSms), typeof(Boolean) },
                { nameof(PushEndpointId), typeof(Guid?) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
