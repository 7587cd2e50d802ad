/*
 * Finds, by reflection over all loaded assemblies, the public instance properties marked with
 * EncryptedColumnAttribute on types implementing IEntity. It returns one EncryptedColumnInfo per
 * such property. Each info takes the declaring type's short name as the table name and the
 * property name as the column name. It also records the attribute's Length and NotNull and the
 * property's type.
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
        public static List<EncryptedColumnInfo> GetEncryptedColumnsInfo()
        {
            var entityType = typeof(IEntity);
            // Types are kept when assignable to IEntity and lacking the AutoClass flag. GetTypes
            // throws ReflectionTypeLoadException when an assembly cannot load all of its types,
            // and Single() throws when a property carries more than one EncryptedColumnAttribute;
            // neither is caught here.
            return AppDomain.CurrentDomain.GetAssemblies()
							.Where(assembly => !assembly.FullName.StartsWith("JetBrains.ReSharper.TestRunner.Core")) // Выключаем тесты из ReSharper - они пытаются загрузить различные тестовые сборки, некоторые из которых некорректны. Нам тестовые сборки не нужны - так что, выключаем
							.SelectMany(s => s.GetTypes())
							.Where(p => entityType.IsAssignableFrom(p) && (p.Attributes & TypeAttributes.AutoClass) == 0)
							.Select(type => new
                            {
                                Type = type,
                                EncryptedColumns = type
                                    .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                    .Where(prop => prop.IsDefined(typeof(EncryptedColumnAttribute), false))
                            })
							.Where(o => o.EncryptedColumns.Any())
							.SelectMany(o => o.EncryptedColumns.Select(p => new
                                {
                                    TableName = o.Type.Name,
                                    Name = p.Name,
                                    Attr = p.GetCustomAttributes(true).OfType<EncryptedColumnAttribute>().Single(),
                                    PropertyType = p.PropertyType
                                }))
							.Select(p => new EncryptedColumnInfo(p.TableName, p.Name, p.Attr.Length, p.Attr.NotNull, p.PropertyType))
							.ToList();
        }

        /// <summary>
        /// Immutable description of one encrypted column; every value is fixed in the constructor,
        /// and TableName holds the entity type's short Name, not a mapped table name.
        /// </summary>
        public class EncryptedColumnInfo
        {
            public EncryptedColumnInfo(string tableName, string columnName, int length, bool notNull, Type propertyType)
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
    }
}
