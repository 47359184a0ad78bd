/*
 * Marks a field, at most once, with an error code, two message texts and a status code, read back
 * by reflection.
 */
using System;

namespace Bellavex.Restaurant.Entity.Attributies
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ErrorDescriptionAttribute:Attribute
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public string EnMessage { get; set; }
        public int StatusCode { get; set; }
    }
}
