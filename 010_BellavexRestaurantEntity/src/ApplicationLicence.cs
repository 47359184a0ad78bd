/*
 * Holds an organization's licence: activation key, Active flag, end date and timestamps, the app
 * clients registered under it, and two raw byte arrays.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class ApplicationLicence : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string ActivationKey { get; set; }
        public bool Active { get; set; }
        public int OrganizationId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Deleted { get; set; }
        public List<AppClient> AppClients { get; set; }
        public Organization Organization { get; set; }

        /// <summary>
        /// Raw binary payloads kept as byte arrays; this class stores them without interpreting
        /// their contents.
        /// </summary>
        public byte[] RawLic { get; set; }

        public byte[] RawClients { get; set; }
    }
}
