using System;

namespace Bellavex.Restaurant.Utils
{
    /// <summary>
    /// Marks an enum whose members are offered as lookup items; Category names the group (the enum name when empty).
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class DbLookupAttribute : Attribute
    {
        public string? Category { get; set; }
    }
}
