using Microsoft.Extensions.DependencyInjection;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business
{
    public static class AuthorizationConfigurationInjection
    {
        public static void AddAuthorizationConfiguration(this IServiceCollection services)
        {
            #region Policies

            //You can access it via the [Authorize("MY_POLICY")] attribute of the panel methods.
            services.AddAuthorization(x =>
            {
                x.AddPolicy("CENTRAL_ADMIN_POLICY", policy =>
                {
                    policy
                        .RequireRole("CentralOfficeAdmin")
                        .RequireClaim(nameof(ClaimTypes.Id))
                        .RequireClaim(nameof(ClaimTypes.Authority))
                        .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                        .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                x.AddPolicy("CENTRAL_BRANCH_ADMIN_POLICY", policy =>
                {
                    policy
                        .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin")
                        .RequireClaim(nameof(ClaimTypes.Id))
                        .RequireClaim(nameof(ClaimTypes.Authority))
                        .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                        .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                x.AddPolicy("ADMIN_GROUP_POLICY", policy =>
                {
                    policy //Definition of the Administrators group
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                x.AddPolicy("ADMIN_GROUP_CASHIER_POLICY", policy =>
                {
                    policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                 x.AddPolicy("ADMIN_GROUP_WAITER_POLICY", policy =>
                 {
                     policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Waiter")
                     .RequireClaim(nameof(ClaimTypes.Id))
                     .RequireClaim(nameof(ClaimTypes.Authority))
                     .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                     .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                 });
                 x.AddPolicy("ADMIN_GROUP_COURIER_POLICY", policy =>
                 {
                     policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Courier")
                     .RequireClaim(nameof(ClaimTypes.Id))
                     .RequireClaim(nameof(ClaimTypes.Authority))
                     .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                     .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                 });
                 x.AddPolicy("ADMIN_GROUP_CUSTOMER_POLICY", policy =>
                 {
                     policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Customer")
                     .RequireClaim(nameof(ClaimTypes.Id))
                     .RequireClaim(nameof(ClaimTypes.Authority))
                     .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                     .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                 });
                x.AddPolicy("ALL_USER_POLICY", policy =>
                {
                    policy //Definition of all user groups
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier", "Waiter", "Courier", "Customer")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                x.AddPolicy("ADMIN_GROUP_STAFF_GROUP_POLICY", policy =>
                {
                    policy //Definition of the admin group and user group, excluding the customer
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier", "Waiter", "Courier")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                x.AddPolicy("ADMIN_GROUP_CASHIER_WAITER_POLICY", policy =>
                {
                    policy
                    .RequireRole("CentralOfficeAdmin", "BranchOfficeAdmin", "Admin", "Cashier", "Waiter")
                    .RequireClaim(nameof(ClaimTypes.Id))
                    .RequireClaim(nameof(ClaimTypes.Authority))
                    .RequireClaim(nameof(ClaimTypes.SecurityStamp))
                    .RequireClaim(System.Security.Claims.ClaimTypes.Role);
                });
                x.AddPolicy("REFRESH_TOKEN_POLICY", policy =>
                {
                    policy
                        .RequireClaim(nameof(ClaimTypes.Id))
                        .RequireClaim(nameof(ClaimTypes.RefreshToken))
                        .RequireClaim(nameof(ClaimTypes.SecurityStamp));
                });

            });

            #endregion

        }
    }
}
