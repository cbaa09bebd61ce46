using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.DataHelper.Enums;

namespace ZALVIRIO.SCADA.Database.ExpressionsToSql.Common
{
    public static class QueryRuleConfigExtensions
    {
        /// <summary>
        /// The InfluxQL statement that creates the rule as a continuous query on dbName, e.g.
        /// CREATE CONTINUOUS QUERY "cq1" ON "db" BEGIN SELECT MEAN("Value") AS "Value" INTO
        /// "db"."rp1"."dest" FROM "db"."autogen"."src" GROUP BY time(5m),* fill(null) END
        /// </summary>
        public static string ExpressionsToSql(this QueryRuleConfig rule, string dbName)
        {
            var aggregates = rule.AggregateEnum != null && rule.AggregateEnum.Any() ? rule.AggregateEnum : new List<string> { "MEAN" };
            var select = string.Join(",", aggregates.Select(a => aggregates.Count == 1
                ? $"{a}(\"Value\") AS \"Value\""
                : $"{a}(\"Value\") AS \"{a.ToLower()}_Value\""));
            var sb = new StringBuilder();
            sb.Append($"CREATE CONTINUOUS QUERY {Identifier(rule.Name)} ON {Identifier(dbName)} ");
            if (rule.Resample && (!string.IsNullOrEmpty(rule.EveryInterval) || !string.IsNullOrEmpty(rule.ForInterval)))
            {
                sb.Append("RESAMPLE ");
                if (!string.IsNullOrEmpty(rule.EveryInterval)) sb.Append($"EVERY {rule.EveryInterval} ");
                if (!string.IsNullOrEmpty(rule.ForInterval)) sb.Append($"FOR {rule.ForInterval} ");
            }
            sb.Append($"BEGIN SELECT {select} INTO {Identifier(dbName)}.{Identifier(rule.RetentionPolicyName)}.{Identifier(rule.DestinationMearsuremnt)}");
            sb.Append($" FROM {Identifier(dbName)}.\"autogen\".{Identifier(rule.SourceMearsuremnt)}");
            if (rule.Path != null && rule.Path.Any())
            {
                sb.Append(" WHERE ");
                sb.Append(string.Join(" OR ", rule.Path.Select(p =>
                {
                    var name = p.Split('.').Last();
                    var parent = p.Length > name.Length ? p.Substring(0, p.Length - name.Length - 1) : "";
                    return $"(\"Name\"={Literal(name)} AND \"ParentPath\"={Literal(parent)})";
                })));
            }
            sb.Append($" GROUP BY time({rule.StatisticsInterval}),* fill({rule.FillType.ToString().ToLower()}) END");
            return sb.ToString();
        }

        private static string Identifier(string name)
        {
            return "\"" + (name ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static string Literal(string value)
        {
            return "'" + (value ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
    }

    /// <summary>
    /// A named parameter of a SQL statement.
    /// </summary>
    public class SugarParameter
    {
        public string ParameterName { get; set; }

        public object Value { get; set; }
    }
}
