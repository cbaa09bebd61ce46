/*
 * Turns wildcard subscription patterns into anchored regular expressions and appends them to a
 * subscription client's pattern list.
 */
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public static class PubSubHelper
    {
        public static string WildCardToRegular(string value)
        {
            // Everything is escaped, then ? is restored as any one character and * as any run; for
            // example a.*.Value becomes ^a\..*\.Value$, which matches whole strings only.
            return "^" + Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*") + "$";
        }

        public static void ConvertWildCardToRegular(this SubClient subscribeClient)
        {
            if (subscribeClient == null)
            {
                return;
            }

            var subscribeSetting = subscribeClient.SubscribeSetting;
            if (subscribeSetting.WildCardPatterns != null)
            {
                // Patterns are appended to any entries already there; the list is created only
                // when at least one wildcard pattern exists.
                foreach (var wildCardPattern in subscribeSetting.WildCardPatterns)
                {
                    var regularPattern = WildCardToRegular(wildCardPattern);
                    if (subscribeClient.RegexPatterns == null)
                    {
                        subscribeClient.RegexPatterns = new System.Collections.Generic.List<string>();
                    }

                    subscribeClient.RegexPatterns.Add(regularPattern);
                }
            }
        }
    }
}
