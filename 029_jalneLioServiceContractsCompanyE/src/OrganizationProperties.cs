/*
 * Carries three organization-level settings as a company export data contract, with the same
 * name-based access as the other export contracts: a static name list, a switch that returns each
 * value by name, and a static table of expected types. The switch, the list and the table each
 * cover the inherited Id and Revision plus the three declared properties, and must be edited
 * together.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
    [DataContract]
    public class OrganizationProperties : CompanyExportDataContract
    {
        #region Properties

        /// <summary>
        /// The template text is returned exactly as set. Nothing here checks it against
        /// UseDefaultConfirmationSmsTemplate.
        /// </summary>
        [DataMember]
        public string ConfirmationSmsTemplate { get; set; }

        [DataMember]
        public bool HasDailyLimitPrograms { get; set; }

        [DataMember]
        public bool UseDefaultConfirmationSmsTemplate { get; set; }

        #endregion

        /// <summary>
        /// Unknown names, null, or names that differ only in case throw
        /// ArgumentOutOfRangeException. The two flags come back as boxed bool values.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(ConfirmationSmsTemplate):
                    return ConfirmationSmsTemplate;
                case nameof(HasDailyLimitPrograms):
                    return HasDailyLimitPrograms;
                case nameof(UseDefaultConfirmationSmsTemplate):
                    return UseDefaultConfirmationSmsTemplate;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {this.GetType().Name} contract.");
            }
        }

        private static readonly string[] propertyNames = new string[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(ConfirmationSmsTemplate),
            nameof(HasDailyLimitPrograms),
            nameof(UseDefaultConfirmationSmsTemplate),
        };

        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes =
            new System.Collections.Generic.Dictionary<string, Type>()
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(ConfirmationSmsTemplate), typeof(string) },
                { nameof(HasDailyLimitPrograms), typeof(bool) },
                { nameof(UseDefaultConfirmationSmsTemplate), typeof(bool) },
            };

        /// <summary>
        /// Hands out the shared static array, not a copy.
        /// </summary>
        public override string[] GetPropertyNames() => propertyNames;
        public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
    }
}
