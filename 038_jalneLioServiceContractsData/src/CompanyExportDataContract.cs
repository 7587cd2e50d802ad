/*
 * An abstract base for company export records that exposes Id and Revision by name. Exporters read
 * values through GetPropertyNames, GetPropertyTypes and GetPropertyValue, and they can map each
 * name to a database column through GetPropertyDbColumnName. Derived contracts override these
 * members and the column map to add their own fields. ToString walks GetPropertyNames and masks
 * values whose names look sensitive.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace jalneLio.Service.Contracts.Data
{
    [Serializable]
    [DataContract]
    public abstract class CompanyExportDataContract : ICompanyExportDataContract
    {
        /// <summary>
        /// These static tables are shared by all instances and returned directly by the getters, so
        /// callers must not change them.
        /// </summary>
        private static readonly string[] PropertyNames = { nameof(Id), nameof(Revision) };
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { nameof(Id), typeof(Guid) },
            {nameof(Revision), typeof(long)}
        };
        
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public long Revision { get; set; }

        public virtual object GetPropertyValue(string propName)
        {
            // Names match case-sensitively against nameof, so "id" does not match Id. Any name
            // this switch does not cover throws ArgumentOutOfRangeException.
            switch (propName)
            {
                case nameof(Id):
                    return Id;

                case nameof(Revision):
                    return Revision;

                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
            }
        }

        public virtual string[] GetPropertyNames()
        {
            return PropertyNames;
        }

        public virtual IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            return PropertyTypes;
        }

        private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string>();

        /// <summary>
        /// Falls back to the property name itself when the map is empty or lacks the key. With the
        /// default empty map, "Revision" maps to "Revision".
        /// </summary>
        public string GetPropertyDbColumnName(string propertyName)
        {
            return PropertyDbColumnNames.Count > 0
                ? PropertyDbColumnNames.TryGetValue(propertyName, out var dbColumnName) ? dbColumnName : propertyName
                : propertyName;
        }

        /// <summary>
        /// Derived classes override this to rename columns, and an empty map means every column is
        /// named after its property.
        /// </summary>
        protected virtual IReadOnlyDictionary<string, string> PropertyDbColumnNames => PropertyDbColumnNamesInner;

        public override string ToString()
        {
            var sb = new StringBuilder(GetType().Name).Append(": ");
            var propertyNames = GetPropertyNames();
            foreach (var propertyName in propertyNames)
            {
                sb.Append(propertyName).Append(": '");
                var normalizedName = propertyName.ToLowerInvariant();
                // The check lowercases the name and matches substrings. "ApiKey" becomes "apikey",
                // which contains "key", so its value prints as ****.
                if (normalizedName.Contains("password") || normalizedName.Contains("hash") || normalizedName.Contains("key") ||
                    normalizedName.Contains("json"))
                {
                    sb.Append("****");
                }
                else
                {
                    // Null values append nothing, so a null value prints as ''.
                    sb.Append(GetPropertyValue(propertyName));
                }

                sb.Append("', ");
            }

            // The test reads this class's static PropertyNames, which always has two entries, so
            // the trailing ", " is always cut and replaced. For example, "Revision: '5', " ends as
            // "Revision: '5'.".
            if (PropertyNames.Length > 0)
            {
                sb.Remove(sb.Length - 2, 2).Append('.');
            }

            return sb.ToString();
        }
    }
}
