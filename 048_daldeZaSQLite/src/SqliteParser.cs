/*
 * A hand-written scanner for SQLite CREATE TABLE text, with all positions being character indexes
 * into the original string. GetInnerBounds finds the outer column list. GetClosingSymbolIndex
 * splits that list at top-level commas while skipping anything inside parentheses, quotes and
 * square brackets. GetColumnDefinitions and TryGetColumnName walk those clauses until the first
 * table constraint. RemoveColumnDefinition and RemoveCheckConstraintDefinitions repeat the same
 * comma walk to cut a column, or a CHECK constraint tied to it, out of the text.
 * GetForeignKeyConstraintName extracts the constraint name of a column's foreign key.
 */
using jalneLio.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace daldeZa.SQLite
{
    public static class SqliteParser
    {
        // FOREIGN KEY(сolumn_ref) REFERENCES ref(ref_column) - создает внешний ключ с ограничением (в дочерней таблице) на ref.ref_column
        //CONSTRAINT constraint_name
        //FOREIGN KEY(сolumn_ref) REFERENCES ref(ref_column) - создает именованный IК_...
        // CREATE TABLE docs(OrganizationId REFERENCES Organization(Id) ON DELETE CASCADE ON UPDATE CASCADE, 
        public static readonly string[] ForeignKeyStartingSequence = new string[] { "FOREIGN", "KEY", "(" };
        //CREATE TABLE Accounts ( AccountId INTEGER PRIMARY KEY, Balance NUMERIC, CONSTRAINT balance_is_positive CHECK(Balance >= 0));
        public static readonly char[] SqlDelimeters = new char[] { '(', ')', '\'', '"', '[', ']', ',', ';' };

        /// <summary>
        /// TryGetColumnName compares the first word of each clause with these words, ignoring case.
        /// A hit returns null, which GetColumnDefinitions takes as the end of the column list.
        /// </summary>
        public static readonly string[] TableConstraintStartWords = new[] { "CONSTRAINT", "PRIMARY", "UNIQUE", "CHECK", "FOREIGN" };
        /// <summary>
        /// Words that can begin a column constraint after a column name. CONSTRAINT, PRIMARY,
        /// UNIQUE and CHECK appear in both lists.
        /// </summary>
        public static readonly string[] ColumnConstraintStartWords = new[] { "CONSTRAINT", "PRIMARY", "NOT", "UNIQUE", "CHECK", "DEFAULT", "COLLATE", "REFERENCES", "GENERATED", "AS" };

        /// <summary>
        /// Определить имя внешнего ключа для колонки в тексте определения таблицы
        /// </summary>
        /// <param name="sql">Текст определения таблицы</param>
        /// <param name="columnName">Имя колонки таблицы.</param>
        /// <param name="startAt">Позиция на которой следует начать выполнять поиск</param>
        /// <remarks>
        /// В Sqlite могут быть имена внешних ключей типа "Foreign_Key_Name1832757" по которым невозможно реализовать прямую зависимость (для последующего каскадного удаления)
        /// </remarks>
        public static string GetForeignKeyConstraintName(this string sql, string columnName, int startAt = 0)
        {
            // GetValueBetweenSequences receives the start marker 'CONSTRAINT ' and an end sequence
            // that names this column, and begins at startAt. Its result is trimmed, and a null
            // result stays null through the ?. operator.
            var value = sql.GetValueBetweenSequences(startAt, new[] { "CONSTRAINT " }, new[] { "FOREIGN ", "KEY", "(", columnName, ")", "REFERENCES" });
            return value?.Trim();
        }

        /// <summary>
        /// Returns the column names in table order, with their quotes kept as written, stopping
        /// before the first table constraint.
        /// </summary>
        internal static List<string> GetColumns(string tableSql)
        {
            return GetColumnDefinitions(tableSql)
                .Select(x => x.column)
                .ToList();
        }

        /// <summary>
        /// For example, a clause beginning with the double-quoted name Id yields that name with its
        /// quotes. The method returns null for a table constraint keyword and throws
        /// SqliteParsingException for a character that cannot start a name.
        /// </summary>
        private static string TryGetColumnName(string tableSql, int start, int end)
        {
            // Column definition in the table format: "ColumnName" INTEGER or [ColumnName] INTEGER. All other types supposed to be without space into their names.
            var startSymbol = tableSql[start];
            if (startSymbol == '"' || startSymbol == '[' || startSymbol == '\'')
            {
                // Quote and bracket contexts look only for their own closer, so spaces or commas
                // inside a quoted name are kept.
                var closingIndex = GetClosingSymbolIndex(tableSql, start + 1, end, startSymbol);
                if (closingIndex == -1)
                    throw new SqliteParsingException($"Closing character not found for '{startSymbol}' at position {start}.", tableSql);
                return tableSql.Substring(start, closingIndex - start + 1);
            }
            // Column names can not start with any other character
            if (!char.IsLetter(startSymbol) && startSymbol != '_')
                throw new SqliteParsingException($"Unexpected character '{startSymbol}' at position {start} instead of column name or constraint operator.", tableSql);
            var columnEnd = start;
            // Letters, digits and underscores are consumed up to end; an unquoted name cannot
            // contain other characters.
            while (IsIndentifierChar(tableSql[columnEnd]) && columnEnd < end)
            {
                columnEnd++;
            }
            // Start parsing constraints after the column name
            var nextChar = tableSql[columnEnd];
            // After the word there must be whitespace, a comma or the clause end. A '(' passes
            // only so that CHECK( or UNIQUE( can reach the keyword test; any other name followed
            // by '(' throws at the second check.
            var checkNextChar = !char.IsWhiteSpace(nextChar) && nextChar != ',' && columnEnd != end;
            if (checkNextChar && nextChar != '(')
                throw new SqliteParsingException($"Unexpected character '{tableSql[columnEnd]}' at position {columnEnd} instead of whitespace.", tableSql);
            var columnName = tableSql.Substring(start, columnEnd - start);
            // The comparison ignores case, so a lowercase "constraint" is also recognised.
            if (TableConstraintStartWords.Contains(columnName, StringComparer.OrdinalIgnoreCase))
                // We found start of table constraint
                return null;
            if (checkNextChar)
                throw new SqliteParsingException($"Unexpected character '{tableSql[columnEnd]}' at position {columnEnd} instead of whitespace.", tableSql);
            return columnName;
        }
        
        /// <summary>
        /// Rebuilds the statement clause by clause. A clause whose CHECK constraint involves the
        /// column loses the span from CONSTRAINT or CHECK through its closing parenthesis, a clause
        /// left blank is dropped with its comma, and all other clauses are copied unchanged. For
        /// column a, the clauses a INT CONSTRAINT ck CHECK(a &gt; 0), b INT become a INT , b INT.
        /// </summary>
        internal static string RemoveCheckConstraintDefinitions(string column, string tableSql)
        {
            var (columnDefinitionStart, columnDefinitionEnd) = GetInnerBounds(tableSql);
            var result = new System.Text.StringBuilder(tableSql.Substring(0, columnDefinitionStart));
            var columnClauseEnd = columnDefinitionStart;
            // In table definition all column definitions are surrounded with spaces: '"Id" INTEGER' or '[Id] INTEGER'
            // But all constraints have the following format: 'CONSTRAINT "fk_Id" ...' or 'CONSTRAINT [fk_Id] ...' so use 'CONSTRAINT' string prefix
            while (columnClauseEnd < columnDefinitionEnd)
            {
                // '"ErrorWriter" INTEGER NOT NULL, REFERENCES "ErrorWriter" ("Id");'
                var columnClauseStart = columnClauseEnd;
                // We can't use common GetColumnDefinition because of unclosed REFERENCES statement at text end
                columnClauseEnd = GetClosingSymbolIndex(tableSql, columnClauseStart, columnDefinitionEnd, ',');
                // With no top-level comma left, this is the last clause, and it runs to the
                // closing parenthesis.
                if (columnClauseEnd == -1)
                    // If we can't find ',' then it's last clause - part of REFERENCES
                    columnClauseEnd = columnDefinitionEnd;
                string nextPart = null;
                if (CheckConstraintPresense(tableSql, column, columnClauseStart, columnClauseEnd, out var constraintStart, out var constraintEnd))
                {
                    // Check constarint presense
                    var nextPartSource = tableSql.Substring(columnClauseStart, constraintStart - columnClauseStart);
                    // Text after the constraint, such as further column options, is kept when the
                    // CHECK is not the last part of the clause.
                    if (columnClauseEnd != constraintEnd)
                        nextPartSource += tableSql.Substring(constraintEnd, columnClauseEnd - constraintEnd);
                    // A clause that held nothing but the constraint leaves nextPart null and is
                    // skipped.
                    if (!nextPartSource.IsNullOrWhiteSpace())
                        nextPart = nextPartSource;
                }
                else
                {
                    nextPart = tableSql.Substring(columnClauseStart, columnClauseEnd - columnClauseStart);
                }
                if (nextPart != null)
                {
                    // The comma before a kept clause is copied from the source. The first clause
                    // follows '(' and gets no comma.
                    if (tableSql[columnClauseStart - 1] == ',')
                        result.Append(',');
                    result.Append(nextPart);
                }
                // Steps past the comma. After the last clause, this moves beyond
                // columnDefinitionEnd and ends the loop.
                columnClauseEnd++;
            }
            // Appends the closing parenthesis and everything after it.
            result.Append(tableSql.Substring(columnDefinitionEnd));
            return result.ToString();
        }

        /// <summary>
        /// Removes the matching clause together with one neighbouring comma. Removing b from (a
        /// INT, b INT, c INT) drops ', b INT' and gives (a INT, c INT). Removing a drops 'a INT,'
        /// and gives ( b INT, c INT).
        /// </summary>
        internal static string RemoveColumnDefinition(string column, string tableSql)
        {
            var (columnDefinitionStart, columnDefinitionEnd) = GetInnerBounds(tableSql);
            var columnClauseEnd = columnDefinitionStart;
            while (columnClauseEnd < columnDefinitionEnd)
            {
                var columnClauseStart = columnClauseEnd;
                columnClauseEnd = GetClosingSymbolIndex(tableSql, columnClauseStart, columnDefinitionEnd, ',');
                if (columnClauseEnd == -1)
                    columnClauseEnd = columnDefinitionEnd;
                // A whole-word match, case-insensitive: the first clause that contains the name
                // as a whole word is the one used.
                var columnNamePosition = tableSql.GetIndexOfAnyWord(columnClauseStart, columnClauseEnd, column);
                if (columnNamePosition == -1)
                {
                    columnClauseEnd++;
                    continue;
                }
                // Only whitespace may come before the name. A clause that mentions the name later,
                // for example in REFERENCES, throws instead of being skipped. A quoted column must
                // be passed with its quotes, or the quote counts as an unexpected symbol.
                if (columnNamePosition != columnClauseStart)
                {
                    var token = tableSql.Substring(columnClauseStart, columnNamePosition - columnClauseStart);
                    if (!string.IsNullOrWhiteSpace(token))
                        throw new InvalidOperationException($"Column definition contains unexpected symbols '{token}' before column name '{column}' in: {tableSql}");
                }
                // The following comma is removed for the first clause and the preceding comma for
                // any other clause.
                if (columnClauseStart == columnDefinitionStart)
                    // We remove the following ','
                    columnClauseEnd++;
                else
                    // We remove the preceding ','
                    columnClauseStart--;
                return tableSql.Substring(0, columnClauseStart) + tableSql.Substring(columnClauseEnd);
            }
            // Reached when no clause contains the name as a whole word.
            throw new InvalidOperationException($"Column '{column}' definition not found in: {tableSql}");
        }

        /// <summary>
        /// Returns the index just after the first openingChar and the index of its matching closer,
        /// so Substring(start, end - start) is the text between them. For CREATE TABLE t (a INT),
        /// start points at a and end points at ')'.
        /// </summary>
        internal static (int innerStart, int innerEnd) GetInnerBounds(string tableSql, char openingChar = '(')
        {
            var start = tableSql.IndexOf(openingChar) + 1;
            if (start == 0)
                throw new SqliteParsingException($"Openning char {openingChar} wasn't found in table definition.", tableSql);
            // The match skips nested brackets and quoted text. An unquoted ';' before the closer
            // makes it fail, which throws.
            var end = GetClosingSymbolIndex(tableSql, start, openingChar);
            if (end == -1)
                throw new SqliteParsingException($"Closing char for {openingChar} wasn't found in table definition.", tableSql);
            return (start, end);
        }

        /// <summary>
        /// Searches the clause [start, end) for a CHECK constraint that involves the column. When
        /// one is found, it returns the constraint's span from CONSTRAINT or CHECK up to just past
        /// the closing parenthesis; otherwise both outs stay -1.
        /// </summary>
        private static bool CheckConstraintPresense(string tableSql, string column, int start, int end, out int constraintStart, out int constraintEnd)
        {
            constraintStart = constraintEnd = -1;
            // This is a quick, case-insensitive substring pre-test, not a whole-word match.
            if (tableSql.IndexOf(column, start, end - start, StringComparison.OrdinalIgnoreCase) == -1)
                return false;
            // We remove possible CONSTRAINT definition - to support collaboration with migration scripts handler
            var checkPosition = tableSql.IndexOf("CHECK", start, end - start, StringComparison.OrdinalIgnoreCase);
            if (checkPosition == -1)
                return false;
            // Rejects a CHECK that sits inside brackets or quotes opened earlier in the clause.
            if (!CheckStructureBeforeConstraint(tableSql, start, checkPosition))
                return false;
            if (!tableSql.GetSequencePosition(checkPosition, out _, out var constraintBracket1End, "CHECK", "("))
                return false;
            // A CONSTRAINT word before the check's '(' moves the start back, so the constraint
            // name is removed too.
            var constraintKeywordPosition = tableSql.IndexOf("CONSTRAINT", start, constraintBracket1End - start, StringComparison.OrdinalIgnoreCase);
            var definitionStartPosition = constraintKeywordPosition == -1 ? checkPosition : Math.Min(constraintKeywordPosition, checkPosition);
            var constraintBracket2End = GetClosingSymbolIndex(tableSql, constraintBracket1End, '(');
            if (constraintBracket2End == -1)
                return false;
            // The column must appear before the definition, as the clause's own column, or inside
            // the CHECK parentheses.
            if (tableSql.IndexOf(column, start, definitionStartPosition - start, StringComparison.OrdinalIgnoreCase) == -1
                && tableSql.IndexOf(column, constraintBracket1End, constraintBracket2End - constraintBracket1End, StringComparison.OrdinalIgnoreCase) == -1)
                return false;
            constraintStart = definitionStartPosition;
            // Adding 1 makes the end exclusive, pointing just past ')'.
            constraintEnd = constraintBracket2End + 1;
            return true;
        }

        /// <summary>
        /// Walks the delimiters between start and end, jumping over each bracketed or quoted run
        /// from its opener to its closer. It returns true once the next delimiter lies at or after
        /// end.
        /// </summary>
        private static bool CheckStructureBeforeConstraint(string tableSql, int start, int end)
        {
            start = tableSql.IndexOfAny(SqlDelimeters, start);
            while (start != -1 && start < end)
            {
                var closePosition = GetClosingSymbolIndex(tableSql, start + 1, end, tableSql[start]);
                // An opener whose closer is not found before end throws instead of returning
                // false.
                if (closePosition == -1)
                    throw new SqliteParsingException($"Wrong SQL structure at position {start}. Can't find closing corresponding character for '{tableSql[start]}'.", tableSql);
                if (closePosition >= end)
                    return false;
                // Searches again just after the closing character.
                start = tableSql.IndexOfAny(SqlDelimeters, closePosition + 1);
            }
            return true;
        }

        public static (int start, int end) GetClauseBounds(string tableSql, int start, int end, int positionInside)
        {
            // LastIndexOf searches back from positionInside; with no comma it returns -1, which
            // becomes 0 and selects start.
            var columnDefinitionStart = tableSql.LastIndexOf(',', positionInside) + 1;
            if (columnDefinitionStart == 0)
                columnDefinitionStart = start;
            var columnDefinitionEnd = GetClosingSymbolIndex(tableSql, columnDefinitionStart, end, ',');
            if (columnDefinitionEnd == -1)
                columnDefinitionEnd = end;
            if (columnDefinitionStart != start)
                columnDefinitionStart--;
            // In (a INT, b INT), with start 1, end 13 and positionInside 8 on b, the result is (6,
            // 13), which runs from the comma to the closing parenthesis.
            return (columnDefinitionStart, columnDefinitionEnd);
        }

        public static (int start, int end) GetColumnDefinitionBounds(string tableSql, string column)
        {
            // The lookup uses an exact, case-sensitive name, with quotes included as in
            // GetColumns. A missing name gives the default tuple, whose equal bounds cause the
            // throw, and a name listed twice makes SingleOrDefault throw
            // InvalidOperationException.
            var (_, columnDefinitionStart, columnDefinitionEnd) = GetColumnDefinitions(tableSql)
                .SingleOrDefault(x => x.column == column);
            if (columnDefinitionStart == columnDefinitionEnd)
                throw new SqliteParsingException($"Column {column} definition not found.", tableSql);
            return (columnDefinitionStart, columnDefinitionEnd);
        }

        /// <summary>
        /// A lazy iterator: each clause is parsed only when the caller enumerates it, so parsing
        /// errors appear at that point. Each tuple's start is the clause start including leading
        /// spaces, and its end is the index of its comma or of the closing parenthesis. For (Id
        /// INTEGER, Name TEXT, PRIMARY KEY(Id)) it yields Id and Name and stops at PRIMARY.
        /// </summary>
        internal static IEnumerable<(string column, int start, int end)> GetColumnDefinitions(string tableSql)
        {
            var (globalStart, globalEnd) = GetInnerBounds(tableSql);
            int end;
            for (var currentPosition = globalStart; currentPosition < globalEnd;)
            {
                // Skip white spaces
                var columnDefinitionStart = currentPosition;
                // A top-level comma ends the clause. Commas inside parentheses or quotes, as in
                // DECIMAL(10,2), are skipped.
                end = GetClosingSymbolIndex(tableSql, currentPosition, globalEnd, ',');
                if (end == -1)
                    end = globalEnd;
                while (char.IsWhiteSpace(tableSql[currentPosition]) && currentPosition < end)
                {
                    currentPosition++;
                }
                // A clause of only whitespace, such as one made of spaces before ')', ends the
                // walk.
                if (currentPosition >= end)
                    // We reached closing brackets symbol
                    break;
                // Get column name
                var columnName = TryGetColumnName(tableSql, currentPosition, end);
                if (columnName == null)
                    // We have met a table constraint word
                    break;
                yield return (columnName, columnDefinitionStart, end);
                // Continues just past the comma.
                var columnClauseEnd = end + 1;
                currentPosition = columnClauseEnd;
            }
        }

        /// <summary>
        /// Returns the smallest position in [start, end) where any of the words occurs as a whole
        /// word, ignoring case, or -1 when none does. The characters on both sides must not be
        /// identifier characters, but the character before start is not checked. In 'ab, b' the b
        /// at 1 is skipped because a precedes it, and 4 is returned.
        /// </summary>
        public static int GetIndexOfAnyWord(this string source, int start, int end, params string[] words)
        {
            var wordPosition = -1;
            foreach (var word in words)
            {
                var searchFrom = start;
                while (searchFrom < end)
                {
                    var candidatePosition = source.IndexOf(word, searchFrom, end - searchFrom, StringComparison.OrdinalIgnoreCase);
                    if (candidatePosition == -1)
                        break;
                    // Stops early once this word can no longer beat an earlier word's position.
                    if (wordPosition != -1 && candidatePosition >= wordPosition)
                        // We have already found word which is closer to start
                        break;
                    searchFrom = candidatePosition + 1;
                    // Check word after searching term to check that it's not a part or another word
                    var wordEnd = candidatePosition + word.Length;
                    // The after-check is skipped when the word ends at end, so a word that closes
                    // the range still counts.
                    if (wordEnd < end && IsIndentifierChar(source[wordEnd]))
                        continue;
                    // Check word before searching term to check that it's not a part or another word
                    if (candidatePosition > start && IsIndentifierChar(source[candidatePosition - 1]))
                        continue;
                    wordPosition = candidatePosition;
                    break;
                }
            }
            return wordPosition;
        }

        /// <summary>
        /// char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII.
        /// </summary>
        public static bool IsIndentifierChar(this char ch) => char.IsLetterOrDigit(ch) || ch == '_';

        /// <summary>
        /// The same search, bounded by the string length.
        /// </summary>
        public static int GetClosingSymbolIndex(this string source, int startAt, char openingSymbol) => GetClosingSymbolIndex(source, startAt, source.Length, openingSymbol);

        /// <summary>
        /// Find index of closing pair for symbol passed in <paramref name="openingSymbol"/>.
        /// </summary>
        /// <returns>-1 in case pair symbol wasn't found.</returns>
        public static int GetClosingSymbolIndex(this string source, int startAt, int endAt, char openingSymbol)
        {
            // '"', '\'', '[', '('
            var searchStack = new Stack<SearchContext>();
            // Scanning begins at startAt, which is just after an opening bracket or quote, or at
            // the clause start for ','. A stack saves outer contexts while a nested bracket or
            // quote is open. A comma search in x DECIMAL(10,2) DEFAULT 'a,b', y skips both inner
            // commas and returns the comma before y.
            var searchContext = CreateSearchContext(openingSymbol);
            // An endAt beyond the string is clamped to the last index.
            if (endAt > source.Length)
                endAt = source.Length - 1;
            while (startAt <= endAt)
            {
                // The count endAt - startAt leaves the character at endAt unsearched, so a closer
                // at exactly endAt is not found.
                startAt = source.IndexOfAny(searchContext.SearchFor, startAt, endAt - startAt);
                if (startAt == -1)
                    return -1;
                var searchChar = source[startAt];
                // A closer with no saved context is the answer; otherwise it ends a nested context
                // and the outer one resumes.
                if (searchChar == searchContext.ClosingChar)
                {
                    if (searchStack.Count == 0)
                    {
                        return startAt;
                    }
                    searchContext = searchStack.Pop();
                }
                else if (searchContext.CanBeOverrided)
                {
                    // An unquoted ';' inside a ',' or '(' search ends the statement before the
                    // closer, so the result is -1.
                    if (searchChar == searchContext.TerminatorChar)
                    {
                        // We expect closing character
                        return -1;
                    }
                    // Any other opener starts a nested context. A stray ')' in a comma search
                    // reaches CreateSearchContext, which throws ArgumentException.
                    searchStack.Push(searchContext);
                    searchContext = CreateSearchContext(searchChar);
                }
                else
                {
                    // We expect closing character
                    return -1;
                }
                // Resumes after the character just handled.
                startAt++;
            }
            return -1;
        }


        /// <summary>
        /// One level of the search: the characters to stop at, the closer that ends the level,
        /// whether nested openers are allowed, and an optional character that aborts the search.
        /// </summary>
        private struct SearchContext
        {
            public char[] SearchFor;
            public bool CanBeOverrided;
            public char ClosingChar;
            public char? TerminatorChar;

        }

        /// <summary>
        /// Comma and parenthesis contexts allow nesting and stop at ';'. Quote and square-bracket
        /// contexts look only for their closer, so delimiters inside them are ignored. Any other
        /// character throws ArgumentException.
        /// </summary>
        private static SearchContext CreateSearchContext(char openingChar)
        {
            switch (openingChar)
            {
                case ',':
                    return new SearchContext
                    {
                        SearchFor = new[] { '(', ')', '\'', '"', '[', ',', ';' },
                        CanBeOverrided = true,
                        ClosingChar = openingChar,
                        TerminatorChar = ';'
                    };
                // The parenthesis context does not search for ',', so commas inside parentheses
                // never end a clause.
                case '(':
                    return new SearchContext
                    {
                        SearchFor = new[] { '(', ')', '\'', '"', '[', ';' },
                        CanBeOverrided = true,
                        ClosingChar = ')',
                        TerminatorChar = ';'
                    };
                case '"':
                case '\'':
                    return new SearchContext
                    {
                        SearchFor = new[] { openingChar },
                        ClosingChar = openingChar,
                    };
                case '[':
                    return new SearchContext
                    {
                        SearchFor = new[] { ']' },
                        ClosingChar = ']',
                    };
                default:
                    throw new ArgumentException($"Opening character '{openingChar}' not allowed. Use openning square/round brackets or single/double quotes or comma.");
            }
        }

    }
}
