/*
 * Records one registered client of an application within an organization: its name, UUID, identity
 * stamp, activation flag and end date, plus links to the organization, the application and an
 * ApplicationLicence.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class AppClient : IEntityWithIntKey
    {
        public int Id { get; set; }
        public bool Deleted { get; set; }
        public string IdentityStamp { get; set; }
        public string ClientName { get; set; }
        public string UUID { get; set; }
        public int OrganizationId { get; set; }
        public int ApplicationId { get; set; }
        public int ActivationKeyId { get; set; }
        public bool Activate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int SysLicenseServiceId { get; set; }

        public Organization Organization { get; set; }
        public Application Application { get; set; }
        /// <summary>
        /// The other side of this link is the AppClients list on ApplicationLicence.
        /// </summary>
        public ApplicationLicence License { get; set; }
    }
}
