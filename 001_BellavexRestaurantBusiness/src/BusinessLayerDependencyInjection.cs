/*
 * Wires the business layer into the dependency injection container. The data layer is registered
 * first, then ASP.NET Core Identity with relaxed password and user-name rules stored through
 * PrisarelContext, then AutoMapper profile assemblies. After that come the entity services,
 * queries and validators, most of them scoped, plus three singletons and one transient GUID
 * generator. Application settings are bound last. The using aliases fix each ambiguous short type
 * name to one namespace, and every registration below resolves through those aliases.
 */
using AutoMapper;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Bellavex.Restaurant.Business.AutoMapper;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Core.AutoMapper;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Query;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.IncomeExpense;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Stock;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Business.Services.Validations;
using Bellavex.Restaurant.Business.Validation.PrinterReportLog;
using Bellavex.Restaurant.Business.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Core.Logger;
using Bellavex.Restaurant.Utils;
using Bellavex.Restaurant.Utils.FileManagement;
using Bellavex.Restoran.Contracts;
using Bellavex.Restoran.Contracts.Configuration;
using Bellavex.Restoran.Guids;
using CallerCustomerCreateValidator = Bellavex.Restaurant.Business.Services.Validation.CallerCustomerCreateValidator;
using CallerCustomerUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.CallerCustomerUpdateValidator;
using CompanyCreateValidator = Bellavex.Restaurant.Business.Services.Validation.CompanyCreateValidator;
using CompanyService = Bellavex.Restaurant.Business.Services.CompanyService;
using CompanyUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.CompanyUpdateValidator;
using CourierCreateValidator = Bellavex.Restaurant.Business.Services.Validation.CourierCreateValidator;
using CourierRepaymentValidator = Bellavex.Restaurant.Business.Services.Validation.CourierRepaymentValidator;
using CourierUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.CourierUpdateValidator;
using CurrencyService = Bellavex.Restaurant.Business.Services.CurrencyService;
using CustomerRegisterCreateValidator = Bellavex.Restaurant.Business.Services.Validation.CustomerRegisterCreateValidator;
using EmployeeCreateValidator = Bellavex.Restaurant.Business.Services.Validation.EmployeeCreateValidator;
using EmployeeUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.EmployeeUpdateValidator;
using FeatureCreateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureCreateValidator;
using FeatureGroupCreateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureGroupCreateValidator;
using FeatureGroupFeatureService = Bellavex.Restaurant.Business.Services.FeatureGroupFeatureService;
using FeatureGroupService = Bellavex.Restaurant.Business.Services.FeatureGroupService;
using FeatureGroupTranslateSubValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureGroupTranslateSubValidator;
using FeatureGroupTranslateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureGroupTranslateValidator;
using FeatureGroupUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureGroupUpdateValidator;
using FeatureServingRecipeCreateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureServingRecipeCreateValidator;
using FeatureServingRecipeItemCreateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureServingRecipeItemCreateValidator;
using FeatureServingRecipeItemSubCreateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureServingRecipeItemSubCreateValidator;
using FeatureServingRecipeItemUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureServingRecipeItemUpdateValidator;
using FeatureServingRecipeUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureServingRecipeUpdateValidator;
using FeatureTranslateSubValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureTranslateSubValidator;
using FeatureTranslateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureTranslateValidator;
using FeatureUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.FeatureUpdateValidator;
using LanguageService = Bellavex.Restaurant.Business.Services.LanguageService;
using MaterialCreateValidator = Bellavex.Restaurant.Business.Services.Validation.MaterialCreateValidator;
using MaterialUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.MaterialUpdateValidator;
using MenuCreateValidator = Bellavex.Restaurant.Business.Services.Validation.MenuCreateValidator;
using MenuGroupCreateValidator = Bellavex.Restaurant.Business.Services.Validation.MenuGroupCreateValidator;
using MenuGroupTranslateValidator = Bellavex.Restaurant.Business.Services.Validation.MenuGroupTranslateValidator;
using MenuGroupUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.MenuGroupUpdateValidator;
using MenuTranslateSubValidator = Bellavex.Restaurant.Business.Services.Validation.MenuTranslateSubValidator;
using MenuTranslateValidator = Bellavex.Restaurant.Business.Services.Validation.MenuTranslateValidator;
using MenuUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.MenuUpdateValidator;
using OrganizationCreateValidator = Bellavex.Restaurant.Business.Validation.OrganizationCreateValidator;
using OrganizationService = Bellavex.Restaurant.Business.Services.OrganizationService;
using OrganizationUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.OrganizationUpdateValidator;
using PaymentMethodCreateValidator = Bellavex.Restaurant.Business.Services.Validation.PaymentMethodCreateValidator;
using PaymentMethodService = Bellavex.Restaurant.Business.Services.PaymentMethodService;
using PaymentMethodUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.PaymentMethodUpdateValidator;
using PaymentToolService = Bellavex.Restaurant.Business.Services.PaymentToolService;
using PinLoginValidator = Bellavex.Restaurant.Business.Services.Validation.PinLoginValidator;
using PrinterService = Bellavex.Restaurant.Business.Services.PrinterService;
using ProductCreateValidator = Bellavex.Restaurant.Business.Services.Validation.ProductCreateValidator;
using ProductService = Bellavex.Restaurant.Business.Services.ProductService;
using ProductUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.ProductUpdateValidator;
using ServingCreateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingCreateValidator;
using ServingRecipeCreateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingRecipeCreateValidator;
using ServingRecipeItemCreateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingRecipeItemCreateValidator;
using ServingRecipeItemSubCreateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingRecipeItemSubCreateValidator;
using ServingRecipeItemUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingRecipeItemUpdateValidator;
using ServingRecipeUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingRecipeUpdateValidator;
using ServingTypeCreateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingTypeCreateValidator;
using ServingTypeTranslateSubValidator = Bellavex.Restaurant.Business.Services.Validation.ServingTypeTranslateSubValidator;
using ServingTypeTranslateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingTypeTranslateValidator;
using ServingTypeUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingTypeUpdateValidator;
using ServingUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.ServingUpdateValidator;
using PelvetroCashierConfigCreateValidator = Bellavex.Restaurant.Business.Services.Validation.PelvetroCashierConfigCreateValidator;
using PelvetroCashierConfigUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.PelvetroCashierConfigUpdateValidator;
using PelvetroNumeratorConfigUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.PelvetroNumeratorConfigUpdateValidator;
using PelvetroWaiterConfigUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.PelvetroWaiterConfigUpdateValidator;
using TableCreateValidator = Bellavex.Restaurant.Business.Services.Validation.TableCreateValidator;
using TableGroupService = Bellavex.Restaurant.Business.Services.TableGroupService;
using TableGroupValidator = Bellavex.Restaurant.Business.Services.Validation.TableGroupValidator;
using TableMultipleCreateValidator = Bellavex.Restaurant.Business.Services.Validation.TableMultipleCreateValidator;
using TableMultipleUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.TableMultipleUpdateValidator;
using TableService = Bellavex.Restaurant.Business.Services.TableService;
using TableUpdateForMultipleValidator = Bellavex.Restaurant.Business.Services.Validation.TableUpdateForMultipleValidator;
using TableUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.TableUpdateValidator;
using UserCreateValidator = Bellavex.Restaurant.Business.Services.Validation.UserCreateValidator;
using UserPinUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.UserPinUpdateValidator;
using UserUpdateValidator = Bellavex.Restaurant.Business.Services.Validation.UserUpdateValidator;

namespace Bellavex.Restaurant.Business
{
    /// <summary>
    /// A static class, so Add can be an extension method on IServiceCollection. IServiceCollection
    /// already has an instance Add(ServiceDescriptor) through ICollection, but it does not accept
    /// an IConfiguration. So services.Add(configuration) falls through to this extension by
    /// ordinary overload resolution. Nothing is built or resolved here. Every call only adds
    /// service descriptors that the provider reads later.
    /// </summary>
    public static class BusinessLayerDependencyInjection
    {
        /// <summary>
        /// Call once at startup, before the container is built. The data layer is registered first
        /// so the repositories and PrisarelContext already exist when Identity and the services below
        /// are added. Registrations made later for the same type take precedence when a single
        /// instance is resolved.
        /// </summary>
        public static void Add(this IServiceCollection services, IConfiguration configuration)
        {
            // Add Repository Dependency Injection
            // from Restaurant.Data project
            DataLayerDependencyInjection.Add(services, configuration);

            // Identity
            services.AddIdentity<User, Role>(options =>
            {
                // Identity rejects passwords shorter than four characters with a PasswordTooShort
                // error. For example, "123" fails and "1234" passes. With the four character-class
                // checks below switched off, length is the only built-in password rule set here.
                // An all-digit string of four characters is therefore accepted.
                options.Password.RequiredLength = 4;
                // Each of these flags removes one built-in check, so a password needs no symbol,
                // lowercase letter, uppercase letter or digit. Turning any of them back on makes
                // existing short or single-class passwords fail on their next change or on
                // creation. Stored hashes are not affected.
                options.Password.RequireNonAlphanumeric = false;
                options.Password.RequireLowercase = false;
                options.Password.RequireUppercase = false;
                options.Password.RequireDigit = false;

                // With uniqueness off, several users may share one email address, or have none.
                // Code that looks a user up by email must therefore not assume the address
                // identifies exactly one account.
                options.User.RequireUniqueEmail = false;
                // Identity's user validator rejects any user name containing a character outside
                // this set with an InvalidUserName error. For example, "waiter.01" and "a@b" pass,
                // while "john smith" (space) or names with accented or non-Latin letters fail.
                // Changing this string changes which existing names can be updated or re-saved.
                options.User.AllowedUserNameCharacters =
                    "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-._@+";
            }).AddEntityFrameworkStores<PrisarelContext>().AddDefaultTokenProviders();


            // AutoMapper
            services.AddAutoMapper(typeof(AddressProfile));
            // Each call passes a marker type, and AutoMapper scans that type's assembly for
            // Profile classes. A profile is picked up if any marker sits in its assembly, not only
            // the one named after it. A new profile in an assembly already covered here needs no
            // new line.
            services.AddAutoMapper(typeof(ApplicationConfigProfile));
            services.AddAutoMapper(typeof(ApplicationProfile));
            services.AddAutoMapper(typeof(DataChangeLogProfile));
            services.AddAutoMapper(typeof(CompanyProfile));
            services.AddAutoMapper(typeof(CountryProfile));
            services.AddAutoMapper(typeof(CurrencyProfile));
            services.AddAutoMapper(typeof(FeatureGroupProfile));
            services.AddAutoMapper(typeof(FeatureProfile));
            services.AddAutoMapper(typeof(LanguageProfile));
            services.AddAutoMapper(typeof(MeasureUnitProfile));
            services.AddAutoMapper(typeof(MenuGroupProfile));
            services.AddAutoMapper(typeof(MenuProfile));
            services.AddAutoMapper(typeof(OrganizationProfile));
            services.AddAutoMapper(typeof(ProductProfile));
            services.AddAutoMapper(typeof(ProvinceProfile));
            services.AddAutoMapper(typeof(ServingProfile));
            services.AddAutoMapper(typeof(UserProfile));
            services.AddAutoMapper(typeof(RecordScopeProfile));
            services.AddAutoMapper(typeof(RoleProfile));
            services.AddAutoMapper(typeof(AuthorityClaimProfile));
            services.AddAutoMapper(typeof(AppClientProfile));
            services.AddAutoMapper(typeof(OrderProfile));
            services.AddAutoMapper(typeof(PaymentProfile));
            services.AddAutoMapper(typeof(EndOfDayProfile));
            services.AddAutoMapper(typeof(AppLicenseProfile));
            services.AddAutoMapper(typeof(AppLicenseClientProfile));
            services.AddAutoMapper(typeof(PelvetroReportsProfile));
            services.AddAutoMapper(typeof(IncomeExpenseTransactionProfile));

            // Repository
            services.AddScoped<SetupDataInitializer>();
            // AppLogger and ErrorTypeDescriptionReader are scoped. Each request or explicit scope
            // gets its own instance, shared by every service in that scope that asks for it.
            services.AddScoped<AppLogger>();
            services.AddScoped<ErrorTypeDescriptionReader>();
            // SetupDataInitializer and SetupSeeder are scoped, so code that runs outside a
            // request, such as at startup, must create a scope with CreateScope before resolving
            // them. Resolving a scoped service from the root provider throws when scope validation
            // is enabled.
            services.AddScoped<SetupSeeder>();

            // Registered as its concrete type only. Consumers must ask for
            // OrganizationBehaviorManagement itself, not an interface.
            services.AddScoped<OrganizationBehaviorManagement>();


            // Utils
            services.AddScoped<Crypto>();

            // ValidatorManager is scoped like the individual validators registered below. Any
            // validator it resolves from its own scope is the same instance other services in that
            // request receive.
            services.AddScoped<ValidatorManager>();
            // AppConfig is a singleton: one instance is created on first resolution and shared by
            // every request and thread for the lifetime of the provider. Any state it holds is
            // seen by all callers. It can only take singleton or transient dependencies, because a
            // scoped one would be captured beyond its scope, and scope validation rejects that.
            services.AddSingleton<AppConfig>();
            services.AddScoped<ConfigValidator>();
            // JsonFileManager is scoped, so each scope gets a fresh instance. State kept in its
            // fields does not survive past the request.
            services.AddScoped<JsonFileManager>();

            // AutoMapper Helpers
            services.AddTransient<IGuidGenerator, SequentialGuidGenerator>();
            // MapperManager is scoped. Its mapping helpers follow the scope of the caller, while
            // the IGuidGenerator registered just above is transient and gives a new
            // SequentialGuidGenerator on every resolution.
            services.AddScoped<MapperManager>();


            // Services
            services.AddScoped<CompanyService>();
            // From here on, each entity group follows the same shape: a service, a query class and
            // its create and update validators, all scoped. Within one request, a service and the
            // validators it pulls in share the same scoped instances from the data layer.
            services.AddScoped<CompanyQuery>();
            services.AddScoped<CompanyCreateValidator>();
            services.AddScoped<CompanyUpdateValidator>();

            services.AddScoped<OrganizationService>();
            services.AddScoped<OrganizationQuery>();
            // Through the alias above, OrganizationCreateValidator is the class from the
            // Business.Validation namespace, while OrganizationUpdateValidator comes from
            // Services.Validation. Changing either alias changes which class gets registered and
            // later injected.
            services.AddScoped<OrganizationCreateValidator>();
            services.AddScoped<OrganizationUpdateValidator>();

            // ! Order
            services.AddScoped<OrderService>();
            // OrderQuery and OrderBoQuery are separate scoped registrations, so each consumer must
            // request the exact type it needs.
            services.AddScoped<OrderQuery>();
            services.AddScoped<OrderBoQuery>();
            // Orders get only a create validator here. No order update validator type is
            // registered in this method.
            services.AddScoped<OrderCreateValidator>();

            // PaymentService is registered alone, with no query or validator next to it.
            services.AddScoped<PaymentService>();


            services.AddScoped<MaterialService>();
            // Material types are resolved through the aliases at the top for the validators. The
            // service and query resolve by plain namespace lookup.
            services.AddScoped<MaterialQuery>();
            services.AddScoped<MaterialCreateValidator>();
            services.AddScoped<MaterialUpdateValidator>();


            services.AddScoped<ProductService>();
            // ProductFeatureGroupService sits with the product registrations but is a separate
            // scoped type that must be requested by its own name.
            services.AddScoped<ProductFeatureGroupService>();
            services.AddScoped<ProductQuery>();
            services.AddScoped<ProductCreateValidator>();
            services.AddScoped<ProductUpdateValidator>();

            services.AddScoped<FeatureService>();
            services.AddScoped<FeatureGroupFeatureService>();
            services.AddScoped<FeatureQuery>();
            services.AddScoped<FeatureCreateValidator>();
            // Sub-validators are registered as their own types, so any class that takes one in its
            // constructor can be built. A constructor dependency with no registration fails at
            // resolution time with an InvalidOperationException, not at startup.
            services.AddScoped<FeatureTranslateSubValidator>();
            services.AddScoped<FeatureTranslateValidator>();
            services.AddScoped<FeatureUpdateValidator>();

            services.AddScoped<FeatureGroupService>();
            services.AddScoped<FeatureGroupQuery>();
            services.AddScoped<FeatureGroupCreateValidator>();
            // The feature group follows the same pattern as features: a translate validator and
            // its sub-validator are each registered separately.
            services.AddScoped<FeatureGroupTranslateSubValidator>();
            services.AddScoped<FeatureGroupTranslateValidator>();
            services.AddScoped<FeatureGroupUpdateValidator>();

            services.AddScoped<ServingTypeService>();
            services.AddScoped<ServingTypeQuery>();
            services.AddScoped<ServingTypeCreateValidator>();
            // The serving type translate validators mirror the feature and feature group ones.
            // Each of the three translate groups has its own sub-validator type.
            services.AddScoped<ServingTypeTranslateSubValidator>();
            services.AddScoped<ServingTypeTranslateValidator>();
            services.AddScoped<ServingTypeUpdateValidator>();

            services.AddScoped<ServingService>();
            services.AddScoped<ServingQuery>();
            services.AddScoped<ServingCreateValidator>();
            services.AddScoped<ServingUpdateValidator>();


            services.AddScoped<MenuService>();
            // MenuGroupMenuService is registered with the menu group, and ProductMenuGroupService
            // with the menu group group below. Both link types are scoped like their parent
            // services.
            services.AddScoped<MenuGroupMenuService>();
            services.AddScoped<MenuQuery>();
            services.AddScoped<MenuCreateValidator>();
            services.AddScoped<MenuTranslateSubValidator>();
            services.AddScoped<MenuTranslateValidator>();
            services.AddScoped<MenuUpdateValidator>();

            services.AddScoped<MenuGroupService>();
            services.AddScoped<ProductMenuGroupService>();
            services.AddScoped<MenuGroupQuery>();
            services.AddScoped<MenuGroupCreateValidator>();
            // The menu group gets a translate validator but no separate sub-validator of its own
            // type in this group.
            services.AddScoped<MenuGroupTranslateValidator>();
            services.AddScoped<MenuGroupUpdateValidator>();
            services.AddScoped<MenuTranslateSubValidator>();


            services.AddScoped<MeasureUnitService>();
            services.AddScoped<MeasureUnitQuery>();
            services.AddScoped<MeasureUnitCreateValidator>();
            // The MeasureUnit validators have no alias at the top, so each name must resolve to
            // exactly one type across the imported namespaces. Adding a same-named class to
            // another imported namespace stops compilation with an ambiguous reference error.
            services.AddScoped<MeasureUnitTranslateCreateValidator>();
            services.AddScoped<MeasureUnitTranslateSubCreateValidator>();
            services.AddScoped<MeasureUnitUpdateValidator>();

            services.AddScoped<TableService>();
            services.AddScoped<TableQuery>();
            services.AddScoped<TableCreateValidator>();
            // The table group has the most validators of any entity, covering single, multiple and
            // combined table operations. TableCombineCreateValidator is not aliased, so the
            // ambiguity rule for unaliased names applies to it.
            services.AddScoped<TableMultipleCreateValidator>();
            services.AddScoped<TableMultipleUpdateValidator>();
            services.AddScoped<TableUpdateForMultipleValidator>();
            services.AddScoped<TableUpdateValidator>();
            services.AddScoped<TableGroupValidator>();
            services.AddScoped<TableCombineCreateValidator>();

            services.AddScoped<MonitorService>();
            services.AddScoped<MonitorQuery>();
            services.AddScoped<MonitorCreateValidator>();
            services.AddScoped<MonitorUpdateValidator>();

            services.AddScoped<PrinterService>();
            // Printers have two query types, PrinterClientQuery and PrinterQuery, both scoped.
            services.AddScoped<PrinterClientQuery>();
            services.AddScoped<PrinterQuery>();
            services.AddScoped<PrinterCreateValidator>();
            services.AddScoped<PrinterUpdateValidator>();

            services.AddScoped<TaxDefinitionService>();
            // The tax definition and takeaway area groups follow the standard service, query,
            // create and update shape.
            services.AddScoped<TaxDefinitionQuery>();
            services.AddScoped<TaxDefinitionCreateValidator>();
            services.AddScoped<TaxDefinitionUpdateValidator>();

            services.AddScoped<TakeawayAreaService>();
            services.AddScoped<TakeawayAreaQuery>();
            services.AddScoped<TakeawayAreaCreateValidator>();
            services.AddScoped<TakeawayAreaUpdateValidator>();


            services.AddScoped<ApplicationService>();
            // AppClientService and AppClientConfigService are separate scoped types next to
            // ApplicationService. Its validators are registered a few lines further down.
            services.AddScoped<AppClientService>();
            services.AddScoped<AppClientConfigService>();
            services.AddScoped<AppClientQuery>();

            services.AddScoped<ConfigService>();
            services.AddScoped<ApplicationQuery>();
            services.AddScoped<ApplicationConfigValidator>();
            // The Pelvetro configs have a create validator only for the cashier config. The waiter
            // and numerator configs get update validators only.
            services.AddScoped<PelvetroCashierConfigCreateValidator>();
            services.AddScoped<PelvetroCashierConfigUpdateValidator>();
            services.AddScoped<PelvetroWaiterConfigUpdateValidator>();
            services.AddScoped<PelvetroNumeratorConfigUpdateValidator>();

            services.AddScoped<AppClientCreateValidator>();
            services.AddScoped<AppClientRegistrationDtoValidator>();

            services.AddScoped<AuthorityClaimService>();

            // TokenBuilder is scoped. It is constructed at most once per scope and rebuilt for
            // each request.
            services.AddScoped<TokenBuilder>();
            services.AddScoped<RoleQuery>();
            // UserService and AuthenticationService are scoped, matching the UserManager and
            // SignInManager that AddIdentity registers as scoped. A singleton here would capture
            // those per-request Identity services.
            services.AddScoped<UserService>();
            services.AddScoped<AuthenticationService>();
            services.AddScoped<RoleService>();
            services.AddScoped<UserQuery>();

            services.AddScoped<LoginModelValidator>();
            // PinLoginValidator and the validators after it come from the aliases pointing at
            // Services.Validation. LoginModelValidator, CustomPasswordValidator and
            // RegisterModelValidator are resolved by plain namespace lookup.
            services.AddScoped<PinLoginValidator>();
            services.AddScoped<CustomPasswordValidator>();
            services.AddScoped<RegisterModelValidator>();
            services.AddScoped<UserCreateValidator>();
            services.AddScoped<UserUpdateValidator>();
            services.AddScoped<EmployeeCreateValidator>();
            services.AddScoped<EmployeeUpdateValidator>();
            services.AddScoped<CustomerRegisterCreateValidator>();
            services.AddScoped<CallerCustomerCreateValidator>();
            services.AddScoped<CallerCustomerUpdateValidator>();
            
            // The PIN update validator is registered on its own, apart from the user create and
            // update validators.
            services.AddScoped<UserPinUpdateValidator>();


            // The table group service and query are registered here, apart from the table
            // validators. TableGroupValidator is registered with the table group above.
            services.AddScoped<TableGroupService>();
            services.AddScoped<TableGroupQuery>();

            // OrderPrintService is scoped, with no query or validator.
            services.AddScoped<OrderPrintService>();


            services.AddScoped<PelvetroReportsService>();
            // The Pelvetro report group has one create validator and two separate update
            // validators, one for content and one for details.
            services.AddScoped<PelvetroReportCreateValidator>();
            services.AddScoped<PelvetroReportUpdateContentValidator>();
            services.AddScoped<PelvetroReportUpdateDetailsValidator>();

            services.AddScoped<PrinterClientDeviceService>();
            // The printer client device group has a list validator and a single-item validator.
            services.AddScoped<PrinterClientDeviceListValidator>();
            services.AddScoped<PrinterClientDeviceValidator>();

            services.AddScoped<PrinterReportLogService>();
            // The printer report log validators come from the PrinterReportLog validation
            // namespace imported at the top.
            services.AddScoped<PrinterReportLogUpdateProcessListValidator>();
            services.AddScoped<PrinterReportLogUpdateProcessValidator>();
            
            services.AddScoped<AddressQuery>();
            // Addresses have one general create validator plus separate ones for organization and
            // user addresses. No address update validator is registered here.
            services.AddScoped<AddressService>();
            services.AddScoped<AddressCreateValidator>();
            services.AddScoped<OrganizationAddressCreateValidator>();
            services.AddScoped<UserAddressCreateValidator>();

            // LanguageService and CurrencyService are registered through their aliases, with no
            // query or validator.
            services.AddScoped<LanguageService>();
            services.AddScoped<CurrencyService>();

            services.AddScoped<PaymentMethodQuery>();
            // The payment method and payment tool groups each register a query, a service and
            // create and update validators.
            services.AddScoped<PaymentMethodService>();
            services.AddScoped<PaymentMethodCreateValidator>();
            services.AddScoped<PaymentMethodUpdateValidator>();
            
            services.AddScoped<PaymentToolQuery>();
            services.AddScoped<PaymentToolService>();
            services.AddScoped<PaymentToolCreateValidator>();
            services.AddScoped<PaymentToolUpdateValidator>();


            services.AddScoped<ReportQuery>();
            // ReportService and ReportQuery are followed by the courier group, which adds a
            // repayment validator next to create and update.
            services.AddScoped<ReportService>();
            services.AddScoped<CourierService>();
            services.AddScoped<CourierCreateValidator>();
            services.AddScoped<CourierUpdateValidator>();
            services.AddScoped<CourierRepaymentValidator>();


            // EndOfDayService is scoped, with no validator.
            services.AddScoped<EndOfDayService>();

            services.AddScoped<TextDataService>();
            // The text data group has a service and two validators but no query type.
            services.AddScoped<TextDataCreateValidator>();
            services.AddScoped<TextDataUpdateValidator>();

            services.AddScoped<FeatureServingRecipeService>();
            // Four recipe groups follow, for feature serving recipes, their items, serving recipe
            // items and serving recipes. Each item group adds a sub-create validator.
            services.AddScoped<FeatureServingRecipeQuery>();
            services.AddScoped<FeatureServingRecipeCreateValidator>();
            services.AddScoped<FeatureServingRecipeUpdateValidator>();

            services.AddScoped<FeatureServingRecipeItemService>();
            services.AddScoped<FeatureServingRecipeItemQuery>();
            services.AddScoped<FeatureServingRecipeItemCreateValidator>();
            services.AddScoped<FeatureServingRecipeItemSubCreateValidator>();
            services.AddScoped<FeatureServingRecipeItemUpdateValidator>();

            services.AddScoped<ServingRecipeItemService>();
            services.AddScoped<ServingRecipeItemQuery>();
            services.AddScoped<ServingRecipeItemCreateValidator>();
            services.AddScoped<ServingRecipeItemSubCreateValidator>();
            services.AddScoped<ServingRecipeItemUpdateValidator>();

            services.AddScoped<ServingRecipeService>();
            services.AddScoped<ServingRecipeQuery>();
            services.AddScoped<ServingRecipeCreateValidator>();
            services.AddScoped<ServingRecipeUpdateValidator>();

            // The sales, material and payment transaction groups each pair a service with a query,
            // with no validators.
            services.AddScoped<SalesTransactionService>();
            services.AddScoped<SalesTransactionQuery>();

            services.AddScoped<MaterialTransactionService>();
            services.AddScoped<MaterialTransactionQuery>();

            services.AddScoped<PaymentTransactionService>();
            services.AddScoped<PaymentTransactionQuery>();

            services.AddScoped<AppLicenseService>();
            // The app license and app license client groups follow the standard service, query,
            // create and update shape.
            services.AddScoped<AppLicenseQuery>();
            services.AddScoped<AppLicenseCreateValidator>();
            services.AddScoped<AppLicenseUpdateValidator>();

            services.AddScoped<AppLicenseClientService>();
            services.AddScoped<AppLicenseClientQuery>();
            services.AddScoped<AppLicenseClientCreateValidator>();
            services.AddScoped<AppLicenseClientUpdateValidator>();
            
            // SysLicenseService and PaymentSourceService are registered alone, with no query or
            // validators.
            services.AddScoped<SysLicenseService>();
            
            services.AddScoped<PaymentSourceService>();
            
            services.AddScoped<ReportGroupService>();
            // The report group follows the standard service, query, create and update shape.
            services.AddScoped<ReportGroupQuery>();
            services.AddScoped<ReportGroupCreateValidator>();
            services.AddScoped<ReportGroupUpdateValidator>();
            
            services.AddScoped<IncomeExpenseService>();
            // The income-expense group has only a create validator. The stock group has validators
            // for creating a receipt and adding a receipt item.
            services.AddScoped<CreateIncomeExpenseTransValidator>();

            services.AddScoped<StockService>();
            services.AddScoped<StockReceiptCreateDtoValidator>();
            services.AddScoped<StockReceiptItemAddDtoValidator>();

            // WebHookChannel and WebHookProducer are singletons, so every scope and request gets
            // the same two instances. Any data placed in them outlives the request that wrote it.
            // Registration order does not decide construction order: each is created lazily on its
            // first resolution, and neither may take scoped dependencies.
            services.AddSingleton<WebHookChannel>();
            // Because it is a singleton, WebHookProducer can be injected into both scoped services
            // and other singletons. Its own constructor dependencies are limited to singletons and
            // transients.
            services.AddSingleton<WebHookProducer>();

            // AppSettings as IOption
            services.UseAppSettingsConfig(configuration);
        }
    }
}
