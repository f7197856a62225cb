// Stand-in for SQL Server's T-SQL dialect: rewrites the T-SQL forms the module's given SQL uses into
// PostgreSQL before the stand-in connection runs it. stubs/db/compat.sql defines the functions,
// the "text + text" operator and the datetime type the given SQL also needs.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Bralavia.Database
{
    internal static class TSqlRewriter
    {
        private static readonly Regex DeclareSet = new Regex(
            @"\bDECLARE\s+@(\w+)\s+\w+(\s*\(\s*\d+(\s*,\s*\d+)?\s*\))?\s*;?\s*SET\s+@\1\s*=\s*([^;\r\n]+?)\s*(;|$)",
            RegexOptions.IgnoreCase | RegexOptions.Multiline);

        private static readonly Regex StatementStart = new Regex(
            @"^[ \t]*(INSERT|UPDATE|DELETE)\b", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        private static readonly Regex Top = new Regex(
            @"\bSELECT(\s+)TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s", RegexOptions.IgnoreCase);

        private static readonly Regex ConvertDate = new Regex(
            @"\bCONVERT\s*\(\s*date\s*,", RegexOptions.IgnoreCase);

        /// <summary>Returns <paramref name="sql"/> as PostgreSQL.</summary>
        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }

            sql = InlineVariables(sql);
            sql = SeparateStatements(sql);
            sql = TopToLimit(sql);
            sql = ConvertToCast(sql);

            return sql;
        }

        /// <summary>
        /// "DECLARE @v type; SET @v = expr": the two statements go and every later @v becomes (expr).
        /// </summary>
        private static string InlineVariables(string sql)
        {
            Match m;
            while ((m = DeclareSet.Match(Mask(sql))).Success)
            {
                string expr = "(" + sql.Substring(m.Groups[4].Index, m.Groups[4].Length) + ")";
                string rest = Regex.Replace(sql.Substring(m.Index + m.Length), "@" + m.Groups[1].Value + @"\b",
                                            expr.Replace("$", "$$"), RegexOptions.IgnoreCase);
                sql = sql.Substring(0, m.Index) + rest;
            }

            return sql;
        }

        /// <summary>
        /// T-SQL runs statements that follow each other without ';'. An INSERT, UPDATE or DELETE that
        /// starts a line, outside brackets and after another statement, gets a ';' before it.
        /// </summary>
        private static string SeparateStatements(string sql)
        {
            string masked = Mask(sql);
            int[] depth = Depths(masked);
            var cuts = new List<int>();

            foreach (Match m in StatementStart.Matches(masked))
            {
                int at = m.Groups[1].Index;
                string before = masked.Substring(0, at).TrimEnd();
                if (depth[at] == 0 && before.Length > 0 && !before.EndsWith(";"))
                {
                    cuts.Add(at);
                }
            }

            for (int i = cuts.Count - 1; i >= 0; i--)
            {
                sql = sql.Insert(cuts[i], ";");
            }

            return sql;
        }

        /// <summary>
        /// "SELECT TOP n" / "SELECT TOP (n)" become "SELECT" with "LIMIT n" at the end of that
        /// statement (before the bracket closing its subquery, a ';' or the end of the text).
        /// </summary>
        private static string TopToLimit(string sql)
        {
            Match m;
            while ((m = Top.Match(Mask(sql))).Success)
            {
                string limit = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
                string masked = Mask(sql);
                int[] depth = Depths(masked);
                int start = m.Index + m.Length;
                int end = start;
                while (end < masked.Length
                       && !(masked[end] == ')' && depth[end] < depth[m.Index])
                       && !(masked[end] == ';' && depth[end] == depth[m.Index]))
                {
                    end++;
                }

                while (end > start && char.IsWhiteSpace(sql[end - 1]))
                {
                    end--;
                }

                sql = sql.Substring(0, m.Index) + "SELECT" + m.Groups[1].Value
                      + sql.Substring(start, end - start) + " LIMIT " + limit + sql.Substring(end);
            }

            return sql;
        }

        /// <summary>
        /// "CONVERT(date, expr)" becomes a cast. The spaces go first: SQL Server reads the
        /// right-justified STR() parts of "STR(y)+'-'+STR(m)+'-'+STR(d)" as a date, PostgreSQL does not.
        /// The date is then read as a timestamp, which Npgsql gives as DateTime, as SqlClient does.
        /// </summary>
        private static string ConvertToCast(string sql)
        {
            Match m;
            while ((m = ConvertDate.Match(Mask(sql))).Success)
            {
                string masked = Mask(sql);
                int[] depth = Depths(masked);
                int open = masked.IndexOf('(', m.Index);
                int close = open + 1;
                while (close < masked.Length && !(masked[close] == ')' && depth[close] == depth[open]))
                {
                    close++;
                }

                int exprStart = m.Index + m.Length;
                string expr = sql.Substring(exprStart, close - exprStart).Trim();
                sql = sql.Substring(0, m.Index) + "CAST(CAST(replace(" + expr + ", ' ', '') AS date) AS timestamp)"
                      + sql.Substring(close + 1);
            }

            return sql;
        }

        /// <summary>The text with the contents of '...' literals blanked, same length.</summary>
        private static string Mask(string sql)
        {
            var masked = new StringBuilder(sql);
            bool inLiteral = false;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '\'')
                {
                    inLiteral = !inLiteral;
                }
                else if (inLiteral)
                {
                    masked[i] = ' ';
                }
            }

            return masked.ToString();
        }

        /// <summary>Bracket depth at each character; a bracket counts at its own outer depth.</summary>
        private static int[] Depths(string masked)
        {
            var depth = new int[masked.Length + 1];
            int d = 0;
            for (int i = 0; i < masked.Length; i++)
            {
                if (masked[i] == ')')
                {
                    d--;
                }

                depth[i] = d;
                if (masked[i] == '(')
                {
                    d++;
                }
            }

            depth[masked.Length] = d;
            return depth;
        }
    }
}
