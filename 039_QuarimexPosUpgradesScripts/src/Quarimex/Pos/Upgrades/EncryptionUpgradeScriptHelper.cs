/*
 * Uses reflection over every assembly loaded in the current app domain. It finds public instance
 * properties of IEntity types that carry EncryptedColumnAttribute. Each is returned as one record
 * of table name (the type's simple name), column name (the property name), length and not-null
 * flag from the attribute, and the property's CLR type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Upgrades
{
  internal static class EncryptionUpgradeScriptHelper
  {
    /// <summary>
    /// Immutable record: all values are set in the constructor and exposed through get-only
    /// properties.
    /// </summary>
    public class EncryptedColumnInfo
    {
      public EncryptedColumnInfo(string tableName, string columnName, int length, bool notNull, System.Type propertyType)
      {
        TableName = tableName;
        ColumnName = columnName;
        Length = length;
        NotNull = notNull;
        PropertyType = propertyType;
      }

      public string TableName { get; }
      public string ColumnName { get; }
      public int Length { get; }
      public bool NotNull { get; }
      public Type PropertyType { get; }
    }

    public static List<EncryptedColumnInfo> GetEncryptedColumnsInfo()
    {
      Type entityType = typeof(IEntity);
      // Types with the AutoClass attribute bit are skipped. Types with no marked property drop out
      // before flattening. Single throws if a property yields more than one
      // EncryptedColumnAttribute.
      return AppDomain.CurrentDomain.GetAssemblies()
        .SelectMany(s => s.GetTypes())
        .Where(p => entityType.IsAssignableFrom(p) && (p.Attributes & TypeAttributes.AutoClass) == 0)
        .Select(type => new {Type = type, EncryptedColumns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
          .Where(prop => prop.IsDefined(typeof(EncryptedColumnAttribute), false))})
        .Where(o => o.EncryptedColumns.Any())
        .SelectMany(o => o.EncryptedColumns.Select(p => new {TableName = o.Type.Name, p.Name,
            Attr = p.GetCustomAttributes(true).OfType<EncryptedColumnAttribute>().Single(),
            PropertyType = p.PropertyType
          }))
        .Select(p => new EncryptedColumnInfo(p.TableName, p.Name, p.Attr.Length, p.Attr.NotNull, p.PropertyType))
        .ToList();
    }
  }
}
