/*
 * Stores one text value under a key for a given language and organization. It has an optional
 * system-defined key and a soft-delete flag.
 */
namespace Bellavex.Restaurant.Entity
{
    public class TextData : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        public int? SystemDefinedKey { get; set; }

        public int LanguageId { get; set; }
        public Language Language { get; set; }

        public bool Deleted { get; set; }

        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }

    }
}
