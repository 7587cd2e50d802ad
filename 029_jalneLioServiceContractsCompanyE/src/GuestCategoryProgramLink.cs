/*
 * Exports one link between a program and a guest category as a pair of Guids, alongside the
 * inherited Id and Revision. The four values are readable by name through the same name list,
 * value switch and type table the other export contracts use.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GuestCategoryProgramLink : CompanyExportDataContract
    {
        [DataMember]
        public Guid ProgramId { get; set; }

        [DataMember]
        public Guid GuestCategoryId { get; set; }

        /// <summary>
        /// Both link ends are non-nullable Guids, so an unset one comes back as a boxed Guid.Empty
        /// rather than null.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(ProgramId):
                    return ProgramId;
                case nameof(GuestCategoryId):
                    return GuestCategoryId;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// The inherited keys come first, then the two link ends.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(ProgramId),
            nameof(GuestCategoryId)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// No entry is nullable, matching the four property declarations.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(ProgramId), typeof(Guid) },
                { nameof(GuestCategoryId), typeof(Guid) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
