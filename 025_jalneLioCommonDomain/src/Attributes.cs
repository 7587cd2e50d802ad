/*
 * Declares attributes that mark company-export classes and properties. Most are flags with no
 * data. The column-name and file-name attributes carry one string each, and the ignore attribute
 * carries an optional description.
 */
using System;

namespace jalneLio.Common.Domain
{
    /// <summary>
    /// Marks classes only. No AllowMultiple is given, so the default of one use per target applies
    /// here and to every attribute below.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CompanyExportAggregateClassAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CompanyExportCanBeNullAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CompanyExportDbColumnNameAttribute : Attribute
    {
        /// <summary>
        /// The column name is stored exactly as given, with no check for null or empty values.
        /// </summary>
        public CompanyExportDbColumnNameAttribute(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CompanyExportDiscriminatorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CompanyExportDoNotGenerateClassAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CompanyExportFileNameAttribute : Attribute
    {
        /// <summary>
        /// The file name is stored as given and is never validated.
        /// </summary>
        public CompanyExportFileNameAttribute(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    /// <summary>
    /// Of the attributes declared with numbered lines, this is the only one allowed on both classes
    /// and properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class CompanyExportIgnoreAttribute : Attribute
    {
        /// <summary>
        /// This constructor leaves Description null, so readers of the attribute must allow for a
        /// missing description.
        /// </summary>
        public CompanyExportIgnoreAttribute()
        {
        }

        public CompanyExportIgnoreAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }

    /// <summary>
    /// Свойство не может быть null
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CompanyExportNotNullAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CompanyExportReferenceByIdAttribute : Attribute
    {
    }
}
