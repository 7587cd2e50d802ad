namespace jalneLio.Common.Hibernate.DdlHelper
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Common.Domain.DAL;
	using Helpers;
	using NHibernate;
	using NHibernate.Transform;

	/// <summary>
	/// DDL-хелпер.
	/// </summary>
	public abstract class DdlHelper : IDdlHelper
	{
		/// <summary>
		/// Удалить колонку с ограничениями.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		public abstract void DropColumnWithConstraints(ISessionManager sessionManager, string table, string column);
		/// <summary>
		/// Удалить ограничения.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		public abstract void DropConstraints(ISessionManager sessionManager, string table, string column);
		/// <summary>
		/// Удалить таблицу с внешними ключами.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		public abstract void DropTableWithForeignKeys(ISessionManager sessionManager, string table);
		/// <summary>
		/// Удаление всех внешних ключей в таблице.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		public abstract void DropForeignKeysForTable(ISessionManager sessionManager, string table);
		/// <summary>
		/// Переименовать колонку.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="currentColumnName">Название колонки.</param>
		/// <param name="newColumnName">Новое название колонки.</param>
		public abstract void RenameColumn(ISessionManager sessionManager, string tableName, string currentColumnName, string newColumnName);
		/// <summary>
		/// Переименовать таблицу.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="currentName">Текущее название таблицы.</param>
		/// <param name="newName">Новое название таблицы.</param>
		public abstract void RenameTable(ISessionManager sessionManager, string currentName, string newName);
		/// <summary>
		/// Перенести первичный ключ на другую колонку.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="newPkColumn">Новый первичный ключ.</param>
		/// <param name="clustered">Параметр кластеризованности.</param>
		public abstract void MovePrimaryKeyToColumn(ISessionManager sessionManager, string table, string newPkColumn, bool clustered);
		/// <summary>
		/// Изменить тип колонки.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		/// <param name="type">Тип.</param>
		/// <param name="notNull">Параметр NotNull.</param>
		public abstract void ChangeColumn(ISessionManager sessionManager, string table, string column, string type, bool notNull);
		/// <summary>
		/// Создать индекс.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="indexName">Название индекса.</param>
		/// <param name="tableName">Название таблицы.</param>
		/// <param name="clustered">Параметр кластеризованности.</param>
		/// <param name="unique">Параметр уникальности.</param>
		/// <param name="columnNames">Название колонок.</param>
		/// <param name="includedColumns">Включенные колонки.</param>
		/// <param name="filter">Фильтр.</param>
		/// <param name="fillFactor">Параметр заполняемости.</param>
		public abstract void CreateIndex(ISessionManager sessionManager, string indexName, string tableName, bool clustered, bool unique, string[] columnNames, string[] includedColumns, string filter, int fillFactor);
		/// <summary>
		/// Удалить индекс.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="indexName">Название индекса.</param>
		/// <param name="tableName">Название таблицы.</param>
		public abstract void DropIndex(ISessionManager sessionManager, string indexName, string tableName);
		/// <summary>
		/// Переименовать индекс.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="oldIndexName">Старое название.</param>
		/// <param name="newIndexName">Новое название.</param>
		public abstract void RenameIndex(ISessionManager sessionManager, string tableName, string oldIndexName, string newIndexName);
		/// <summary>
		/// Добавить функцию.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="functionName">Название функции.</param>
		/// <param name="function">Функция.</param>
		/// <param name="overrideIfExists">Параметр переписи, если существует.</param>
		public abstract void AddFunctionIfNeeded(ISessionManager sessionManager, string functionName, string function, bool overrideIfExists);
		/// <summary>
		/// Добавить процедуру.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="procedureName">Название процедуры.</param>
		/// <param name="procedure">Процедура.</param>
		/// <param name="overrideIfExists">Параметр переписи, если существует.</param>
		public abstract void AddProcedureIfNeeded(ISessionManager sessionManager, string procedureName, string procedure, bool overrideIfExists);

		/// <summary>
		/// Запрос дефолтных ограничений.
		/// </summary>
		protected abstract string RequestDefaultConstraints { get; }
		/// <summary>
		/// Установить дефолтное значение колонки.
		/// </summary>
		/// <param name="session">Сессия.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="column">Колонка.</param>
		/// <param name="defaultValue">Дефолтное значение.</param>
		public abstract void SetColumnDefaultValue(ISession session, string tableName, string column, string defaultValue);
		
		#region Public

		/// <summary>
		/// Создать таблицу.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		/// <param name="type">Тип.</param>
		/// <param name="notNull">Не пустая колонка.</param>
		/// <param name="defaultValue">Дефолтное значение.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void CreateTable(
			ISessionManager sessionManager,
			string table,
			string column,
			string type,
			bool notNull,
			string defaultValue = null)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}
			if (column == null)
			{
				throw new ArgumentNullException("column");
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			// Brackets are stripped and names validated before they are concatenated into raw DDL;
			// the type and default value are not passed through this check.
			PrepareNames(ref table, ref column);

			string notNullStr = notNull ? " not null " : string.Empty;
			// An empty default is treated like null, so no default clause is emitted for "".
			string defaultStr = string.IsNullOrEmpty(defaultValue) ? string.Empty : " default " + defaultValue;

			// Example: table "Dish", column "Id", type "int", notNull true gives "create table
			// Dish (Id int not null )".
			string request = "create table " + table + " (" + column + " " + type + notNullStr + defaultStr + ")";
			sessionManager.ExecuteNativeUpdate(request);
		}
		/// <summary>
		/// Создать колонку.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		/// <param name="type">Тип.</param>
		/// <param name="notNull">Не пустая колонка.</param>
		/// <param name="defaultValue">Дефолтное значение.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void CreateColumn(
			ISessionManager sessionManager,
			string table,
			string column,
			string type,
			bool notNull,
			string defaultValue = null)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			// Table and column are not null-checked here, unlike CreateTable; any rejection of
			// null comes from PrepareName.
			PrepareNames(ref table, ref column);

			string request = "alter table " + table + " add " + column + " " + type + " ";

			if (notNull)
			{
				// The not null clause comes before the default clause, matching the order used by
				// CreateTable.
				request += " not null ";
			}

			if (!string.IsNullOrEmpty(defaultValue))
			{
				request += " default " + defaultValue;
			}

			sessionManager.ExecuteNativeUpdate(request);
		}
		/// <summary>
		/// Изменить дефолное значение колонки.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		/// <param name="defaultValue">Дефолтное значение.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void ChangeColumnDefaultValue(ISessionManager sessionManager, string table, string column, string defaultValue)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}
			PrepareNames(ref table, ref column);

			// Runs inside a transaction because the dialect-specific setter may need several
			// statements, such as dropping an old default before adding a new one.
			sessionManager.RunTransacted(session => SetColumnDefaultValue(session, table, column, defaultValue));
		}
		/// <summary>
		/// Создать не пустую колонку.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="column">Колонка.</param>
		/// <param name="type">Тип.</param>
		/// <param name="initialValue">Дефолтное значение.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void CreateNotNullColumn(ISessionManager sessionManager, string table, string column, string type, string initialValue)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}
			if (column == null)
			{
				throw new ArgumentNullException("column");
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (initialValue == null)
			{
				throw new ArgumentNullException("initialValue");
			}
			// Supplying the initial value as a default lets the column be added as not null to a
			// table that already has rows.
			CreateColumn(sessionManager, table, column, type, true, initialValue);
		}
		/// <summary>
		/// Создание последовательности.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="sequenceName">Название последовательности.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void CreateSequence(ISessionManager sessionManager, string sequenceName)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}
			if (sequenceName == null)
			{
				throw new ArgumentNullException("sequenceName");
			}

			// Only the name is validated; the sequence parameters below are fixed text.
			sequenceName = PrepareName(sequenceName);

			// Every sequence starts at 1, steps by 1 and caches 10 values, so a restart can leave
			// gaps of up to 10.
			string request = "create sequence " + sequenceName + " as bigint start with 1 increment by 1 cache 10";
			sessionManager.ExecuteNativeUpdate(request);
		}
		/// <summary>
		/// Удалить ограничение.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <param name="constraintName">Название ограничения.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void DropConstraint(ISessionManager sessionManager, string table, string constraintName)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}

			// The constraint name is validated the same way as the table name because both are
			// spliced into the statement.
			PrepareNames(ref table, ref constraintName);

			sessionManager.ExecuteNativeUpdate("alter table " + table + " drop constraint " + constraintName);
		}
		/// <summary>
		/// Удалить таблицу.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="table">Таблица.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void DropTable(ISessionManager sessionManager, string table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}

			// A null session manager is not checked here and fails only at the call below.
			table = PrepareName(table);
			sessionManager.ExecuteNativeUpdate(string.Format("drop table {0}", table));
		}

		/// <summary>
		/// Добавить ограничение check.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="constraintName">Название ограничения.</param>
		/// <param name="constraintItself">Объект ограничения.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void AddCheckConstraint(ISessionManager sessionManager, string tableName, string constraintName, string constraintItself)
		{
			if (tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}
			if (constraintName == null)
			{
				throw new ArgumentNullException("constraintName");
			}
			if (constraintItself == null)
			{
				throw new ArgumentNullException("constraintItself");
			}

			// The check expression itself is inserted verbatim; only the table and constraint
			// names go through validation.
			PrepareNames(ref tableName, ref constraintName);
			sessionManager.ExecuteNativeUpdate("ALTER TABLE " + tableName + " ADD CONSTRAINT " + constraintName + " CHECK (" + constraintItself + ")");
		}
		/// <summary>
		/// Добавить ограничения на внешний ключ.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="columnName">Колонка.</param>
		/// <param name="parentTableName">Родительская таблица.</param>
		/// <param name="parentColumnName">Родительская колонка.</param>
		/// <param name="constraintName">Название ограничения.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void AddForeignKeyConstraint(
			ISessionManager sessionManager,
			string tableName,
			string columnName,
			string parentTableName,
			string parentColumnName,
			string constraintName)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}

			// All five names are validated before the statement is built, so a bad name aborts
			// before anything runs.
			PrepareNames(ref tableName, ref columnName);
			PrepareNames(ref parentTableName, ref parentColumnName, ref constraintName);
			sessionManager.ExecuteNativeUpdate(
				"ALTER TABLE "
				+ tableName
				+ " ADD CONSTRAINT "
				+ constraintName
				+ " FOREIGN KEY ("
				+ columnName
				+ ") REFERENCES "
				+ parentTableName
				+ " ("
				+ parentColumnName
				+ ")");
		}
		/// <summary>
		/// Добавить первичный ключ.
		/// </summary>
		/// <param name="sessionManager">Менеджер сессий.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="columnNames">Колонки.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public void AddPrimaryKey(ISessionManager sessionManager, string tableName, params string[] columnNames)
		{
			if (sessionManager == null)
			{
				throw new ArgumentNullException("sessionManager");
			}
			if (tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}
			// An empty array is rejected along with null, since a primary key with no columns
			// would be invalid SQL.
			if (columnNames == null || !columnNames.Any())
			{
				throw new ArgumentNullException("columnNames");
			}

			tableName = PrepareName(tableName);
			// Each column name is validated separately and then comma-joined, so a composite key
			// keeps the given column order.
			sessionManager.ExecuteNativeUpdate("ALTER TABLE " + tableName + " ADD PRIMARY KEY (" + PrepareNames(columnNames).JoinWithComma() + ")");
		}

		/// <summary>
		/// Получить дефолтные ограничения колонки.
		/// </summary>
		/// <param name="session">Сессия.</param>
		/// <param name="tableName">Таблица.</param>
		/// <param name="columnName">Колонка.</param>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если значение пустое.</exception>
		public IList<ColumnConstraint> GetDefaultColumnConstraints(ISession session, string tableName, string columnName = null)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (string.IsNullOrWhiteSpace(tableName))
			{
				throw new ArgumentNullException("tableName");
			}

			// The query text comes from the dialect-specific subclass and must declare the
			// parameters "tableName" and "columnName".
			return session.CreateSQLQuery(RequestDefaultConstraints)
				.SetString("tableName", tableName)
				.SetString("columnName", columnName)
				.SetResultTransformer(Transformers.AliasToBean<ColumnConstraint>())
				.List<ColumnConstraint>();
		}
		#endregion

		#region Protected Static
		/// <summary>
		/// Выполняет подготовку имени.
		/// </summary>
		/// <param name="name">Название.</param>
		/// <returns>Подготовленное имя.</returns>
		protected static string PrepareName(string name)
		{
			// Brackets are removed before validation, so "[Dish]" and "Dish" yield the same name.
			name = MiscellaniousHelper.RemoveSquareBrackets(name);
			MiscellaniousHelper.ValidateName(name);

			return name;
		}
		/// <summary>
		/// Выполняет подготовку имени.
		/// </summary>
		/// <param name="name1">Название 1.</param>
		/// <param name="name2">Название 2.</param>
		protected static void PrepareNames(ref string name1, ref string name2)
		{
			name1 = PrepareName(name1);
			name2 = PrepareName(name2);
		}
		/// <summary>
		/// Выполняет подготовку имени.
		/// </summary>
		/// <param name="name1">Название 1.</param>
		/// <param name="name2">Название 2.</param>
		/// <param name="name3">Название 3.</param>
		protected static void PrepareNames(ref string name1, ref string name2, ref string name3)
		{
			name1 = PrepareName(name1);
			name2 = PrepareName(name2);
			name3 = PrepareName(name3);
		}
		/// <summary>
		/// Выполняет подготовку имени.
		/// </summary>
		/// <param name="names">Названия.</param>
		/// <returns>Возвращает коллекцию подготовленных имен.</returns>
		protected static string[] PrepareNames(params string[] names)
		{
			// Throws on the first invalid name, so no partial result is returned.
			return names.Select(PrepareName).ToArray();
		}
		#endregion
	}
}
