/*
 * Seeds the base data a fresh restaurant database needs at startup, and on later starts optionally
 * refreshes system-defined data. InitializeAsync runs the steps in a fixed order, because each
 * step reads what an earlier one wrote. Roles come first. The company step records its id in the
 * system-defined API config, and the organization step reads it back. The organization step in
 * turn supplies the organization that users, employees, feature groups and reports hang on. Each
 * step opens its own short-lived context from the factory, and most steps skip work when their
 * table already holds rows, so repeated starts stay idempotent.
 */
using AutoBogus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bogus;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Core
{
    /// <summary>
    /// Runs the startup seeding. Collaborators come from dependency injection, and the only shared
    /// state is the read-only SeedDataUpdate flag.
    /// </summary>
    public class SetupDataInitializer
    {
        private readonly AuthorityClaimService _authorityClaimService;
        private readonly RoleService _roleService;
        private readonly CompanyService _companyService;
        private readonly OrganizationService _organizationService;
        private readonly AppClientService _clientService;
        private readonly DbContextFactory _factory;
        private readonly UserService _userService;
        private readonly FeatureGroupService _featureGroupService;
        private readonly FeatureService _featureService;
        private readonly MeasureUnitService _measureUnitService;
        private readonly ServingTypeService _servingTypeService;
        private readonly TextDataService _textDataService;
        private readonly PelvetroReportsService _pelvetroReportsService;
        private readonly ILogger<SetupDataInitializer> _logger;
        private readonly ReportGroupService _reportGroupService;
        private readonly MenuService _menuService;
        private readonly AppConfig _config;
        /// <summary>
        /// Read once in the constructor and passed to the role, serving type, text data and measure
        /// unit seeding, so that existing system-defined rows are brought up to date rather than
        /// left as they are.
        /// </summary>
        private readonly bool _seedDataUpdate;

        public SetupDataInitializer(
                                    CompanyService companyService,
                                    OrganizationService organizationService,
                                    AppClientService clientService,
                                    DbContextFactory factory,
                                    UserService userService,
                                    AppConfig config,
                                    RoleService roleService,
                                    AuthorityClaimService authorityClaimService,
                                    MenuService menuService,
                                    ReportGroupService reportGroupService,
                                    FeatureGroupService featureGroupService,
                                    FeatureService featureService,
                                    IConfiguration configuration,
                                    MeasureUnitService measureUnitService,
                                    ServingTypeService servingTypeService,
                                    TextDataService textDataService,
                                    PelvetroReportsService pelvetroReportsService,
                                    ILogger<SetupDataInitializer> logger)
        {
            _companyService = companyService;
            _organizationService = organizationService;
            _clientService = clientService;
            _factory = factory;
            _userService = userService;
            _config = config;
            _roleService = roleService;
            _authorityClaimService = authorityClaimService;
            _menuService = menuService;
            _reportGroupService = reportGroupService;
            _featureGroupService = featureGroupService;
            _featureService = featureService;
            _measureUnitService = measureUnitService;
            _servingTypeService = servingTypeService;
            _textDataService = textDataService;
            _pelvetroReportsService = pelvetroReportsService;
            _logger = logger;
            // Convert.ToBoolean yields false when the key is missing (null) and accepts "true" or
            // "false" in any case; any other text throws a FormatException here, before
            // InitializeAsync can catch it.
            _seedDataUpdate = Convert.ToBoolean(configuration["AppConfig:SeedDataUpdate"]);
        }

        /// <summary>
        /// Exceptions are logged and swallowed, so a failing step stops every later step while the
        /// host keeps starting. A partly seeded database is then completed on the next run by the
        /// steps' emptiness checks.
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                _logger.LogInformation("SetupDataInitializer: Pulling configuration");
                // Pulled first so that AppConfig values such as DefaultOrganizationId are loaded
                // before the user and employee steps use them.
                _config.PullConfig();

                _logger.LogInformation("SetupDataInitializer: Seeding roles");
                // Roles must exist before users, because the admin and employee DTOs carry RoleId
                // values taken from RoleEnum.
                await UserRoleInitialize();

                _logger.LogInformation("SetupDataInitializer: Seeding company");
                await CompanyInitialize();

                _logger.LogInformation("SetupDataInitializer: Seeding organization");
                // Must follow CompanyInitialize: it reads SystemDefinedCompanyId from the API
                // config that the company step filled in.
                await OrganizationInitialize();

                _logger.LogInformation("SetupDataInitializer: Seeding users");
                await UserInitialize();

                _logger.LogInformation("SetupDataInitializer: Seeding employee records");
                // Must follow UserInitialize, whose single admin row is what lets the employee
                // step's count check pass on a fresh database.
                await EmployeeInitialize();

                _logger.LogInformation("SetupDataInitializer: Seeding default feature groups");
                // Runs per organization, so it has to come after OrganizationInitialize has
                // created at least one.
                await DefaultFeatureGroupInitialize();

                _logger.LogInformation("SetupDataInitializer: Seeding Serving types");
                await _servingTypeService.SeedSystemDefinedAsync(_seedDataUpdate);

                _logger.LogInformation("SetupDataInitializer: Seeding text data");
                await _textDataService.SeedSystemDefinedAsync(_seedDataUpdate);

                _logger.LogInformation("SetupDataInitializer: Seeding measure units");
                await _measureUnitService.SeedSystemDefinedAsync(_seedDataUpdate);

                _logger.LogInformation("SetupDataInitializer: Seeding Stimulsoft general reports");
                // A separate context is opened only for the organization id list, and report
                // seeding goes through the overload that takes no context. When organizations
                // already existed, OrganizationInitialize has already called the context-taking
                // overload for each of them in this same run.
                await using var context = _factory.CreateDbContext();
                foreach (var organizationId in await context.Organizations.Select(x => x.Id).ToListAsync())
                    await _pelvetroReportsService.SeedForOrganizationAsync(organizationId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "SetupDataInitializer: Error occured");
            }
        }
        /// <summary>
        /// Creates one company only when the Companies table is empty. On later runs the API config
        /// keeps whatever company id it already holds.
        /// </summary>
        private async Task CompanyInitialize()
        {
            await using var context = _factory.CreateDbContext();
            {
                if (!context.Companies.Any())
                {
                    CompanyCreateDto data = new()
                    {
                        Name = "Firma"
                    };
                    var company = await _companyService.AddAsync(data);
                    // Stores the new company id in the system-defined API config;
                    // OrganizationInitialize relies on that value being set.
                    await _clientService.SetCompanyForSystemDefinedApiConfigAsync(company.Data.Id);
                }
            }
        }
        private async Task OrganizationInitialize()
        {
            await using var context = _factory.CreateDbContext();
            // SystemDefinedCompanyId is nullable. If the company step never stored it, the .Value
            // below throws InvalidOperationException, which InitializeAsync logs.
            var configRecord = await _clientService.GetSystemDefinedApiConfigAsync();
            var organizations = await context.Organizations.ToListAsync();
            // On the first run only the organization and its menu are created; its reports are
            // seeded by the report step of InitializeAsync.
            if (organizations.Count == 0)
            {
                // Language and currency ids are fixed values, so rows with those ids must already
                // exist for the organization to be valid.
                OrganizationCreateDto orgData = new()
                {
                    Name = "Demo Restoran",
                    CompanyId = configRecord.Data.SystemDefinedCompanyId.Value,
                    Info = null,
                    DefaultLanguageId = 1,
                    DefaultCurrencyUnitId = 1
                };

                // seeding: true is passed so that the organization service can treat this creation
                // as part of initial seeding.
                var organization = await _organizationService.AddAsync(orgData, seeding: true);
                await _menuService.SeedSystemDefinedAsync(organization.Data.Id);
                // Records the demo organization in the API config alongside the company set
                // earlier.
                await _clientService.SetOrganizationForSystemDefinedApiConfigAsync(organization.Data.Id);
            }
            else 
            {
                foreach (var organization in organizations) 
                {
                    // Uses the context-taking overload with this method's own context, so every
                    // organization already present has its reports seeded here.
                    await _pelvetroReportsService.SeedForOrganizationAsync(context, organization.Id);
                } 
            }
        }
        /// <summary>
        /// Adds the admin account only when no user exists at all. The admin manages and is created
        /// under AppConfig.DefaultOrganizationId, which must match an existing organization.
        /// </summary>
        private async Task UserInitialize()
        {
            await using var context = _factory.CreateDbContext();
            if (!context.Users.Any())
            {
                UserCreateDto user = new()
                {
                    Name = "Admin",
                    LastName = "Admin",
                    UserName = "admin",
                    Email = "info@restaurant.example",
                    PhoneNumber = "00000000000",
                    Password = "admin",
                    Pin = 1234,
                    RoleId = (int)RoleEnum.BranchOfficeAdmin,
                    Active = true,
                    ManageOrganizationIds= new int[] { AppConfig.DefaultOrganizationId }
                };
                await _userService.AddAsync(user, organizationId: AppConfig.DefaultOrganizationId);
            }
        }
        /// <summary>
        /// The threshold of one lets this run right after the admin is added. On a fresh database
        /// this goes 0 users, then 1 (admin), then 4 after the three employees. On the next start 4
        /// &gt; 1 skips it, and it also runs when the table is still empty.
        /// </summary>
        private async Task EmployeeInitialize()
        {
            await using var context = _factory.CreateDbContext();
            if (context.Users.Count() <= 1)
            {
                List<EmployeeCreateDto> defaultUsers = new()
                {
                    new EmployeeCreateDto
                    {
                        // All three accounts share the same PIN and contact email; only the user
                        // name, password and RoleId tell them apart.
                        Name = "Kasiyer",
                        LastName = "  ",
                        UserName = "kasiyer",
                        Email = "info@restaurant.example",
                        PhoneNumber = "",
                        Pin = 1234,
                        Password = "kasiyer",
                        Active = true,
                        RoleId = (int)RoleEnum.Cashier
                    },
                    new EmployeeCreateDto
                    {
                        Name = "Garson",
                        LastName = "  ",
                        UserName = "garson",
                        Email = "info@restaurant.example",
                        PhoneNumber = "",
                        Pin = 1234,
                        Password = "garson",
                        Active = true,
                        RoleId = (int)RoleEnum.Waiter
                    },
                    new EmployeeCreateDto
                    {
                        Name = "Kurye",
                        LastName = "  ",
                        UserName = "kurye",
                        Email = "info@restaurant.example",
                        PhoneNumber = "",
                        Pin = 1234,
                        Password = "kurye",
                        Active = true,
                        RoleId = (int)RoleEnum.Courier
                    }
                };
                foreach (var user in defaultUsers)
                {
                    // Each employee is added under the default organization, one awaited call at a
                    // time, in list order.
                    await _userService.AddEmployee(user, AppConfig.DefaultOrganizationId);
                }
            }
        }
        /// <summary>
        /// For every organization without a group flagged SystemDefinedDefault, creates a default
        /// group and one feature in it, then links products to that group. Everything goes through
        /// this method's single context, which is also handed to the services.
        /// </summary>
        private async Task DefaultFeatureGroupInitialize()
        {
            await using var context = _factory.CreateDbContext();

            var organizations = await context.Organizations.ToListAsync();
            foreach (var org in organizations)
            {
                // The check is per organization and looks only at the SystemDefinedDefault flag.
                // Groups that users create do not stop the default one from being added.
                var hasSeedData = await context.FeatureGroups.Where(x => x.OrganizationId == org.Id).Where(x=> x.SystemDefinedDefault == true).AnyAsync();
                if (!hasSeedData)
                {
                    FeatureGroupCreateDto featureGroupModel = new()
                    {
                        Name = "Varsayılan",
                        Active = true,
                        MaxElementSelectCount = 100,
                        MultipleSelect = true,
                        MaxSelectCount = 100,
                        FeatureIds = Array.Empty<int>()
                    };
                    // Data! assumes the add succeeded; if Data is null, the Id access below throws
                    // and InitializeAsync logs it.
                    var featureGroupResult = await _featureGroupService.AddActionAsync(featureGroupModel, org.Id, context, true);

                    FeatureCreateDto featureModel = new()
                    {
                        Name = "Paket",
                        Active = true,
                        FeatureGroupIds = new int[] { featureGroupResult.Data!.Id },
                        AdditionalPrice = default(decimal)
                    };
                    await _featureService._AddAsync(featureModel, org.Id, context);

                    //assign a default feature group to all products
                    var productFeatureGroups = (await context.Products.Select(x=> x.Id).ToListAsync()).Select(id => new ProductFeatureGroup()
                    {
                        ProductId = id,
                        FeatureGroupId = featureGroupResult.Data!.Id,
                    })
                    .ToList();

                    await context.AddRangeAsyncExt(productFeatureGroups);
                }
            }
        }
        /// <summary>
        /// Creates every role from RoleDataSet, with its claims, only when the Roles table is
        /// empty. Otherwise, when SeedDataUpdate is on, it re-applies the claims to roles matched
        /// by name.
        /// </summary>
        private async Task UserRoleInitialize()
        {
            await using var context = _factory.CreateDbContext();
            {
                var roles = new RoleDataSet().DataSet;

                var hasSeedData = context.Roles.Any();
                if (!hasSeedData)
                {
                    foreach (var role in roles)
                    {
                        var userRole = new Role
                        {
                            Name = role.Name,
                            Deleted = role.Deleted,
                            BranchRole = role.BranchRole,
                            RoleScore = role.RoleScore,
                            MultipleOrganization = role.MultipleOrganization
                        };
                        // Claims are added right after creation using userRole.Id, which relies on
                        // CreateRoleAsync having given the entity its generated id.
                        await _roleService.CreateRoleAsync(userRole);
                        await _authorityClaimService.AddRoleClaimsAsync(userRole.Id, role.RoleClaims);
                    }
                }
                else if (_seedDataUpdate)
                {
                    // As with the other seed data, SeedDataUpdate brings the roles already in place
                    // to the claims RoleDataSet gives them now (users take them on their next role).
                    foreach (var role in roles)
                    {
                        // Matching is by Name only, so a role added to RoleDataSet after the first
                        // seed is not created here, and renamed roles are skipped.
                        var userRole = await context.Roles.FirstOrDefaultAsync(x => x.Name == role.Name);
                        if (userRole != null)
                            await _authorityClaimService.AddRoleClaimsAsync(userRole.Id, role.RoleClaims);
                    }
                }
            }
        }
    }
}
