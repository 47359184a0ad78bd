/*
 * Stores one key/value configuration entry for an application, with Shared, Indelible and
 * application-specific flags and a Deleted flag. Three join lists tie the entry to particular
 * users, organizations and companies.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class ApplicationConfig : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// Value is a plain string, so any typed setting has to be converted to and from text.
        /// </summary>
        public string Value { get; set; }
        public bool Deleted { get; set; }
        public bool Shared { get; set; }
        public bool Indelible { get; set; }
        public int ApplicationId { get; set; }
        public bool ApplicationSpesific { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public Application Application { get; set; }
        public List<ApplicationConfigUser> Users { get; set; }
        public List<ApplicationConfigOrganization> Organizations { get; set; }
        public List<ApplicationConfigCompany> Companies { get; set; }
    }
}
