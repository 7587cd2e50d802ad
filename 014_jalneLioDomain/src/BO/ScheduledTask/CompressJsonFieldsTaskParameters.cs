/*
 * Holds and checks the settings for a scheduled job that compresses JSON fields in one database
 * table: the table name, the field names to compress, an optional filter set, and an optional
 * field to set to a value after each update. The public constructor assigns every property and
 * then calls Validate, so a bad combination throws at creation. The private constructor leaves
 * everything unset and unchecked. Validate rejects missing names, an empty filter set, and any
 * name that is not made only of word characters. At run time only administrators may start the
 * job.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using jalneLio.Service.Contracts.Common;

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public sealed class CompressJsonFieldsTaskParameters : ScheduledTaskParameters
    {
        [DataMember(Name = "tableName")]
        public string TableName { get; private set; }

        [DataMember(Name = "filterSet")]
        public FilterSet FilterSet { get; private set; }

        [DataMember(Name = "setAfterUpdateFieldName")]
        public string SetAfterUpdateFieldName { get; private set; }

        [DataMember(Name = "setAfterUpdateValue")]
        public object SetAfterUpdateValue { get; private set; }

        /// <summary>
        /// The serialized key is the Name string given here, not the property name, so stored
        /// parameters bind only under that exact key.
        /// </summary>
        [DataMember(Name = "filedNames")]
        public string[] FieldNames { get; private set; }

        private CompressJsonFieldsTaskParameters() : base()
        {
        }

        public CompressJsonFieldsTaskParameters(
            string tableName, 
            FilterSet filterSet, 
            string[] fieldNames, 
            string setAfterUpdateFieldName = null, 
            object setAfterUpdateValue = null) : base()
        {
            TableName = tableName;
            FilterSet = filterSet;
            SetAfterUpdateFieldName = setAfterUpdateFieldName;
            SetAfterUpdateValue = setAfterUpdateValue;
            FieldNames = fieldNames;

            Validate();
        }

        public override void Validate()
        {
            if (String.IsNullOrEmpty(TableName))
            {
                throw new ArgumentNullException(nameof(TableName));
            }

            if (FieldNames == null || FieldNames.Length == 0)
            {
                throw new ArgumentNullException(nameof(FieldNames));
            }

            if (FieldNames.Any(String.IsNullOrEmpty))
            {
                throw new ArgumentNullException(nameof(FieldNames), "Some of FieldNames' items are null or empty.");
            }

            // A null FilterSet is accepted; only a non-null set with no filters is rejected.
            if (FilterSet != null && !FilterSet.Filters.Any())
            {
                throw new ArgumentException(nameof(FilterSet), "FilterSet is not null but doesn't contain filters.");
            }

            // обычные проверки на SQL-injection

            if (!Regex.IsMatch(TableName, @"^(\w+){1}$"))
            {
                throw new ArgumentException(nameof(FieldNames), "TableName contains illegal characters.");
            }

            // The field names use the same pattern as the table name: the whole string must be one
            // or more word characters. So "Amount" passes, while "dbo.Amount" or "Amount Total"
            // fail on the dot or the space.
            if (FieldNames.Any(x => !Regex.IsMatch(x, @"^(\w+){1}$")))
            {
                throw new ArgumentException(nameof(FieldNames), "Some of FieldNames contains illegal characters.");
            }

            // The after-update field is optional and is checked only when it is not null. An empty
            // string is not null and fails the pattern, since the pattern needs at least one
            // character.
            if (SetAfterUpdateFieldName is object && !Regex.IsMatch(SetAfterUpdateFieldName, @"^(\w+){1}$"))
            {
                throw new ArgumentException(nameof(FieldNames), "SetAfterUpdateFieldName contains illegal characters.");
            }
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            CheckIsAdmin(task.UserName, "Only administrators can execute upgrade scripts.");
        }
    }
}
