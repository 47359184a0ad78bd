/*
 * Builds lookup rows from enums: it reflects over the assembly containing this class, picks public
 * enums marked with DbLookupAttribute, and turns each enum member into a LookupItem with category,
 * member name, integer value and display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Entity
{
    public class LookupItem
    {
        public int Id { get; set; }
        public string Category { get; set; }
        public string Code { get; set; }
        public int Value { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Returns an empty list when no marked enum exists; each name from Enum.GetNames becomes
        /// its own row, so aliased members give separate rows with the same Value.
        /// </summary>
        public static List<LookupItem> GetEnumsAsLookupItems()
        {
            var result = new List<LookupItem>();

            // IsPublic is false for nested types, so only top-level public enums are scanned.
            foreach (var t in Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsEnum && t.IsPublic))
            {
                if (Attribute.GetCustomAttribute(t, typeof(Utils.DbLookupAttribute)) is Utils.DbLookupAttribute lookupAttribute)
                {
                    // Category falls back to the enum's type name when the attribute's Category is
                    // null, empty or whitespace, and Id stays 0. The (int) unboxing cast requires
                    // int as the enum's underlying type. Example: members A = 1 and B = 2 with no
                    // attribute category give Code "A", Value 1 and Code "B", Value 2, both under
                    // the enum's name.
                    IEnumerable<LookupItem> tmp = Enum.GetNames(t).Select(x => new LookupItem
                    {
                        Category = string.IsNullOrWhiteSpace(lookupAttribute.Category) ? t.Name : lookupAttribute.Category,
                        Code = x,
                        Value = (int)Enum.Parse(t, x),
                        Name = Enum.Parse(t, x).GetDescription()
                    });

                    result.SafeAddRange(tmp);
                }
            }

            return result;
        }
    }
}
