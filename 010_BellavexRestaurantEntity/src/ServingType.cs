/*
 * Stores a named serving type for one language and organization. It carries scope, clone,
 * system-defined and soft-delete fields.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class ServingType : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int? MainId { get; set; }
        public bool Clone { get; set; }
        public int? OriginId { get; set; }
        public int LanguageId { get; set; }
        public int RecordScopeId { get; set; }
        public bool Deleted { get; set; }
        public bool SystemDefined { get; set; }
        /// <summary>
        /// This key is nullable, so a type can have SystemDefined set without having a key.
        /// </summary>
        public int? SystemDefinedKey { get; set; }
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
        public Language Language { get; set; }
    }
}
