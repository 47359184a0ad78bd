/*
 * Defines the named authorization policies the API checks. Each role policy passes when the user
 * is in any one of its listed roles. The user must also hold claims named Id, Authority and
 * SecurityStamp, plus a claim of the standard role type; each claim may have any value. A second
 * step then registers the PolicyEnum names used by the controllers as aliases. Each alias points
 * to one of the string-named policies built first.
 */
using Microsoft.Extensions.DependencyInjection;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business
{
    public static class AuthorizationConfigurationInjection
    {
        /// <summary>
        /// Builds the string-named policies first, then the aliases. Each alias is made by passing
        /// the enum member's name to GetPolicy, which looks up the policy registered above. So
        /// every roleSet member's name must match a string policy name exactly. If it does not,
        /// GetPolicy returns null and AddPolicy throws when the options are built. Because of this
        /// lookup, the loop must stay after every AddPolicy it refers to. An alias reuses the same
        /// policy object, so a requirement changed in a string policy also applies to all of its
        /// aliases.
        /// </summary>
        public static void AddAuthorizationConfiguration(this IServiceCollection services)
        {
            #region Policies

            //You can access it via the [Authorize("MY_POLICY")] attribute of the panel methods.
            services.AddAuthorization(x =>
            {
                // Only CentralOfficeAdmin passes, so ReadUpdateAuthority is limited to that role.
                x.AddPolicy("CENTRAL_ADMIN_POLICY", policy =>
                {
                    policy
                        .RequireRole("CentralOfficeAdmin")
                        .RequireClaim(nameof(ClaimTypes.Id))
                        .RequireClaim(nameof(ClaimTypes.Authority))
                        .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                        .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                // Central or branch office admins pass. ReadAuthority is aliased to this policy,
                // which gives branch admins read access while updates stay central-only.
                x.AddPolicy("CENTRAL_BRANCH_ADMIN_POLICY", policy =>
                {
                    policy
                        .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin")
                        .RequireClaim(nameof(ClaimTypes.Id))
                        .RequireClaim(nameof(ClaimTypes.Authority))
                        .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                        .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                // The admin group has three roles. Most write and settings aliases map here, from
                // Admin through ViewPelvetroReport.
                x.AddPolicy("ADMIN_GROUP_POLICY", policy =>
                {
                    policy //Definition of the Administrators group
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                // Adds Cashier to the admin group. For example, a user whose only role is Waiter
                // fails here even with Id, Authority and SecurityStamp claims present, but passes
                // ADMIN_GROUP_WAITER_POLICY.
                x.AddPolicy("ADMIN_GROUP_CASHIER_POLICY", policy =>
                {
                    policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                 // The admin group plus Waiter. No PolicyEnum alias maps to it, so only its string
                 // name reaches it.
                 x.AddPolicy("ADMIN_GROUP_WAITER_POLICY", policy =>
                 {
                     policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Waiter")
                     .RequireClaim(nameof(ClaimTypes.Id))
                     .RequireClaim(nameof(ClaimTypes.Authority))
                     .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                     .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                 });
                 // The admin group plus Courier, reachable only by its string name.
                 x.AddPolicy("ADMIN_GROUP_COURIER_POLICY", policy =>
                 {
                     policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Courier")
                     .RequireClaim(nameof(ClaimTypes.Id))
                     .RequireClaim(nameof(ClaimTypes.Authority))
                     .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                     .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                 });
                 // The admin group plus Customer, reachable only by its string name.
                 x.AddPolicy("ADMIN_GROUP_CUSTOMER_POLICY", policy =>
                 {
                     policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Customer")
                     .RequireClaim(nameof(ClaimTypes.Id))
                     .RequireClaim(nameof(ClaimTypes.Authority))
                     .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                     .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                 });
                // Every one of the seven roles passes. All, MakeAddressUserClaim and Logout are
                // aliased here.
                x.AddPolicy("ALL_USER_POLICY", policy =>
                {
                    policy //Definition of all user groups
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier", "Waiter", "Courier", "Customer")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                // The same as ALL_USER_POLICY without Customer. AllOrganization and TeamViewer are
                // aliased here.
                x.AddPolicy("ADMIN_GROUP_STAFF_GROUP_POLICY", policy =>
                {
                    policy //Definition of the admin group and user group, excluding the customer
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier", "Waiter", "Courier")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                // The admin group with Cashier and Waiter. The view and receipt aliases, such as
                // MenuView and PrintReceipt, map here.
                x.AddPolicy("ADMIN_GROUP_CASHIER_WAITER_POLICY", policy =>
                {
                    policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier", "Waiter")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                // Has no role requirement at all. The principal only needs Id, RefreshToken and
                // SecurityStamp claims, which lets a token carrying a RefreshToken claim reach the
                // RefreshToken alias without a role.
                x.AddPolicy("REFRESH_TOKEN_POLICY", policy =>
                {
                    // Authority and the role claim are not required here, unlike in every other
                    // policy.
                    policy
                        .RequireClaim(nameof(ClaimTypes.Id))
                        .RequireClaim(nameof(ClaimTypes.RefreshToken))
                        .RequireClaim(nameof(ClaimTypes.SecurityStamp));
                });

                // The PolicyEnum names the API controllers use, each the same policy as the role set above that
                // its name implies (writes and settings: admin group; cash work: + cashier; reads that order
                // taking needs: + cashier and waiter; whole staff or every user where the name says so).
                foreach (var (name, roleSet) in new (PolicyEnum, PolicyEnum)[]
                {
                    (PolicyEnum.Admin, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.Administration, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.Management, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.Manager, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.OrganizationAdmin, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.OrganizationEditor, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.OrganizationManagement, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.Organization, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.MakeAddressOrganizationClaim, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.ManageFeatureCrud, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.ManageFeatureRecipeAndPlanning, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.ManageMonitor, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.MenuMenage, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.ReportGroupEdit, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.Definitions, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.General, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.DgrConfig, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.UpdateSettings, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.Stock, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.ViewPelvetroReport, PolicyEnum.ADMIN_GROUP_POLICY),
                    (PolicyEnum.ReadAuthority, PolicyEnum.CENTRAL_BRANCH_ADMIN_POLICY),
                    (PolicyEnum.ReadUpdateAuthority, PolicyEnum.CENTRAL_ADMIN_POLICY),
                    (PolicyEnum.AdminAndCashier, PolicyEnum.ADMIN_GROUP_CASHIER_POLICY),
                    (PolicyEnum.Cashier, PolicyEnum.ADMIN_GROUP_CASHIER_POLICY),
                    (PolicyEnum.PaymentType, PolicyEnum.ADMIN_GROUP_CASHIER_POLICY),
                    (PolicyEnum.EndOfDay, PolicyEnum.ADMIN_GROUP_CASHIER_POLICY),
                    (PolicyEnum.IncomeExpense, PolicyEnum.ADMIN_GROUP_CASHIER_POLICY),
                    (PolicyEnum.MenuView, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.MonitorViewer, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.OrganizationViewer, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.ServingTypeGet, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.ManageFeatures, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.RestaurantManagement, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.ViewPelvetroReport_Details, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.PrintReceipt, PolicyEnum.ADMIN_GROUP_CASHIER_WAITER_POLICY),
                    (PolicyEnum.AllOrganization, PolicyEnum.ADMIN_GROUP_STAFF_GROUP_POLICY),
                    (PolicyEnum.TeamViewer, PolicyEnum.ADMIN_GROUP_STAFF_GROUP_POLICY),
                    (PolicyEnum.All, PolicyEnum.ALL_USER_POLICY),
                    (PolicyEnum.MakeAddressUserClaim, PolicyEnum.ALL_USER_POLICY),
                    (PolicyEnum.Logout, PolicyEnum.ALL_USER_POLICY),
                    (PolicyEnum.RefreshToken, PolicyEnum.REFRESH_TOKEN_POLICY)
                })
                    x.AddPolicy(name.ToString(), x.GetPolicy(roleSet.ToString()));

            });

            #endregion

        }
    }
}
