/*
 * Extends the Identity user with an int key. It adds names, a PIN, a login date, a language, an
 * organization, detail records for couriers, waiters and cashiers, claims, managed organizations,
 * addresses, sessions and roles.
 */
using Microsoft.AspNetCore.Identity;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class User : IdentityUser<int>, ISoftDeleteEntityWithIntKey
    {
        public string Name { get; set; }

        public string LastName { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public bool Active { get; set; }
        public string Pin { get; set; }
        public int DefaultTranslateLanguageId { get; set; }
        public DateTime LastLoginDate { get; set; }
        public int OrganizationId { get; set; }
        public Language DefaultTranslateLanguage { get; set; }
        public CourierDetail CourierDetail { get; set; }
        public Organization Organization { get; set; }
        public List<UserAuthorityClaim> AuthorityClaims { get; set; }
        public List<ManageOrganization> ManageOrganizations { get; set; }
        public List<UserAddress> Addresses { get; set; }
        public List<ApplicationConfigUser> ApplicationConfigUser { get; set; }
        public List<ClientSession> ClientSessions { get; set; }
        public WaiterDetail WaiterDetail { get; set; }
        public CashierDetail CashierDetail { get; set; }
        public virtual List<UserRole> Roles { get; set; }
        /// <summary>
        /// RoleId, Password and ManageOrganizationIds are not mapped to the database. They carry
        /// values in memory only and are lost when the entity is reloaded.
        /// </summary>
        [NotMapped]
        public int RoleId { get; set; }
        [NotMapped]
        public string Password { get; set; }
        [NotMapped]
        public int[] ManageOrganizationIds { get; set; }
        /// <summary>
        /// Identity's ProtectedPersonalData attribute marks this as personal data. Identity's
        /// personal-data handling then applies to it.
        /// </summary>
        [ProtectedPersonalData]
        public string AltPhoneNumber { get; set; }
    }
}
