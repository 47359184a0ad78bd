/*
 * Shapes for application clients. Create and delete carry only an activation key as a plain
 * string. Registration pairs a client name with a UUID, and the patch shapes each carry a single
 * field. The read shapes return ActivationKey as a nested ApplicationLicenceDto instead of a
 * string.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class AppClientCreateDto
    {
        public string ActivationKey { get; set; }
    }
    
    public class AppClientDeleteDto
    {
        public string ActivationKey { get; set; }
    }
    
    /// <summary>
    /// Adds nested Organization and Application objects and an Activate flag that the list shape
    /// AppClientDto lacks; only AppClientDto has UpdateDate.
    /// </summary>
    public class AppClientDetailDto
    {
        public int Id { get; set; }

        public string ClientName { get; set; }

        public string UUID { get; set; }

        public OrganizationKeyValueDto Organization { get; set; }

        public bool Activate { get; set; }

        public string IdentityStamp { get; set; }

        public ApplicationLicenceDto ActivationKey { get; set; }

        /// <summary>
        /// EndDate is a non-nullable DateTime, so an unassigned value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime EndDate { get; set; }

        public DateTime CreateDate { get; set; }

        public int OrganizationId { get; set; }

        public int ApplicationId { get; set; }

        public ApplicationDto Application { get; set; }
    }
    
    public class AppClientDto
    {
        public int Id { get; set; }

        public string ClientName { get; set; }

        public int OrganizationId { get; set; }

        public int ApplicationId { get; set; }

        public string UUID { get; set; }

        public string IdentityStamp { get; set; }

        public ApplicationLicenceDto ActivationKey { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }
    }
    
    public class AppClientPatchDto
    {
        public string ClientName { get; set; }
    }
    
    public class AppClientRegistrationDto
    {
        public string ClientName { get; set; }
        public string UUID { get; set; }
    }
    
    public class AppClientRegistrationPatchDto
    {
        public string UUID { get; set; }
    }
}
