/*
 * Models a menu of an organization in a language, with Active and Default flags, clone fields and
 * menu groups joined through MenuGroupMenu rows.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class Menu : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int LanguageId { get; set; }
        public int RecordScopeId { get; set; }
        public int? MainId { get; set; }
        /// <summary>
        /// A nullable bool, unlike the plain Active flag on MenuGroup, so a menu may have no active
        /// state set.
        /// </summary>
        public bool? Active { get; set; }
        public bool Default { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public bool Clone { get; set; }
        public int? OriginId { get; set; }
        public List<MenuGroupMenu> MenuGroups { get; set; }
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
        public Language Language { get; set; }
    }
}
