/*
 * Creates a single-column temporary table on an NHibernate session and fills it with a set of
 * values of a supported type T (Guid, byte, short, int or long), then drops it on Dispose.
 * Creation is lazy. AddRows and the TableName getter both go through CreateTableIfNotExists, which
 * runs the CREATE statement once and sets the flag that Dispose checks. On MS SQL, rows are
 * streamed through SqlBulkCopy via the nested SingleColumnDataReader. Elsewhere they are inserted
 * with parameterized multi-row INSERT commands of up to 1000 rows each, whose VALUES text is
 * cached per batch size. Dispose must run while the session is open for the explicit DROP to
 * happen.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.SqlTypes;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Helpers
{
    /// <summary>
    ///     Создает и соответственно удаляет временную таблицу для работы на SQL сервере.
    /// </summary>
    /// <typeparam name="T">Тип данных, будущих значений колонки Id временной таблицы.</typeparam>
    /// <remarks>
    ///     Обертка исполняет сервисную роль для создания на сессии временной таблицы, методов создания пачки запросов и ее дальнешего дропа.
    ///     Реализует <see cref="IDisposable"/> для автоматизации удаления таблицы по завершению работы.
    ///     Идентификатор таблицы генерируется на основе Guid и префикса, котоырй предоставляет инстантс.
    /// </remarks>
    public class TempTableWrapper<T> : IDisposable
    {
        /// <summary>
        /// Generated once per instance in the constructor. Every CREATE, INSERT, bulk copy and DROP
        /// targets this name.
        /// </summary>
        private readonly string tableName;

        /// <summary>
        /// Set only after the CREATE statement succeeds. Dispose issues a DROP only when it is
        /// true.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Upper bound on rows, and so on parameters, per INSERT command. For example, 2500 rows
        /// give batches of 1000, 1000 and 500.
        /// </summary>
        protected const int InsertBatchSize = 1000;
        protected const string RowsInsertTemplate = "INSERT INTO {0}({1}) VALUES {2};";
        protected const string IdColumn = "id";

        protected readonly ISession Session;

        protected readonly Dialect Dialect;

        /// <summary>
        /// Maps each supported T to a pair of templates. Its cast type name becomes the id column
        /// type in GetCreateTableQuery, and AddRows rejects any T that is not a key here.
        /// </summary>
        private readonly IReadOnlyDictionary<Type, (string formatTemplate, string castType)> typeDependantTemplates;

        protected readonly DbTypes DbType;

        /// <summary>
        /// Because this field is static in a generic class, one cache exists per closed type T and
        /// is shared across instances and threads. It is keyed by the number of rows in a batch.
        /// </summary>
        private static readonly ConcurrentDictionary<int, InsertBatchTemplate> InsertBatchTemplates = new ConcurrentDictionary<int, InsertBatchTemplate>();

        /// <summary>
        /// Resolves the vendor-specific meta-tables helper through the service locator, deferring
        /// the lookup until Value is read.
        /// </summary>
        private static Lazy<IMetaTablesHelper> MetaTablesHelper => new Lazy<IMetaTablesHelper>(
            () => CommonServiceLocator.ServiceLocator.Current.GetInstance<IVendorSpecificFactory>().GetMetaTablesHelper());

        /// <summary>
        /// Pairs VALUES clause text with the parameter names it references for one batch size, so
        /// command text and parameters line up by index.
        /// </summary>
        private sealed class InsertBatchTemplate
        {
            public InsertBatchTemplate(string valuesSql, IReadOnlyList<string> parameterNames)
            {
                ValuesSql = valuesSql;
                ParameterNames = parameterNames;
            }

            public string ValuesSql { get; }

            public IReadOnlyList<string> ParameterNames { get; }
        }

        /// <summary>
        ///     Инстанцирует класс обертку временной таблицы с префиксом в имени.
        /// </summary>
        /// <remarks>
        ///     Важно, чтобы переданный инстанс сессии был рабочим на момент создания.
        ///     Идентификатор таблицы генерируется на основе Guid и префикса, котоырй предоставляет инстантс.
        /// </remarks>
        /// <param name="session">Рабочая сессия из под которой создается таблица.</param>
        /// <param name="tablePrefix">Префикс идентификатора таблицы. Пример: {префикс}_tmp_{идентификатор}</param>
        public TempTableWrapper(ISession session, string tablePrefix)
        {
            Session = session;
            Dialect = HibernateUtil.GetDialect(session);
            DbType = HibernateUtil.GetSqlQueryHelper().DbType;
            typeDependantTemplates = new Dictionary<Type, (string, string)>
            {
                { typeof(Guid), ("'{0}'", Dialect.GetCastTypeName(SqlTypeFactory.Guid)) },
                { typeof(byte), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Byte)) },
                { typeof(short), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Int16)) },
                { typeof(int), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Int32)) },
                { typeof(long), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Int64)) },
            };
            // Square brackets are stripped from the prefix, then "_tmp_" and a fresh Guid in
            // format N (32 hex digits) are appended. The dialect turns this into its temporary
            // table name. For example, prefix "[orders]" becomes "orders_tmp_" plus the Guid
            // digits before the dialect step.
            tableName = Dialect.GenerateTemporaryTableName(
                $"{tablePrefix.Replace("[", string.Empty).Replace("]", string.Empty)}_" +
                $"tmp_{Guid.NewGuid():N}");
        }

        /// <summary>
        /// Forwards to the ISet overload after passing the collection through ToHashSetIfRequired.
        /// </summary>
        public TempTableWrapper(ISession session, string tablePrefix, ICollection<T> values)
            : this(session, tablePrefix, values.ToHashSetIfRequired())
        {
        }

        public TempTableWrapper(ISession session, string tablePrefix, ISet<T> values)
            : this(session, tablePrefix)
        {
            // Rows are added at once, so constructing with values already creates and fills the
            // table.
            AddRows(values);
        }

        /// <summary>
        /// Reading the name creates the table if needed, so a caller that only reads the name still
        /// gets a real, empty table.
        /// </summary>
        public string TableName
        {
            get
            {
                CreateTableIfNotExists();
                return tableName;
            }
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        protected virtual string GetCreateTableQuery(string tableNameForCreate)
        {
            // Produces the dialect's create-temporary-table prefix, the name, and "(id <cast type>
            // NOT NULL PRIMARY KEY)". The primary key rejects duplicate values, and AddRows takes
            // a set.
            return Dialect.CreateTemporaryTableString + " " + tableNameForCreate + " (id " + typeDependantTemplates[typeof(T)].castType + " NOT NULL PRIMARY KEY)";
        }

        /// <summary>
        ///     Добавляет записи для указанных значений.
        /// </summary>
        /// <remarks>
        ///     Временная таблица создается автоматически при необходимости.
        /// </remarks>
        /// <param name="rows">Включаемые в таблицу строки.</param>
        public virtual void AddRows(ISet<T> rows)
        {
            // The type check runs before CREATE, so an unsupported T never creates a table.
            if (!typeDependantTemplates.ContainsKey(typeof(T)))
            {
                throw new NotSupportedException($"Type {typeof(T)} is not supported.");
            }

            CreateTableIfNotExists();

            // An empty set still leaves the table created, so queries against TableName see zero
            // rows rather than a missing table.
            if (rows.Count == 0)
            {
                return;
            }

            // MS SQL takes the bulk copy path instead of the INSERT batches below.
            var bulksCopyWriteToServerActive = DbType == DbTypes.MsSql;

            if (bulksCopyWriteToServerActive)
            {
                AddRowsWithSqlBulkCopy(rows);
                return;
            }

            using var enumerator = rows.GetEnumerator();
            var commands = new Dictionary<int, DbCommand>();
            try
            {
                // Each pass starts from the element MoveNext just positioned on. The do-while then
                // keeps adding until 1000 rows or the end. For 2500 rows this loop runs three
                // times, with 1000, 1000 and 500 rows.
                while (enumerator.MoveNext())
                {
                    // Capacity is capped by the set size, so a small set does not allocate 1000
                    // slots.
                    var rowsInBatch = new List<T>(Math.Min(InsertBatchSize, rows.Count));
                    do
                    {
                        rowsInBatch.Add(enumerator.Current);
                    } while (rowsInBatch.Count < InsertBatchSize && enumerator.MoveNext());

                    // Commands are cached per batch size within this call. In the 2500-row
                    // example, the 1000-row command is built once and reused, and a second command
                    // is built for the final 500.
                    var firstCommandInit = !commands.TryGetValue(rowsInBatch.Count, out var command);
                    if (firstCommandInit)
                    {
                        command = CreateInsertCommand(rowsInBatch.Count);
                        commands.Add(rowsInBatch.Count, command);
                    }

                    for (int i = 0; i < rowsInBatch.Count; i++)
                    {
                        // Parameters are positional. Index i matches temp_value_i in the command
                        // text, which CreateInsertCommand built in the same order.
                        command.Parameters[i].Value = rowsInBatch[i];
                    }

                    if (firstCommandInit)
                    {
                        // Prepare is called once per cached command, on its first execution.
                        // Reused executions skip it.
                        command.Prepare();
                    }

                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                // All cached commands are disposed whether the loop finishes or an insert throws.
                foreach (var command in commands.Values)
                {
                    command.Dispose();
                }
            }
        }

        private void AddRowsWithSqlBulkCopy(ISet<T> rows)
        {
            // The bulk path needs the concrete SqlClient connection, so the session connection is
            // cast directly.
            var sqlConnection = (SqlConnection)Session.Connection;

            var currentTransaction = Session.GetCurrentTransaction();

            SqlTransaction? sqlTransaction = null;

            if (currentTransaction != null
                && currentTransaction.IsActive)
            {
                var currentTransactionType = currentTransaction.GetType();
                // The underlying SqlTransaction is read by reflection from the NHibernate
                // transaction's non-public "trans" field. SqlClient requires a bulk copy on a
                // connection with a pending transaction to be given that transaction. If the field
                // is missing or null, an InvalidOperationException is thrown instead.
                var transactionImplField = currentTransactionType.GetField("trans", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                sqlTransaction = (SqlTransaction?)(transactionImplField?.GetValue(currentTransaction))
                    ?? throw new InvalidOperationException("The 'trans' field is not found or null in current NHibernate transaction.");
            }

            using var bulkCopy = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.Default, sqlTransaction);
            // Going through TableName rather than the field makes sure the table exists before the
            // copy starts.
            bulkCopy.DestinationTableName = this.TableName;
            // Sends 5000 rows per server batch with a 180-second timeout. Streaming pulls rows
            // from the reader as they are sent instead of buffering them.
            bulkCopy.BatchSize = 5000;
            bulkCopy.BulkCopyTimeout = 180;
            bulkCopy.EnableStreaming = true;
            // Maps the reader's single "id" column to the table's id column by name.
            bulkCopy.ColumnMappings.Add(IdColumn, IdColumn);

            // The reader owns the set's enumerator and disposes it when the reader is closed or
            // disposed.
            using var reader = new SingleColumnDataReader(rows.GetEnumerator());
            bulkCopy.WriteToServer(reader);
        }

        private DbCommand CreateInsertCommand(int batchSize)
        {
            // GetOrAdd reuses the shared template for this batch size or builds it. The factory
            // may run more than once under concurrency, but templates for equal sizes are
            // identical.
            var insertBatchTemplate = InsertBatchTemplates.GetOrAdd(batchSize, i => CreateInsertBatchTemplate(i));

            var command = Session.Connection.CreateCommand();
            try
            {
                // The final text has the form "INSERT INTO <table>(id) VALUES (@temp_value_0),…;"
                // with one placeholder group per row.
                command.CommandText = string.Format(
                    RowsInsertTemplate,
                    TableName,
                    IdColumn,
                    insertBatchTemplate.ValuesSql);

                var currentTransaction = Session.GetCurrentTransaction();
                if (currentTransaction != null
                    && currentTransaction.IsActive)
                {
                    // Enlisting attaches the command to the session's active transaction, so the
                    // inserts belong to it.
                    currentTransaction.Enlist(command);
                }

                for (var i = 0; i < batchSize; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = insertBatchTemplate.ParameterNames[i];
                    // Every parameter gets the DbType that GetParameterDbType picks for T.
                    parameter.DbType = GetParameterDbType();
                    command.Parameters.Add(parameter);
                }

                return command;
            }
            catch
            {
                // A partly built command is disposed before rethrowing, since no caller will
                // receive it.
                command.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Mirrors the keys of typeDependantTemplates. Guid, byte, short, int and long map to the
        /// matching DbType, and anything else throws.
        /// </summary>
        private static DbType GetParameterDbType()
        {
            if (typeof(T) == typeof(Guid))
            {
                return System.Data.DbType.Guid;
            }
            if (typeof(T) == typeof(byte))
            {
                return System.Data.DbType.Byte;
            }
            if (typeof(T) == typeof(short))
            {
                return System.Data.DbType.Int16;
            }
            if (typeof(T) == typeof(int))
            {
                return System.Data.DbType.Int32;
            }
            if (typeof(T) == typeof(long))
            {
                return System.Data.DbType.Int64;
            }

            throw new NotSupportedException($"Type {typeof(T)} is not supported.");
        }

        private static InsertBatchTemplate CreateInsertBatchTemplate(int batchSize)
        {
            // For a batch size of 3, the names are temp_value_0, temp_value_1 and temp_value_2.
            // Each becomes "(@temp_value_n)" in the comma-joined VALUES text.
            var parameterNames = Enumerable.Range(0, batchSize)
                .Select(i => $"temp_value_{i}")
                .ToArray();
            var valuesSql = parameterNames
                .Select(parameterName => $"(@{parameterName})")
                .JoinWithComma();
            return new InsertBatchTemplate(valuesSql, parameterNames);
        }

        /// <summary>
        /// Repeated calls after a successful CREATE do nothing. If CREATE throws, the flag stays
        /// false and the next call tries again.
        /// </summary>
        protected void CreateTableIfNotExists()
        {
            if (initialized)
            {
                return;
            }

            var queryString = GetCreateTableQuery(tableName);

            Session.CreateSQLQuery(queryString).ExecuteUpdate();

            initialized = true;
        }

        /// <summary>
        ///     Вызывает дроп временной таблицы.
        /// </summary>
        /// <remarks>
        ///     Для указанного инстанта сессии приватным решением принято не закрывать сессию, но и не ожидать ее ответного сигнала. 
        /// </remarks>
        public void Dispose()
        {
            // No table was created, so there is nothing to drop.
            if (!initialized)
            {
                return;
            }

            if (!Session.IsOpen)
            {
                //NOTE: сессия закрылась до освобождения ресурсов класса (так же возможно закрыта в случаях ошибок метода)
                //В таких случаях таблицу не удалить и не нужно, она автоматически удалится в конце сессии.
                //Проверку сделал, т.к. в методе есть шанс ошибки ObjectDisposedException.
                return;
            }
            if (MetaTablesHelper.IsValueCreated
                && !MetaTablesHelper.Value.TableExists(this.Session, this.tableName))
            {
                //NOTE: таблица уже может быть удалена в случае, когда общение с кластером организовано через передачу массива значений внутрь запроса.
                return;
            }

            // The table is dropped with plain SQL on the same session. Any failure of the DROP
            // propagates out of Dispose.
            var queryString = "DROP TABLE " + this.tableName;

            //Hack http://stackoverflow.com/questions/27084885/sonarqube-c-how-to-dispose-sqlquery
            Session.CreateSQLQuery(queryString)
                .ExecuteUpdate();
        }

        /// <summary>
        /// Forward-only IDataReader over the set's enumerator, shaped for SqlBulkCopy. It exposes
        /// one column named "id" of type T and one row per element.
        /// </summary>
        private sealed class SingleColumnDataReader : IDataReader
        {
            private readonly IEnumerator<T> enumerator;
            private bool closed;
            private bool disposed;

            public SingleColumnDataReader(IEnumerator<T> enumerator)
            {
                this.enumerator = enumerator;
            }

            public bool Read()
            {
                // Returns false once the reader is closed, even if the enumerator still has items.
                return !closed && enumerator.MoveNext();
            }

            public object GetValue(int i)
            {
                if (i != 0)
                {
                    throw new IndexOutOfRangeException();
                }
                // Returns the element of the current row, which is meaningful only after Read
                // returned true.
                return enumerator.Current!;
            }

            public int FieldCount => 1;

            public string GetName(int i)
            {
                if (i != 0)
                {
                    throw new IndexOutOfRangeException();
                }
                return IdColumn;
            }

            public int GetOrdinal(string name)
            {
                // The name lookup ignores case and returns -1 for any other name rather than
                // throwing.
                if (!string.Equals(name, IdColumn, StringComparison.OrdinalIgnoreCase))
                {
                    return -1;
                }
                return 0;
            }

            public Type GetFieldType(int i)
            {
                if (i != 0)
                {
                    throw new IndexOutOfRangeException();
                }
                return typeof(T);
            }

            public string GetDataTypeName(int i)
            {
                return GetFieldType(i).Name;
            }

            public bool IsDBNull(int i)
            {
                return GetValue(i) == null;
            }

            public object this[int i] => GetValue(i);

            public object this[string name] => GetValue(GetOrdinal(name));

            public int GetValues(object[] values)
            {
                // Fills only the first slot, since the reader has a single column.
                if (values.Length == 0)
                {
                    return 0;
                }
                values[0] = enumerator.Current!;
                return 1;
            }

            public void Close()
            {
                // Closing disposes the reader, so the enumerator is released and later Read calls
                // return false.
                Dispose();
            }

            public bool IsClosed => closed;

            public int Depth => 0;

            public DataTable? GetSchemaTable()
            {
                return null;
            }

            public bool NextResult()
            {
                return false;
            }

            public int RecordsAffected => -1;

            public bool GetBoolean(int i)
            {
                return (bool)GetValue(i);
            }

            public byte GetByte(int i)
            {
                return (byte)GetValue(i);
            }

            public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
            {
                throw new NotSupportedException();
            }

            public char GetChar(int i)
            {
                return (char)GetValue(i);
            }

            public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
            {
                throw new NotSupportedException();
            }

            public IDataReader GetData(int i)
            {
                throw new NotSupportedException();
            }

            public DateTime GetDateTime(int i)
            {
                return (DateTime)GetValue(i);
            }

            public decimal GetDecimal(int i)
            {
                return (decimal)GetValue(i);
            }

            public double GetDouble(int i)
            {
                return (double)GetValue(i);
            }

            public float GetFloat(int i)
            {
                return (float)GetValue(i);
            }

            public Guid GetGuid(int i)
            {
                return (Guid)GetValue(i);
            }

            public short GetInt16(int i)
            {
                // Convert widens smaller types, so a byte or short value can be read through the
                // Int16, Int32 or Int64 getters. A value outside the target range throws
                // OverflowException.
                return Convert.ToInt16(GetValue(i));
            }

            public int GetInt32(int i)
            {
                return Convert.ToInt32(GetValue(i));
            }

            public long GetInt64(int i)
            {
                return Convert.ToInt64(GetValue(i));
            }

            public string GetString(int i)
            {
                return Convert.ToString(GetValue(i))!;
            }

            public void Dispose()
            {
                if (disposed)
                {
                    return;
                }
                // The flag makes repeated Dispose or Close calls harmless, so the enumerator is
                // disposed only once.
                disposed = true;
                closed = true;
                enumerator.Dispose();
            }
        }
    }
}
