/*
 * Builds a parameterised SQL WHERE clause from a filter's public properties and wraps a query in
 * an outer SELECT with an optional TOP. The part of a property's name before the first underscore
 * picks the operator, and the lowercased rest names the column. Null properties are skipped, and
 * non-"is" values appear only as @PropertyName placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Filters.Filters
{
    public static class FilterExtension
    {
        public static string BuildWhereCondition(this IFilter filter, bool orCondition = false)
        {
            if (filter == null)
            {
                return string.Empty;
            }

            var conditions = new List<string>();
            var operations = new Dictionary<string, string>
            {
                            { "in", $" IN " },
                            { "greaterthan", $" > " },
                            { "lessthan", $" < " },
                            { "from", $" >= " },
                            { "to", $" <= " },
                            { "like", $" LIKE " },
                            { "diff", $" != " },
                            { "is", $" IS " }
            };

            foreach (PropertyInfo pi in filter.GetType().GetProperties())
            {
                var value = pi.GetValue(filter, null);
                string column = pi.Name.ToLower();
                // For example, From_Reported gives prefix "from", column "reported" and the
                // condition reported >= @From_Reported. A name without an underscore is its own
                // prefix and falls back to " = ".
                var prefix = column.Split('_')[0];

                // Is_ properties always take part, since their value chooses between IS NULL and
                // IS NOT NULL.
                if (value != null || prefix == "is")
                {
                    if (operations.TryGetValue(prefix, out string operation))
                    {
                        column = string.Join("_", column.Split('_').Skip(1));
                    }
                    else
                    {
                        operation = " = ";
                    }

                    if (prefix == "like")
                    {
                        // Wraps the parameter in wildcards, so Like_Name matches any name
                        // containing the value.
                        conditions.Add($"{column}{operation} '%' + @{pi.Name} + '%'");
                    }
                    else if (prefix == "is")
                    {
                        // True gives "column IS NULL". False, or text that does not parse, gives
                        // "column IS Not NULL".
                        bool.TryParse(value.ToString(), out bool result);
                        conditions.Add($"{column}{operation}{(result ? string.Empty : "Not ")} NULL");
                    }
                    else
                    {
                        conditions.Add($"{column}{operation}@{pi.Name}");
                    }
                }

            }

            if (conditions.Any())
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine();
                // With orCondition the group begins with OR, so it can extend an existing WHERE;
                // inside the group all conditions are joined by AND.
                builder.AppendLine(orCondition? $"OR (" : $"WHERE (");
                builder.AppendLine(string.Join(" AND ", conditions));
                builder.AppendLine($")");

                return builder.ToString();
            }
            return string.Empty;
        }

        public static string WrapWithLimit(this string sql, IOption option = null)
        {
            // A null option, or a Limit of zero or below, adds no TOP; Limit 50 gives SELECT TOP
            // (50) * FROM (sql) t.
            var limitOption = option?.Limit > 0 ? $"TOP ({option.Limit}) " : string.Empty;

            return $"SELECT {limitOption}* FROM ({sql}) t";
        }
    }
}
