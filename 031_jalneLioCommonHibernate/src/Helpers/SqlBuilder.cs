/*
 * Builds SQL text by chaining calls that append to one StringBuilder, writing SQL Server or
 * PostgreSQL syntax according to the dialect read from HibernateUtil at construction. Row limits
 * are split in two: Select records the limit, ApplyTopN writes TOP right after SELECT for SQL
 * Server, and End or EndSubQuery writes LIMIT at the statement tail for PostgreSQL. An
 * update-by-join context makes From, Join, On and Where turn an UPDATE with a join into
 * PostgreSQL's UPDATE ... FROM ... WHERE form. Those calls must come in the order UpdateByJoin,
 * From with the same table and alias, Join, On, Where. In and Exists build subqueries in a
 * separate single-line builder.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Helpers
{
    public class SqlBuilder
    {
        /// <summary>
        /// Fixed at construction; it picks the dialect branch in every method that differs, and
        /// picks the '_' or '#' temp table prefix.
        /// </summary>
        public readonly bool IsPostgres;

        /// <summary>
        /// Holds all SQL text so far; methods only append to it, and ToString returns it.
        /// </summary>
        readonly StringBuilder sb = new StringBuilder();

        /// <summary>
        /// When true, EndLine and And break lines; when false, clauses are separated by single
        /// spaces, as in subquery builders.
        /// </summary>
        private bool autoNewLine;
        /// <summary>
        /// In placeholder mode the topN text is written verbatim with no TOP( ) or LIMIT wrapper,
        /// so any keyword and spacing must be in the string itself.
        /// </summary>
        private readonly bool usePlaceHoldersForTopN;
        /// <summary>
        /// Set by Select and cleared once the limit is written or the statement ends, so a limit is
        /// emitted at most once per statement.
        /// </summary>
        private bool useTopN;
        private string topNValue;

        /// <summary>
        /// Per-builder state of the update-by-join steps; see UpdateByJoinContext.
        /// </summary>
        private readonly UpdateByJoinContext ctx = new UpdateByJoinContext();
        private readonly ISqlQueryHelper helper;
        private readonly string tempTablePrefix;
        /// <summary>
        /// Shared by all instances and incremented with Interlocked, so the CTE aliases built by
        /// RowCount differ even across threads.
        /// </summary>
        private static long uniqueNumber;

        public SqlBuilder(bool autoNewLine = true, bool usePlaceHoldersForTopN = true)
        {
            this.autoNewLine = autoNewLine;
            this.usePlaceHoldersForTopN = usePlaceHoldersForTopN;
            IsPostgres = HibernateUtil.IsPostgres();
            helper = HibernateUtil.GetSqlQueryHelper();
            tempTablePrefix = IsPostgres ? "_" : "#";
        }

        /// <summary>
        /// For non-placeholder mode only. A count of zero or less throws, placeholder mode throws,
        /// and otherwise the number is passed on as text, so 10 becomes "10".
        /// </summary>
        public SqlBuilder Select(string content, int topN)
        {
            if(topN <= 0)
                throw new ArgumentOutOfRangeException(nameof(topN), topN, "TopN should be greater then zero or not defined.");

            if(usePlaceHoldersForTopN)
                throw new ArgumentOutOfRangeException(nameof(topN), topN, "Concrete value can't be used in usePlaceHoldersForTopN mode.");

            return Select(content, topN.ToString());
        }

        /// <summary>
        /// A null or blank topN leaves any earlier limit state untouched rather than clearing it.
        /// Example: Select("a.Id", "10") gives "SELECT TOP(10) a.Id" on SQL Server; on PostgreSQL
        /// it gives "SELECT a.Id" and End later adds "LIMIT 10 ;".
        /// </summary>
        public SqlBuilder Select(string content, string topN = null)
        {
            if (!string.IsNullOrWhiteSpace(topN))
            {
                useTopN = true;
                topNValue = topN;
            }
            sb.Append("SELECT ");
            ApplyTopN();
            sb.Append(content);
            EndLine();
            return this;
        }

        /// <summary>
        /// During an update-by-join, the first From must repeat the UpdateByJoin table and alias,
        /// or it throws. On PostgreSQL the target is already named by UPDATE, so From writes
        /// nothing and only marks the step. On SQL Server the context ends and a normal FROM
        /// follows, giving UPDATE alias SET ... FROM table alias.
        /// </summary>
        public SqlBuilder From(string tableName, string alias = null)
        {
            if(ctx.IsActive && !ctx.IsFromApplied)
            {
                if (tableName != ctx.TableName || alias != ctx.Alias)
                {
                    throw new ArgumentException("Unexpected values for UpdateByJoinContext. Expected '" + ctx.TableName +
                                  "'+'" + ctx.Alias + "' but was '" + tableName + "'+'" + alias + "'.");
                }
                if (IsPostgres)
                {
                    ctx.IsFromApplied = true;
                    return this;
                }
                ctx.Exit();
            }

            sb.Append("FROM ").Append(helper.GetSqlTableName(tableName));
            if(alias != null) sb.Append(" ").Append(alias);
            EndLine();
            return this;
        }

        /// <summary>
        /// The name gets the dialect prefix, the same one used by CreateTempTable and
        /// GetTempTableName. Unlike From, no line end is written.
        /// </summary>
        public SqlBuilder FromTempTable(string tableName, string alias = null)
        {
            sb.Append("FROM ").Append(tempTablePrefix + tableName);
            if(alias != null) sb.Append(" ").Append(alias);
            return this;
        }

        /// <summary>
        /// While an update-by-join is active, the stored join condition becomes the WHERE and
        /// content is ANDed to it.
        /// </summary>
        public SqlBuilder Where(string content)
        {
            if (ctx.IsActive)
            {
                return WhereForUpdateByJoin(content);
            }
            sb.Append("WHERE ").Append(content).Append(" ");
            return this;
        }

        /// <summary>
        /// Example: after On("o.CId = c.Id"), calling Where("c.X = 1") writes "WHERE o.CId = c.Id "
        /// and then "AND c.X = 1".
        /// </summary>
        private SqlBuilder WhereForUpdateByJoin(string content)
        {
            ctx.ThrowIfNotActive();
            if (!IsPostgres)
            {
                throw new InvalidOperationException("Wrong inner state. IsActive is true in Where call for non postgres dialect. M.b. you forgot to call From previously?");
            }
            if (!ctx.IsJoinApplied)
            {
                throw new InvalidOperationException("Wrong inner state. IsJoinApplied is false in Where call. M.b. you forgot to call Join+On previously?");
            }

            // The condition is read before Exit clears it. Exit must also run before the Where
            // call below, or that call would come straight back into this method.
            var joinOnContent = ctx.JoinOnContent;
            ctx.Exit();
            return Where(joinOnContent).And(content);
        }

        /// <summary>
        /// With autoNewLine the AND starts an indented new line; a trailing space lets further text
        /// follow directly.
        /// </summary>
        public SqlBuilder And(string content)
        {
            if (autoNewLine) sb.AppendLine().Append("    ");
            sb.Append("AND ").Append(content).Append(" ");
            return this;
        }

        /// <summary>
        /// Bare AND for chains that supply the condition next, such as And().Not.Exists(...).
        /// </summary>
        public SqlBuilder And()
        {
            if (autoNewLine) sb.AppendLine().Append("    ");
            sb.Append("AND ");
            return this;
        }

        /// <summary>
        /// The subquery is built in a separate builder with line breaks off and the same
        /// placeholder mode. EndSubQuery puts any PostgreSQL LIMIT inside the parentheses instead
        /// of ending with a semicolon.
        /// </summary>
        public SqlBuilder In(Action<SqlBuilder> subQueryBuilder)
        {
            var innerBuilder = new SqlBuilder(false, usePlaceHoldersForTopN);
            subQueryBuilder(innerBuilder);
            innerBuilder.EndSubQuery();
            return In(innerBuilder.ToString());
        }

        public SqlBuilder In(string content)
        {
            sb.Append("IN (").Append(content).Append(") ");
            return this;
        }

        public SqlBuilder Exists(Action<SqlBuilder> subQueryBuilder)
        {
            var innerBuilder = new SqlBuilder(false, usePlaceHoldersForTopN);
            subQueryBuilder(innerBuilder);
            innerBuilder.EndSubQuery();
            sb.Append("EXISTS (").Append(innerBuilder).Append(") ");
            return this;
        }

        /// <summary>
        /// When given, the alias sits between DELETE and the FROM that a later From call adds.
        /// </summary>
        public SqlBuilder Delete(string alias = null)
        {
            sb.Append("DELETE");
            if (alias != null)
            {
                sb.Append(" ").Append(alias).Append(" ");
            }
            EndLine();
            return this;
        }

        public SqlBuilder Update(string tableNameOrAlias, string alias = null)
        {
            sb.Append("UPDATE ").Append(helper.GetSqlTableName(tableNameOrAlias));
            if(alias != null) sb.Append(" ").Append(alias);
            EndLine();
            return this;
        }

        /// <summary>
        /// Starts the update-by-join context. PostgreSQL gets UPDATE table alias; SQL Server gets
        /// UPDATE alias, with the table named later by From. On PostgreSQL,
        /// UpdateByJoin("Orders","o"), Set, From("Orders","o"), Join("Customers","c"), On("o.CId =
        /// c.Id"), Where("c.Active = 1") yields roughly UPDATE Orders o SET ... FROM Customers c
        /// WHERE o.CId = c.Id AND c.Active = 1.
        /// </summary>
        public SqlBuilder UpdateByJoin(string tableName, string alias)
        {
            ctx.Enter(tableName, alias);
            if (IsPostgres)
            {
                return Update(tableName, alias);
            }
            sb.Append("UPDATE ").Append(alias);
            EndLine();
            return this;
        }

        /// <summary>
        /// On PostgreSQL, the first Join of an active update-by-join becomes a FROM. Every other
        /// join is written as JOIN with the helper-quoted table name.
        /// </summary>
        public SqlBuilder Join(string tableName, string alias, string joinType = null)
        {
            if (ctx.IsActive && !ctx.IsJoinApplied)
            {
                return JoinForUpdateByJoin(tableName, alias, joinType);
            }
            if(joinType != null)
                sb.Append(joinType).Append(" ");
            sb.Append("JOIN ").Append(helper.GetSqlTableName(tableName)).Append(" ").Append(alias).Append(" ");
            return this;
        }

        /// <summary>
        /// Delegates to From with the joined table. Because From was already applied, its context
        /// check is skipped and a real FROM is written. If From was not called first, From compares
        /// the joined table with the UPDATE target and throws.
        /// </summary>
        private SqlBuilder JoinForUpdateByJoin(string tableName, string alias, string joinType)
        {
            ctx.ThrowIfNotActive();
            if (!IsPostgres)
            {
                throw new InvalidOperationException("Wrong inner state. IsActive is true in Join call for non postgres dialect. M.b. you forgot to call From previously?");
            }
            if(joinType != null)
                throw new InvalidOperationException("Join type can't be used with the 1st join table in update query for postgres because it will be replaced by FROM clause with WHERE condition.");
            From(tableName, alias);
            return this;
        }

        /// <summary>
        /// Outside the first join of an update-by-join this writes ON and a line end; inside it the
        /// condition is only stored.
        /// </summary>
        public SqlBuilder On(string content)
        {
            if (ctx.IsActive && !ctx.IsJoinApplied)
            {
                return OnForUpdateByJoin(content);
            }
            sb.Append("ON ").Append(content);
            EndLine();
            return this;
        }

        /// <summary>
        /// The stored condition is later moved into WHERE by WhereForUpdateByJoin, because
        /// PostgreSQL's UPDATE ... FROM takes no ON clause.
        /// </summary>
        private SqlBuilder OnForUpdateByJoin(string content)
        {
            ctx.ThrowIfNotActive();
            if (!IsPostgres)
            {
                throw new InvalidOperationException("Wrong inner state. IsActive is true in \"On\" call for non postgres dialect. M.b. you forgot to call From previously?");
            }
            ctx.JoinOnContent = content;
            ctx.IsJoinApplied = true;
            return this;
        }

        public SqlBuilder RowCount(Action<SqlBuilder> innerQueryBuilder)
        {
            if (IsPostgres)
            {
                var cteAlias = $"__cte_{GetNextNumber()}";
                With(cteAlias, _ =>
                {
                    // The lambda ignores its argument and writes to this builder, which is the
                    // same instance With passes in.
                    innerQueryBuilder(this);
                    Returning("1");
                })
                    .AppendLine()
                    .Select("CAST(COUNT(*) as int)")
                    .From(cteAlias)
                    .End();
            }
            else
            {
                innerQueryBuilder(this);
                sb.AppendLine();
                // The semicolon is part of the select content, so no End call follows.
                Select("@@ROWCOUNT;");
            }
            return this;
        }

        public SqlBuilder Set(string content)
        {
            sb.Append("SET ").Append(content);
            EndLine();
            return this;
        }

        /// <summary>
        /// Reading this property appends NOT as a side effect, so it is meant for a fluent chain.
        /// </summary>
        public SqlBuilder Not
        {
            get
            {
                sb.Append("NOT ");
                return this;
            }
        }

        public SqlBuilder AppendLine()
        {
            sb.AppendLine();
            return this;
        }

        /// <summary>
        /// Writes any pending PostgreSQL LIMIT and clears the limit state, so the next statement in
        /// the same builder starts without one. It then ends the statement with a semicolon and a
        /// newline.
        /// </summary>
        public SqlBuilder End()
        {
            ApplyLimitN();
            useTopN = false;
            topNValue = null;
            sb.AppendLine(";");
            return this;
        }
        /// <summary>
        /// Same as End but without the semicolon, for text that goes inside parentheses.
        /// </summary>
        private void EndSubQuery()
        {
            ApplyLimitN();
            useTopN = false;
            topNValue = null;
            EndLine();
        }

        /// <summary>
        /// PostgreSQL drops and recreates _name as the result of the select, and the LIMIT comes
        /// from a later End. SQL Server writes SELECT ... INTO #name, and the caller's following
        /// From completes the statement. A blank select or a blank name throws
        /// ArgumentNullException.
        /// </summary>
        public SqlBuilder CreateTempTable(string selectContent, string tempTableName, string topN = null)
        {
            if (selectContent.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException(nameof(selectContent), "Select content is not defined.");
            }
            if (tempTableName.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException(nameof(tempTableName), "Temp table name is not defined.");
            }
            if(IsPostgres)
            {
                sb.Append("DROP TABLE IF EXISTS _").Append(tempTableName).AppendLine(";");
                sb.Append("CREATE TEMP TABLE _").Append(tempTableName).AppendLine(" AS");
                Select(selectContent, topN);
            }
            else
            {
                Select(selectContent, topN);
                sb.Append("INTO #").AppendLine(tempTableName);
            }           
            return this;
        }

        /// <summary>
        /// Adds the SQL Server table hint only; on PostgreSQL nothing is written, so the call can
        /// be chained for both dialects.
        /// </summary>
        public SqlBuilder NoLock
        {
            get
            {
                if(!IsPostgres) sb.Append("(NOLOCK) ");
                return this;
            }
        }

        /// <summary>
        /// The CTE body is written by the callback into this same builder, between "as (" and ")".
        /// </summary>
        public SqlBuilder With(string alias, Action<SqlBuilder> cteQueryBuilder)
        {
            sb.Append("WITH ").Append(alias).Append(" as (");
            cteQueryBuilder(this);
            sb.AppendLine(")");
            return this;
        }

        /// <summary>
        /// RETURNING is PostgreSQL-only; on SQL Server this call writes nothing.
        /// </summary>
        public SqlBuilder Returning(string content)
        {
            if(IsPostgres) sb.Append("RETURNING ").Append(content).Append(" ");
            return this;
        }


        public void AutoNewLineOff()
        {
            autoNewLine = false;
        }

        public void AutoNewLineOn()
        {
            autoNewLine = true;
        }

        public string GetTempTableName(string tableName)
        {
            return tempTablePrefix + tableName;
        }

        public override string ToString()
        {
            return sb.ToString();
        }

        /// <summary>
        /// Separates clauses with a newline, or with a space when autoNewLine is off, so
        /// single-line subqueries stay valid.
        /// </summary>
        private void EndLine()
        {
            if (autoNewLine)
                sb.AppendLine();
            else sb.Append(" ");
        }

        /// <summary>
        /// Runs right after SELECT and acts on SQL Server only. On PostgreSQL it leaves useTopN set
        /// so that ApplyLimitN can write LIMIT at the end. Clearing useTopN after writing stops End
        /// from writing the value a second time.
        /// </summary>
        private void ApplyTopN()
        {
            if(!useTopN || IsPostgres) return;
            if (usePlaceHoldersForTopN)
            {
                sb.Append(topNValue);
            }
            else
            {
                sb.Append("TOP(").Append(topNValue).Append(") ");
            }
            useTopN = false;
        }

        /// <summary>
        /// Mirror of ApplyTopN for the statement tail, on PostgreSQL only: topN "10" gives "LIMIT
        /// 10 " just before End's semicolon.
        /// </summary>
        private void ApplyLimitN()
        {
            if (!useTopN || !IsPostgres) return;
            if (usePlaceHoldersForTopN)
            {
                sb.Append(topNValue);
            }
            else
            {
                sb.Append("LIMIT ").Append(topNValue).Append(" ");
            }
            useTopN = false;
        }

        /// <summary>
        /// The atomic increment returns 1 on the first call in a process, then 2, and so on.
        /// </summary>
        private static long GetNextNumber()
        {
            return Interlocked.Increment(ref uniqueNumber);
        }

        /// <summary>
        /// Tracks one update-by-join. Enter starts it, From and On set the flags, and Exit clears
        /// everything so that later From, Join, On and Where calls behave normally.
        /// </summary>
        class UpdateByJoinContext
        {
            public bool IsActive { get; private set; }
            public bool IsFromApplied { get; set; }
            public bool IsJoinApplied { get; set; }
            public string JoinOnContent { get; set; }
            public string TableName { get; private set; }
            public string Alias { get; private set; }

            /// <summary>
            /// Enter does not reset the flags; only Exit clears them.
            /// </summary>
            public void Enter(string tableName, string alias)
            {
                IsActive = true;
                TableName = tableName;
                Alias = alias;
            }

            public void Exit()
            {
                JoinOnContent = null;
                TableName = null;
                Alias = null;
                IsFromApplied = false;
                IsJoinApplied = false;
                IsActive = false;
            }

            /// <summary>
            /// CallerMemberName fills in the calling method, so the message names the step that ran
            /// out of order.
            /// </summary>
            public void ThrowIfNotActive([CallerMemberName] string method = "")
            {
                if (!IsActive)
                {
                    throw new InvalidOperationException("Wrong inner state. JoinByUpdate is not active but " + method + " was called.");
                }
            }
        }
    }
}
