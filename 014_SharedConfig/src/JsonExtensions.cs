/*
 * Searches a JSON tree depth-first for every property with a given name, at any depth, and
 * collects their values in document order.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace SharedConfig
{
    public static class JsonExtensions
    {
        private static void FindTokens(JToken containerToken, string name, List<JToken> matches)
        {
            if (containerToken.Type == JTokenType.Object)
            {
                foreach (JProperty child in containerToken.Children<JProperty>())
                {
                    // The name comparison is case-sensitive.
                    if (child.Name == name)
                    {
                        matches.Add(child.Value);
                    }
                    // Recursion also enters a matched value, so searching "a" in {"a":{"a":1}}
                    // returns the outer object first and then 1.
                    FindTokens(child.Value, name, matches);
                }
            }
            else if (containerToken.Type == JTokenType.Array)
            {
                // An array's elements are searched, but array items have no names and are never
                // matched themselves. Primitive tokens end the recursion.
                foreach (JToken child in containerToken.Children())
                {
                    FindTokens(child, name, matches);
                }
            }
        }
        public static List<JToken> FindTokens(this JToken containerToken, string name)
        {
            List<JToken> matches = new List<JToken>();
            FindTokens(containerToken, name, matches);
            return matches;
        }
    }
}
