// Stands in for SQL Server, which cannot be had here: rewrites the T-SQL that the project sends into
// SQLite's dialect, one general rewrite per construct, and splits a command into the statements SQLite
// runs. IF [NOT] EXISTS … BEGIN … END ELSE … stays a condition that SqlCommand evaluates. Anything it does
// not know is passed on as written, so SQLite refuses it with its own message.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace System.Data.SqlClient
{
    internal abstract class SqlStep
    {
    }

    internal sealed class StatementStep : SqlStep
    {
        internal string Sql;
        internal List<string> ParameterNames;
    }

    internal sealed class ConditionStep : SqlStep
    {
        internal StatementStep Condition;
        internal List<SqlStep> Then;
        internal List<SqlStep> Else;
    }

    internal static class TSqlTranslator
    {
        /// <summary>
        /// GETDATE() becomes this text with three unrounded millisecond digits, whereas SQL
        /// Server's datetime is a date type whose time rounds to steps of .000, .003 and .007
        /// seconds.
        /// </summary>
        private const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        private static readonly ConcurrentDictionary<string, List<SqlStep>> Cache =
            new ConcurrentDictionary<string, List<SqlStep>>();

        private static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NOLOCK", "UPDLOCK", "READPAST", "ROWLOCK", "HOLDLOCK", "TABLOCK", "TABLOCKX", "XLOCK", "PAGLOCK",
            "READUNCOMMITTED", "READCOMMITTED", "REPEATABLEREAD", "SERIALIZABLE", "NOWAIT"
        };

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AND", "OR", "NOT", "IN", "EXISTS", "WHEN", "THEN", "ELSE", "AS", "ON", "SELECT", "FROM", "WHERE",
            "VALUES", "LIKE", "IS", "BETWEEN", "RETURNING", "INTO", "SET", "JOIN", "INNER", "LEFT", "RIGHT",
            "FULL", "OUTER", "CROSS", "OUTPUT", "UNION", "ALL", "EXCEPT", "INTERSECT", "ORDER", "GROUP", "BY",
            "HAVING", "CASE", "END", "DISTINCT", "TOP", "UPDATE", "DELETE", "INSERT", "WITH"
        };

        private static readonly string[] JoinWords = { "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS", "JOIN" };

        internal static List<SqlStep> Translate(string tsql)
        {
            return Cache.GetOrAdd(tsql ?? string.Empty, text =>
            {
                List<Token> tokens = Tokenize(text);
                int position = 0;
                return ParseBlock(tokens, ref position, false);
            });
        }

        // ---- statements and control flow ----

        private static List<SqlStep> ParseBlock(List<Token> tokens, ref int position, bool inBlock)
        {
            List<SqlStep> steps = new List<SqlStep>();

            while (position < tokens.Count)
            {
                Token token = tokens[position];

                if (token.IsSymbol(";"))
                {
                    position++;
                }
                else if (inBlock && token.Is("END"))
                {
                    break;
                }
                else if (token.Is("IF"))
                {
                    position++;
                    int start = position;
                    int depth = 0;

                    while (position < tokens.Count)
                    {
                        Token next = tokens[position];

                        if (depth == 0 && position > start && (next.Is("BEGIN") || IsStatementWord(next)))
                        {
                            break;
                        }

                        depth += Depth(next);
                        position++;
                    }

                    List<Token> condition = Tokenize("SELECT CASE WHEN");
                    condition.AddRange(tokens.GetRange(start, position - start));
                    condition.AddRange(Tokenize("THEN 1 ELSE 0 END"));

                    ConditionStep step = new ConditionStep
                    {
                        Condition = MakeStatement(RewriteExpressions(condition)),
                        Then = ParseBody(tokens, ref position),
                        Else = new List<SqlStep>()
                    };

                    if (position < tokens.Count && tokens[position].Is("ELSE"))
                    {
                        position++;
                        step.Else = ParseBody(tokens, ref position);
                    }

                    steps.Add(step);
                }
                else if (token.Is("BEGIN"))
                {
                    steps.AddRange(ParseBody(tokens, ref position));
                }
                else
                {
                    steps.AddRange(TranslateStatement(ReadStatement(tokens, ref position)));
                }
            }

            return steps;
        }

        private static List<SqlStep> ParseBody(List<Token> tokens, ref int position)
        {
            while (position < tokens.Count && tokens[position].IsSymbol(";"))
            {
                position++;
            }

            if (position < tokens.Count && tokens[position].Is("BEGIN"))
            {
                position++;
                List<SqlStep> inner = ParseBlock(tokens, ref position, true);

                if (position < tokens.Count && tokens[position].Is("END"))
                {
                    position++;
                }

                return inner;
            }

            return TranslateStatement(ReadStatement(tokens, ref position));
        }

        /// <summary>
        /// Reads one statement: it ends at ';', at the END or ELSE of a block, or where the next
        /// statement starts without a ';' between them.
        /// </summary>
        private static List<Token> ReadStatement(List<Token> tokens, ref int position)
        {
            int start = position;
            int depth = 0;
            int caseDepth = 0;
            string verb = tokens[start].Is("WITH") ? null : tokens[start].Value.ToUpperInvariant();
            bool valuesSeen = false;

            while (position < tokens.Count)
            {
                Token token = tokens[position];

                if (depth == 0 && caseDepth == 0 && position > start)
                {
                    if (token.IsSymbol(";") || token.Is("END") || token.Is("ELSE"))
                    {
                        break;
                    }

                    if (token.Is("VALUES"))
                    {
                        valuesSeen = true;
                    }

                    if (IsStatementWord(token))
                    {
                        bool verbOfWith = verb == null && token.IsAny("SELECT", "INSERT", "UPDATE", "DELETE");
                        bool selectInStatement = token.Is("SELECT") &&
                            (tokens[position - 1].IsAny("UNION", "ALL", "EXCEPT", "INTERSECT") ||
                             (verb == "INSERT" && !valuesSeen));

                        if (verbOfWith)
                        {
                            verb = token.Value.ToUpperInvariant();
                        }
                        else if (!selectInStatement)
                        {
                            break;
                        }
                    }
                }

                depth += Depth(token);

                if (token.Is("CASE"))
                {
                    caseDepth++;
                }
                else if (token.Is("END") && caseDepth > 0)
                {
                    caseDepth--;
                }

                position++;
            }

            return tokens.GetRange(start, position - start);
        }

        private static bool IsStatementWord(Token token)
        {
            return token.IsAny("SELECT", "INSERT", "UPDATE", "DELETE", "IF", "BEGIN", "DECLARE", "CREATE", "DROP", "ALTER");
        }

        private static List<SqlStep> TranslateStatement(List<Token> statement)
        {
            List<SqlStep> steps = new List<SqlStep>();

            if (statement.Count == 0)
            {
                return steps;
            }

            List<StatementStep> triggers = new List<StatementStep>();

            // INSERT [t](…) and DELETE [t] WHERE … as Entity Framework writes them: INTO and FROM are optional in T-SQL.
            if (statement.Count > 1 && statement[0].Is("INSERT") && !statement[1].Is("INTO"))
            {
                statement.Insert(1, new Token(TokenKind.Word, "INTO"));
            }
            else if (statement.Count > 1 && statement[0].Is("DELETE") && FindTopLevel(statement, 1, t => t.Is("FROM")) < 0)
            {
                statement.Insert(1, new Token(TokenKind.Word, "FROM"));
            }

            statement = RewriteCteUpdate(statement);
            statement = RewriteOutput(statement);
            statement = RewriteUpdateFrom(statement);

            if (statement.Count > 2 && statement[0].Is("CREATE") && statement[1].Is("TABLE"))
            {
                statement = RewriteCreateTable(statement, triggers);
            }

            steps.Add(MakeStatement(RewriteExpressions(statement)));
            steps.AddRange(triggers);
            return steps;
        }

        private static StatementStep MakeStatement(List<Token> tokens)
        {
            return new StatementStep
            {
                Sql = string.Join(" ", tokens.Select(t => t.Value)),
                ParameterNames = tokens
                    .Where(t => t.Kind == TokenKind.Parameter && !t.Value.StartsWith("@@", StringComparison.Ordinal))
                    .Select(t => t.Value)
                    .Distinct()
                    .ToList()
            };
        }

        // ---- statement rewrites ----

        /// <summary>
        /// ;WITH cte AS (SELECT TOP (n) … FROM t … ORDER BY …) UPDATE cte SET … becomes
        /// UPDATE t SET … WHERE rowid IN (SELECT TOP (n) rowid FROM t … ORDER BY …).
        /// </summary>
        private static List<Token> RewriteCteUpdate(List<Token> s)
        {
            if (!(s.Count > 6 && s[0].Is("WITH") && s[2].Is("AS") && s[3].IsSymbol("(")))
            {
                return s;
            }

            int close = MatchClose(s, 3);

            if (!(close + 2 < s.Count && s[close + 1].Is("UPDATE") && SameName(s[close + 2], s[1])))
            {
                return s;
            }

            List<Token> inner = s.GetRange(4, close - 4);
            int from = FindTopLevel(inner, 0, t => t.Is("FROM"));

            if (from < 0 || !inner[0].Is("SELECT"))
            {
                return s;
            }

            int listStart = 1;

            if (inner[1].Is("TOP"))
            {
                listStart = inner[2].IsSymbol("(") ? MatchClose(inner, 2) + 1 : 3;
            }

            List<Token> subquery = inner.GetRange(0, listStart);
            subquery.Add(new Token(TokenKind.Word, "rowid"));
            subquery.AddRange(inner.GetRange(from, inner.Count - from));

            List<Token> result = new List<Token> { s[close + 1], inner[from + 1] };
            result.AddRange(s.GetRange(close + 3, s.Count - close - 3));

            List<Token> filter = Tokenize("rowid IN (");
            filter.AddRange(subquery);
            filter.Add(new Token(TokenKind.Symbol, ")"));

            int where = FindTopLevel(result, 0, t => t.Is("WHERE"));

            if (where < 0)
            {
                result.Add(new Token(TokenKind.Word, "WHERE"));
                result.AddRange(filter);
            }
            else
            {
                filter.AddRange(Tokenize("AND ("));
                result.InsertRange(where + 1, filter);
                result.Add(new Token(TokenKind.Symbol, ")"));
            }

            return result;
        }

        /// <summary>
        /// OUTPUT INSERTED.a, DELETED.b … becomes RETURNING a, b at the end of the statement.
        /// </summary>
        private static List<Token> RewriteOutput(List<Token> s)
        {
            int output = FindTopLevel(s, 0, t => t.Is("OUTPUT"));

            if (output < 0)
            {
                return s;
            }

            int end = FindTopLevel(s, output + 1, t => t.IsAny("FROM", "WHERE", "VALUES", "SELECT", "DEFAULT"));

            if (end < 0)
            {
                end = s.Count;
            }

            List<Token> columns = new List<Token>();

            for (int i = output + 1; i < end; i++)
            {
                if (s[i].IsAny("INSERTED", "DELETED") && i + 1 < end && s[i + 1].IsSymbol("."))
                {
                    i++;
                    continue;
                }

                columns.Add(s[i]);
            }

            List<Token> result = s.GetRange(0, output);
            result.AddRange(s.GetRange(end, s.Count - end));
            // SQLite's RETURNING reports each row as it is after the statement, so DELETED.c in an
            // UPDATE yields the new value here, whereas SQL Server's OUTPUT gives the old one.
            result.Add(new Token(TokenKind.Word, "RETURNING"));
            result.AddRange(columns);
            return result;
        }

        /// <summary>
        /// UPDATE alias SET alias.c = … FROM t alias JOIN u ON … WHERE … becomes
        /// UPDATE t AS alias SET c = … FROM u WHERE (join condition) AND (…).
        /// </summary>
        private static List<Token> RewriteUpdateFrom(List<Token> s)
        {
            if (!(s.Count > 4 && s[0].Is("UPDATE") && s[2].Is("SET")))
            {
                return s;
            }

            int from = FindTopLevel(s, 3, t => t.Is("FROM"));

            if (from < 0)
            {
                return s;
            }

            int returning = FindTopLevel(s, from, t => t.Is("RETURNING"));
            int statementEnd = returning < 0 ? s.Count : returning;
            int where = FindTopLevel(s, from, t => t.Is("WHERE"));
            int fromEnd = where < 0 ? statementEnd : where;

            List<FromItem> items = ParseFromItems(s, from + 1, fromEnd);
            int targetIndex = items.FindIndex(item =>
                (item.Alias != null && SameName(item.Alias, s[1])) ||
                (item.Alias == null && item.Table.Count == 1 && SameName(item.Table[0], s[1])));

            if (targetIndex < 0)
            {
                return s;
            }

            List<List<Token>> conditions = new List<List<Token>>();
            FromItem target = items[targetIndex];

            if (target.On != null)
            {
                conditions.Add(target.On);
            }

            items.RemoveAt(targetIndex);

            // Inner joins become plain FROM items whose conditions join the WHERE clause.
            foreach (FromItem item in items)
            {
                if (item.Prefix.Any(t => t.IsAny("LEFT", "RIGHT", "FULL")))
                {
                    if (item == items[0])
                    {
                        return s;
                    }

                    continue;
                }

                if (item.On != null)
                {
                    conditions.Add(item.On);
                }

                item.Prefix.Clear();
                item.On = null;
            }

            if (where >= 0)
            {
                conditions.Add(s.GetRange(where + 1, statementEnd - where - 1));
            }

            List<Token> result = new List<Token> { s[0] };
            result.AddRange(target.Table);

            if (target.Alias != null)
            {
                result.Add(new Token(TokenKind.Word, "AS"));
                result.Add(target.Alias);
            }

            result.Add(s[2]);
            result.AddRange(StripAssignmentQualifiers(s.GetRange(3, from - 3)));

            if (items.Count > 0)
            {
                result.Add(new Token(TokenKind.Word, "FROM"));

                for (int i = 0; i < items.Count; i++)
                {
                    if (i > 0 && items[i].Prefix.Count == 0)
                    {
                        result.Add(new Token(TokenKind.Symbol, ","));
                    }

                    result.AddRange(items[i].Prefix);
                    result.AddRange(items[i].Table);

                    if (items[i].Alias != null)
                    {
                        result.Add(items[i].Alias);
                    }

                    if (items[i].On != null)
                    {
                        result.Add(new Token(TokenKind.Word, "ON"));
                        result.AddRange(items[i].On);
                    }
                }
            }

            for (int i = 0; i < conditions.Count; i++)
            {
                result.Add(new Token(TokenKind.Word, i == 0 ? "WHERE" : "AND"));
                result.Add(new Token(TokenKind.Symbol, "("));
                result.AddRange(conditions[i]);
                result.Add(new Token(TokenKind.Symbol, ")"));
            }

            result.AddRange(s.GetRange(statementEnd, s.Count - statementEnd));
            return result;
        }

        private sealed class FromItem
        {
            internal List<Token> Prefix = new List<Token>();
            internal List<Token> Table = new List<Token>();
            internal Token Alias;
            internal List<Token> On;
        }

        private static List<FromItem> ParseFromItems(List<Token> s, int start, int end)
        {
            List<FromItem> items = new List<FromItem>();
            int i = start;

            while (i < end)
            {
                FromItem item = new FromItem();

                if (s[i].IsSymbol(","))
                {
                    i++;
                }

                while (i < end && s[i].IsAny(JoinWords))
                {
                    item.Prefix.Add(s[i++]);
                }

                if (i < end && s[i].IsSymbol("("))
                {
                    int close = MatchClose(s, i);
                    item.Table.AddRange(s.GetRange(i, close - i + 1));
                    i = close + 1;
                }
                else
                {
                    item.Table.Add(s[i++]);

                    while (i + 1 < end && s[i].IsSymbol("."))
                    {
                        item.Table.Add(s[i++]);
                        item.Table.Add(s[i++]);
                    }
                }

                if (i < end && s[i].Is("AS"))
                {
                    i++;
                }

                if (i < end && (s[i].Kind == TokenKind.Name || (s[i].Kind == TokenKind.Word && !Keywords.Contains(s[i].Value))))
                {
                    item.Alias = s[i++];
                }

                if (i < end && s[i].Is("ON"))
                {
                    int conditionStart = ++i;
                    int depth = 0;

                    while (i < end && !(depth == 0 && (s[i].IsSymbol(",") || s[i].IsAny(JoinWords))))
                    {
                        depth += Depth(s[i]);
                        i++;
                    }

                    item.On = s.GetRange(conditionStart, i - conditionStart);
                }

                items.Add(item);
            }

            return items;
        }

        private static List<Token> StripAssignmentQualifiers(List<Token> assignments)
        {
            List<Token> result = new List<Token>();
            int depth = 0;

            for (int i = 0; i < assignments.Count; i++)
            {
                bool atStart = i == 0 || (depth == 0 && assignments[i - 1].IsSymbol(","));

                if (atStart && i + 3 < assignments.Count && assignments[i + 1].IsSymbol(".") && assignments[i + 3].IsSymbol("="))
                {
                    i++;
                    continue;
                }

                depth += Depth(assignments[i]);
                result.Add(assignments[i]);
            }

            return result;
        }

        /// <summary>
        /// A column declared IDENTITY(1,1) keeps its declared type and takes the row's rowid after the
        /// insert, through a trigger, so that last_insert_rowid() answers SCOPE_IDENTITY(). Character
        /// columns compare without regard to case, as under SQL Server's default collation.
        /// </summary>
        private static List<Token> RewriteCreateTable(List<Token> s, List<StatementStep> triggers)
        {
            int open = s.FindIndex(t => t.IsSymbol("("));

            if (open < 0)
            {
                return s;
            }

            int close = MatchClose(s, open);
            Token table = s[open - 1];
            List<Token> result = s.GetRange(0, open + 1);
            int definitionStart = open + 1;

            for (int i = open + 1; i <= close; i++)
            {
                if (i == close || (s[i].IsSymbol(",") && DepthBetween(s, open + 1, i) == 0))
                {
                    List<Token> definition = s.GetRange(definitionStart, i - definitionStart);
                    int identity = definition.FindIndex(t => t.Is("IDENTITY"));

                    if (identity >= 0)
                    {
                        Token column = definition[0];
                        int identityEnd = identity + 1 < definition.Count && definition[identity + 1].IsSymbol("(")
                            ? MatchClose(definition, identity + 1)
                            : identity;
                        // The seed and increment of IDENTITY(seed, increment) are dropped and
                        // values come from rowid. So IDENTITY(100, 5) on an empty table still
                        // starts at 1 and steps by 1. A rowid freed by deleting the newest row can
                        // also be given out again, which SQL Server's IDENTITY does not do.
                        definition.RemoveRange(identity, identityEnd - identity + 1);

                        int notNull = definition.FindIndex(t => t.Is("NOT"));

                        if (notNull >= 0 && notNull + 1 < definition.Count && definition[notNull + 1].Is("NULL"))
                        {
                            definition.RemoveRange(notNull, 2);
                        }

                        string triggerName = "\"identity_" + Unquote(table) + "_" + Unquote(column) + "\"";
                        // The trigger fills the column only when the insert left it NULL, so an
                        // explicit value is kept, whereas SQL Server refuses one unless
                        // IDENTITY_INSERT is ON.
                        triggers.Add(new StatementStep
                        {
                            Sql = "CREATE TRIGGER " + triggerName + " AFTER INSERT ON " + table.Value +
                                  " FOR EACH ROW WHEN NEW." + column.Value + " IS NULL BEGIN UPDATE " + table.Value +
                                  " SET " + column.Value + " = NEW.rowid WHERE rowid = NEW.rowid; END",
                            ParameterNames = new List<string>()
                        });
                    }

                    if (definition.Count > 1 &&
                        definition[1].IsAny("NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "NTEXT", "TEXT") &&
                        !definition.Any(t => t.Is("COLLATE")))
                    {
                        int typeEnd = definition.Count > 2 && definition[2].IsSymbol("(") ? MatchClose(definition, 2) : 1;
                        // NOCASE folds only the ASCII letters A to Z, so accented capitals still
                        // differ from their lower case. Trailing spaces also count in comparisons
                        // here, whereas SQL Server's padded comparison ignores them.
                        definition.InsertRange(typeEnd + 1, Tokenize("COLLATE NOCASE"));
                    }

                    result.AddRange(definition);
                    result.Add(s[i]);
                    definitionStart = i + 1;
                }
            }

            result.AddRange(s.GetRange(close + 1, s.Count - close - 1));
            return result;
        }

        // ---- expression rewrites ----

        private static List<Token> RewriteExpressions(List<Token> s)
        {
            s = RemoveTableHints(s);
            s = RewriteFunctions(s);
            s = RewriteTop(s);
            RewriteConcatenation(s);
            return s;
        }

        /// <summary>
        /// Drops table hints such as WITH (UPDLOCK, READPAST, ROWLOCK) and the (MAX) of NVARCHAR(MAX).
        /// </summary>
        private static List<Token> RemoveTableHints(List<Token> s)
        {
            List<Token> result = new List<Token>(s);

            for (int i = 0; i + 2 < result.Count; i++)
            {
                // Declared lengths such as NVARCHAR(50) stay in the text, but SQLite does not
                // enforce them, so longer strings are stored where SQL Server raises a truncation
                // error; only a parameter with an explicit type and size is cut, in SqlValues.
                if (result[i].IsSymbol("(") && result[i + 1].Is("MAX") && result[i + 2].IsSymbol(")"))
                {
                    result.RemoveRange(i, 3);
                    i--;
                    continue;
                }

                if (result[i].Is("WITH") && result[i + 1].IsSymbol("("))
                {
                    int close = MatchClose(result, i + 1);
                    bool onlyHints = result.GetRange(i + 2, close - i - 2)
                        .All(t => t.IsSymbol(",") || (t.Kind == TokenKind.Word && TableHints.Contains(t.Value)));

                    if (onlyHints)
                    {
                        result.RemoveRange(i, close - i + 1);
                        i--;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// GETDATE(), ISNULL(a, b), SCOPE_IDENTITY(), DATEADD(unit, n, d) and @@ROWCOUNT in SQLite's terms.
        /// </summary>
        private static List<Token> RewriteFunctions(List<Token> s)
        {
            List<Token> result = new List<Token>(s);

            for (int i = 0; i + 1 < result.Count; i++)
            {
                if (result[i].Kind == TokenKind.Parameter && string.Equals(result[i].Value, "@@ROWCOUNT", StringComparison.OrdinalIgnoreCase))
                {
                    // changes() counts only the rows changed by the latest INSERT, UPDATE or
                    // DELETE and keeps that count across later statements, whereas @@ROWCOUNT also
                    // counts rows a SELECT returns and is reset by every statement.
                    result[i] = new Token(TokenKind.Word, "changes()");
                    continue;
                }

                if (result[i].Kind != TokenKind.Word || !result[i + 1].IsSymbol("("))
                {
                    continue;
                }

                int close = MatchClose(result, i + 1);

                if (result[i].Is("GETDATE") && close == i + 2)
                {
                    result.RemoveRange(i, 3);
                    result.InsertRange(i, Tokenize(Now));
                }
                else if (result[i].Is("ISNULL"))
                {
                    // IFNULL keeps the type of whichever argument it returns, whereas SQL Server's
                    // ISNULL converts the replacement to the first argument's type and length.
                    result[i] = new Token(TokenKind.Word, "IFNULL");
                }
                else if (result[i].Is("SCOPE_IDENTITY") && close == i + 2)
                {
                    // last_insert_rowid() belongs to the connection, not the scope, and gives 0
                    // rather than NULL when the connection has inserted no row.
                    result[i] = new Token(TokenKind.Word, "last_insert_rowid");
                }
                else if (result[i].Is("DATEADD"))
                {
                    List<List<Token>> arguments = SplitArguments(result, i + 1, close);
                    // Units not listed fall to days. That matches SQL Server for day, dd, d,
                    // dayofyear, dy, y, weekday and dw, but microsecond and nanosecond, which SQL
                    // Server adds as fractions of a second, also become days. A fractional count
                    // is applied as given, whereas SQL Server truncates it, and the result is text
                    // rather than a datetime.
                    string[] unit = DateAddUnit(arguments[0][0].Value);
                    List<Token> replacement = Tokenize("strftime('%Y-%m-%d %H:%M:%f',");
                    replacement.AddRange(arguments[2]);
                    replacement.AddRange(Tokenize(", ( ("));
                    replacement.AddRange(arguments[1]);
                    // SQLite's months modifier carries overflow days forward, so adding one month
                    // to the 31st of a month followed by a 30-day month lands on the 1st of the
                    // next month, whereas SQL Server stops at the 30th.
                    replacement.AddRange(Tokenize(") " + unit[0] + ") || ' " + unit[1] + "' )"));
                    result.RemoveRange(i, close - i + 1);
                    result.InsertRange(i, replacement);
                }
            }

            return result;
        }

        /// <summary>
        /// The factor that brings a DATEADD count to a SQLite modifier, and the modifier's unit.
        /// </summary>
        private static string[] DateAddUnit(string unit)
        {
            switch (unit.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return new[] { "", "years" };
                case "quarter": case "qq": case "q": return new[] { "* 3", "months" };
                case "month": case "mm": case "m": return new[] { "", "months" };
                case "week": case "wk": case "ww": return new[] { "* 7", "days" };
                case "hour": case "hh": return new[] { "", "hours" };
                case "minute": case "mi": case "n": return new[] { "", "minutes" };
                case "second": case "ss": case "s": return new[] { "", "seconds" };
                case "millisecond": case "ms": return new[] { "/ 1000.0", "seconds" };
                default: return new[] { "", "days" };
            }
        }

        /// <summary>
        /// SELECT TOP n … / TOP (n) … becomes SELECT … LIMIT n at the end of that SELECT.
        /// </summary>
        private static List<Token> RewriteTop(List<Token> s)
        {
            List<Token> result = new List<Token>(s);

            for (int i = 0; i < result.Count; i++)
            {
                if (!result[i].Is("SELECT"))
                {
                    continue;
                }

                int top = i + 1 < result.Count && result[i + 1].IsAny("DISTINCT", "ALL") ? i + 2 : i + 1;

                // Only TOP after SELECT is rewritten. PERCENT and WITH TIES are left in the
                // statement, and TOP in UPDATE, DELETE or INSERT stays as written, though SQL
                // Server accepts it there.
                if (top + 1 >= result.Count || !result[top].Is("TOP"))
                {
                    continue;
                }

                int argumentEnd = result[top + 1].IsSymbol("(") ? MatchClose(result, top + 1) : top + 1;
                List<Token> limit = new List<Token> { new Token(TokenKind.Word, "LIMIT") };
                limit.AddRange(result.GetRange(top + 1, argumentEnd - top));
                result.RemoveRange(top, argumentEnd - top + 1);

                int end = i + 1;
                int depth = 0;

                while (end < result.Count)
                {
                    Token token = result[end];

                    if (token.IsSymbol(")") && depth == 0)
                    {
                        break;
                    }

                    if (depth == 0 && (token.IsSymbol(";") || token.IsAny("UNION", "EXCEPT", "INTERSECT")))
                    {
                        break;
                    }

                    depth += Depth(token);
                    end++;
                }

                result.InsertRange(end, limit);
            }

            return result;
        }

        /// <summary>
        /// A chain a + b + c in which one operand is text (a literal, a CAST to a character type, a CASE or
        /// ISNULL giving a literal) joins strings: its + become ||.
        /// </summary>
        private static void RewriteConcatenation(List<Token> s)
        {
            // SQL Server chooses concatenation from the operands' data types, but here only
            // visibly textual operands count, so two character columns or two string parameters
            // joined by + keep the +, which SQLite evaluates as numeric addition.
            List<int> chain = new List<int>();
            bool textual = false;
            int previousEnd = -1;

            for (int i = 0; i < s.Count; i++)
            {
                if (!s[i].IsSymbol("+") || i == 0 || i + 1 >= s.Count)
                {
                    continue;
                }

                int leftStart = LeftOperandStart(s, i - 1);
                int rightEnd = RightOperandEnd(s, i + 1);

                if (previousEnd + 1 != i)
                {
                    ReplaceChain(s, chain, textual);
                    chain.Clear();
                    textual = IsText(s.GetRange(leftStart, i - leftStart));
                }

                chain.Add(i);
                textual |= IsText(s.GetRange(i + 1, rightEnd - i));
                previousEnd = rightEnd;
            }

            ReplaceChain(s, chain, textual);
        }

        private static void ReplaceChain(List<Token> s, List<int> chain, bool textual)
        {
            if (!textual)
            {
                return;
            }

            foreach (int index in chain)
            {
                s[index] = new Token(TokenKind.Symbol, "||");
            }
        }

        private static bool IsText(List<Token> operand)
        {
            if (operand.Count == 1)
            {
                return operand[0].Kind == TokenKind.Text;
            }

            if (operand.Count == 0)
            {
                return false;
            }

            if (operand[0].Is("CAST"))
            {
                int asIndex = operand.FindLastIndex(t => t.Is("AS"));
                return asIndex >= 0 && asIndex + 1 < operand.Count &&
                       operand[asIndex + 1].IsAny("NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "NTEXT", "TEXT");
            }

            if (operand[0].Is("CASE"))
            {
                for (int i = 1; i < operand.Count; i++)
                {
                    if (operand[i].Kind == TokenKind.Text && operand[i - 1].IsAny("THEN", "ELSE"))
                    {
                        return true;
                    }
                }
            }

            if (operand[0].IsAny("ISNULL", "IFNULL", "COALESCE") && operand[1].IsSymbol("("))
            {
                return SplitArguments(operand, 1, MatchClose(operand, 1))
                    .Any(argument => argument.Count == 1 && argument[0].Kind == TokenKind.Text);
            }

            return false;
        }

        private static int LeftOperandStart(List<Token> s, int end)
        {
            int start = end;

            if (s[end].IsSymbol(")"))
            {
                start = MatchOpen(s, end);

                if (start > 0 && s[start - 1].Kind == TokenKind.Word && !Keywords.Contains(s[start - 1].Value))
                {
                    start--;
                }
            }
            else if (s[end].Is("END"))
            {
                int depth = 0;

                for (start = end; start >= 0; start--)
                {
                    if (s[start].Is("END"))
                    {
                        depth++;
                    }
                    else if (s[start].Is("CASE") && --depth == 0)
                    {
                        break;
                    }
                }
            }

            while (start >= 2 && s[start - 1].IsSymbol("."))
            {
                start -= 2;
            }

            return start;
        }

        private static int RightOperandEnd(List<Token> s, int start)
        {
            int end = start;

            if (s[end].IsSymbol("-") && end + 1 < s.Count)
            {
                end++;
            }

            if (s[end].IsSymbol("("))
            {
                return MatchClose(s, end);
            }

            if (s[end].Is("CASE"))
            {
                int depth = 0;

                for (; end < s.Count; end++)
                {
                    if (s[end].Is("CASE"))
                    {
                        depth++;
                    }
                    else if (s[end].Is("END") && --depth == 0)
                    {
                        return end;
                    }
                }

                return s.Count - 1;
            }

            while (end + 2 < s.Count && s[end + 1].IsSymbol("."))
            {
                end += 2;
            }

            if (end + 1 < s.Count && s[end].Kind == TokenKind.Word && !Keywords.Contains(s[end].Value) && s[end + 1].IsSymbol("("))
            {
                return MatchClose(s, end + 1);
            }

            return end;
        }

        // ---- token helpers ----

        private static int Depth(Token token)
        {
            return token.IsSymbol("(") ? 1 : token.IsSymbol(")") ? -1 : 0;
        }

        private static int DepthBetween(List<Token> s, int start, int end)
        {
            int depth = 0;

            for (int i = start; i < end; i++)
            {
                depth += Depth(s[i]);
            }

            return depth;
        }

        private static int MatchClose(List<Token> s, int open)
        {
            int depth = 0;

            for (int i = open; i < s.Count; i++)
            {
                depth += Depth(s[i]);

                if (depth == 0)
                {
                    return i;
                }
            }

            return s.Count - 1;
        }

        private static int MatchOpen(List<Token> s, int close)
        {
            int depth = 0;

            for (int i = close; i >= 0; i--)
            {
                depth -= Depth(s[i]);

                if (depth == 0)
                {
                    return i;
                }
            }

            return 0;
        }

        private static int FindTopLevel(List<Token> s, int start, Func<Token, bool> match)
        {
            int depth = 0;

            for (int i = start; i < s.Count; i++)
            {
                if (depth == 0 && match(s[i]))
                {
                    return i;
                }

                depth += Depth(s[i]);

                if (depth < 0)
                {
                    return -1;
                }
            }

            return -1;
        }

        private static List<List<Token>> SplitArguments(List<Token> s, int open, int close)
        {
            List<List<Token>> arguments = new List<List<Token>> { new List<Token>() };
            int depth = 0;

            for (int i = open + 1; i < close; i++)
            {
                if (depth == 0 && s[i].IsSymbol(","))
                {
                    arguments.Add(new List<Token>());
                    continue;
                }

                depth += Depth(s[i]);
                arguments[arguments.Count - 1].Add(s[i]);
            }

            return arguments;
        }

        private static string Unquote(Token token)
        {
            return token.Value.Trim('"');
        }

        private static bool SameName(Token a, Token b)
        {
            return string.Equals(Unquote(a), Unquote(b), StringComparison.OrdinalIgnoreCase);
        }

        // ---- tokens ----

        private enum TokenKind
        {
            Word,
            Name,
            Text,
            Number,
            Parameter,
            Symbol
        }

        private sealed class Token
        {
            internal readonly TokenKind Kind;
            internal readonly string Value;

            internal Token(TokenKind kind, string value)
            {
                Kind = kind;
                Value = value;
            }

            internal bool Is(string word)
            {
                return Kind == TokenKind.Word && string.Equals(Value, word, StringComparison.OrdinalIgnoreCase);
            }

            internal bool IsAny(params string[] words)
            {
                return Kind == TokenKind.Word && words.Any(w => string.Equals(Value, w, StringComparison.OrdinalIgnoreCase));
            }

            internal bool IsSymbol(string symbol)
            {
                return Kind == TokenKind.Symbol && Value == symbol;
            }
        }

        /// <summary>
        /// Splits T-SQL into tokens, dropping comments and white space: N'…' becomes '…', [name] becomes
        /// "name", and the dbo. schema prefix is dropped.
        /// </summary>
        private static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;

            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;

                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n')
                    {
                        i++;
                    }
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    i = c == '\'' ? i + 1 : i + 2;

                    while (i < sql.Length && !(sql[i] == '\'' && (i + 1 >= sql.Length || sql[i + 1] != '\'')))
                    {
                        i += sql[i] == '\'' ? 2 : 1;
                    }

                    i++;
                    string literal = sql.Substring(start, Math.Min(i, sql.Length) - start);
                    tokens.Add(new Token(TokenKind.Text, literal[0] == '\'' ? literal : literal.Substring(1)));
                }
                else if (c == '[' || c == '"')
                {
                    // T-SQL escapes a ']' inside brackets as ']]', but here the name ends at the
                    // first ']'.
                    int end = sql.IndexOf(c == '[' ? ']' : '"', i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    tokens.Add(new Token(TokenKind.Name, "\"" + sql.Substring(i + 1, end - i - 1) + "\""));
                    i = end + 1;
                }
                else if (c == '@')
                {
                    i++;

                    while (i < sql.Length && (sql[i] == '@' || IsWordChar(sql[i])))
                    {
                        i++;
                    }

                    tokens.Add(new Token(TokenKind.Parameter, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.'))
                    {
                        i++;
                    }

                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (IsWordChar(c))
                {
                    while (i < sql.Length && IsWordChar(sql[i]))
                    {
                        i++;
                    }

                    tokens.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : string.Empty;
                    bool pair = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||";
                    i += pair ? 2 : 1;
                    tokens.Add(new Token(TokenKind.Symbol, sql.Substring(start, i - start)));
                }
            }

            for (int k = 0; k + 1 < tokens.Count; k++)
            {
                if ((tokens[k].Is("dbo") || tokens[k].Value == "\"dbo\"") && tokens[k + 1].IsSymbol("."))
                {
                    // Only the dbo prefix is dropped; any other schema prefix stays, and SQLite
                    // reads a prefix before a table name as the name of an attached database.
                    tokens.RemoveRange(k, 2);
                    k--;
                }
            }

            return tokens;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';
        }
    }
}
