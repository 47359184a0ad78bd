/*
 * Defines the EF Core database context: an ASP.NET Core Identity context keyed by int, with custom
 * User, Role and UserRole types, plus one DbSet per entity. It is a partial class, so the sets
 * declared in its other parts join this same model. The constructor keeps its options in
 * ContextOptions, which DbContextFactory reads to create new contexts with the same settings. When
 * the model is built, Identity's mapping runs first, then every entity configuration in this
 * assembly, and a convention gives decimal properties a default precision.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;
using System.Reflection;

namespace Bellavex.Restaurant.Data;

public partial class PrisarelContext : IdentityDbContext<User, Role, int, IdentityUserClaim<int>, UserRole, IdentityUserLogin<int>, IdentityRoleClaim<int>, IdentityUserToken<int>>
{
    #region DbSet definitions

    /// <summary>
    /// Unless an entity configuration names the table, EF Core maps each set to a table named after
    /// its property, so renaming a property here renames its table and needs a migration. For
    /// example, DataChangeLog below maps to a table DataChangeLog although its entity is
    /// DataChangeLogEntry.
    /// </summary>
    public DbSet<Application> Applications { get; set; }
    public DbSet<ApplicationConfig> ApplicationConfigs { get; set; }
    public DbSet<ApplicationConfigCompany> ApplicationConfigCompanies { get; set; }
    public DbSet<ApplicationConfigOrganization> ApplicationConfigOrganizations { get; set; }
    public DbSet<AppClient> AppClients { get; set; }

    public DbSet<PelvetroCashierConfig> PelvetroCashierConfigs { get; set; }
    public DbSet<PelvetroApiConfig> PelvetroApiConfigs { get; set; }
    public DbSet<ApplicationLicence> ApplicationLicences { get; set; }
    public DbSet<PelvetroNumeratorConfig> PelvetroNumeratorConfigs { get; set; }
    public DbSet<CurrencyUnit> CurrencyUnits { get; set; }
    public DbSet<RecordScope> RecordScopes { get; set; }
    public DbSet<Language> Languages { get; set; }
    public DbSet<DataChangeLogEntry>  DataChangeLog { get; set; }
    public DbSet<PelvetroWaiterConfig>  PelvetroWaiterConfigs { get; set; }
    
    public DbSet<Country>  Countries { get; set; }
    public DbSet<Province>  Provinces { get; set; }
    public DbSet<Address>  Addresses { get; set; }
    public DbSet<UserAddress>  UserAddresses { get; set; }
    public DbSet<Company>  Companies { get; set; }
    public DbSet<Organization>  Organizations { get; set; }
    public DbSet<OrganizationLanguage>  OrganizationLanguages { get; set; }
    
    /// <summary>
    /// These override the Identity base properties, so code that holds the context as an Identity
    /// context and code that uses PrisarelContext read the same User and Role sets.
    /// </summary>
    public override DbSet<User> Users { get; set; }

    public override DbSet<Role> Roles { get; set; }

    public DbSet<ApplicationConfigUser>  ApplicationConfigUsers { get; set; }
    public DbSet<ManageOrganization>  ManageOrganizations { get; set; }
    
    #region

    public DbSet<AuthorityClaim> AuthorityClaims { get; set; }
    public DbSet<RoleAuthorityClaim>  RoleAuthorityClaims { get; set; }
    public DbSet<UserAuthorityClaim>  UserAuthorityClaims { get; set; }
    public DbSet<ClientSession> ClientSessions { get; set; }


    public DbSet<Feature>  Features { get; set; }
    public DbSet<FeatureGroup>  FeatureGroups { get; set; }
    public DbSet<FeatureGroupFeature>  FeatureGroupFeatures { get; set; }
    
    public DbSet<MeasureUnit>  MeasureUnits { get; set; }
    public DbSet<Serving>  Servings { get; set; }
    public DbSet<ServingType>  ServingTypes { get; set; }
    public DbSet<Product>  Products { get; set; }
    public DbSet<ProductFeatureGroup>  ProductFeatureGroups { get; set; }
    public DbSet<ProductMenuGroup>  ProductMenuGroups { get; set; }
    public DbSet<Menu>  Menus { get; set; }
    public DbSet<MenuGroup>  MenuGroups { get; set; }
    public DbSet<MenuGroupMenu>  MenuGroupMenus { get; set; }
    
    public DbSet<Table>  Tables { get; set; }
    public DbSet<TableGroup>  TableGroups { get; set; }
    public DbSet<TableStatus>  TableStatuses { get; set; }
    
    public DbSet<EndOfDay>  EndOfDays { get; set; }
    
    public DbSet<Order>  Orders { get; set; }
    public DbSet<OrderProduct>  OrderProducts { get; set; }
    public DbSet<OrderProductFeature>  OrderProductFeatures { get; set; }
    public DbSet<OrderType>  OrderTypes { get; set; }
    public DbSet<OrderSource>  OrderSources { get; set; }
    public DbSet<OrderStatus>  OrderStatuses { get; set; }

    public DbSet<OrderItemStatus>  OrderItemStatuses { get; set; }
    public DbSet<OrderPaymentTransfer> OrderPaymentTransfers { get; set; }


    public DbSet<Payment>  Payments  { get; set; }
    public DbSet<PaymentType>  PaymentTypes  { get; set; }
    public DbSet<PaymentMethod>  PaymentMethods  { get; set; }
    public DbSet<PaymentTool>  PaymentTools  { get; set; }
    
    public DbSet<Monitor>  Monitors { get; set; }
    public DbSet<Printer>  Printers { get; set; }
    public DbSet<TaxDefinition>  TaxDefinitions { get; set; }
    public DbSet<TakeawayArea>  TakeawayAreas { get; set; }
    public DbSet<ProductPrinter> ProductPrinters { get; set; }
    public DbSet<ProductMonitor> ProductMonitors { get; set; }

    public DbSet<IncomeExpenseTransaction> IncomeExpenseTransactions { get; set; }
    
    #endregion

    public DbSet<CourierDetail> CourierDetails { get; set; }
    public DbSet<CashierDetail> CashierDetails { get; set; }
    public DbSet<WaiterDetail> WaiterDetails { get; set; }

    public DbSet<TextData> TextDatas { get; set; }
    public DbSet<CourierPaymentLog> CourierPaymentLogs { get; set; }

    public DbSet<Material> Materials { get; set; }
    public DbSet<FeatureServingRecipe> FeatureServingRecipes { get; set; }
    public DbSet<FeatureServingRecipeItem> FeatureServingRecipeItems { get; set; }
    public DbSet<ServingRecipeItem> ServingRecipeItems { get; set; }
    public DbSet<ServingRecipe> ServingRecipes { get; set; }

    public DbSet<PrinterClientDevice> PrinterClientDevices { get; set; }
    public DbSet<PrinterReportLog> PrinterReportLogs { get; set; }
    public DbSet<SalesTransaction> SalesTransactions { get; set; }
    public DbSet<MaterialTransaction> MaterialTransactions { get; set; }
    public DbSet<PaymentTransaction> PaymentTransactions { get; set; }
    public DbSet<PaymentSource> PaymentSources { get; set; }

    public DbSet<ReportGroup> ReportGroups { get; set; }
    public DbSet<PelvetroReports> PelvetroReports { get; set; }

    #endregion

    /// <summary>
    /// Kept so DbContextFactory can build separate contexts over the same options instead of
    /// sharing this instance.
    /// </summary>
    public DbContextOptions ContextOptions { get; set; }
    public DbSet<PelvetroReportType> PelvetroReportTypes { get; set; }
    public DbSet<PelvetroReportCategory> PelvetroReportCategories { get; set; }
    public DbSet<PrinterTypes> PrinterTypes { get; set; }
    public DbSet<LookupItem> LookupItems { get; set; }

    /// <summary>
    /// Takes the non-generic options type, which both
    /// DbContextOptionsBuilder&lt;PrisarelContext&gt;.Options and the options stored by
    /// DbContextFactory satisfy.
    /// </summary>
    public PrisarelContext(DbContextOptions options) : base(options)
    {
        ContextOptions = options;
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // Runs first so the Identity tables and keys are mapped before the assembly
        // configurations, which can then override Identity mappings instead of being overwritten
        // by them.
        base.OnModelCreating(builder);
        // Picks up each IEntityTypeConfiguration class compiled into the assembly running this
        // code; a configuration placed in another assembly is not applied.
        builder.ApplyConfigurationsFromAssembly(Assembly.GetExecutingAssembly());
       
    }
    
    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        // Every decimal property defaults to 18 digits with 6 after the point, so a column holds
        // values up to 999999999999.999999. A HasPrecision call in an entity configuration still
        // wins for its own property.
        configurationBuilder.Properties<decimal>().HavePrecision(18, 6);
    }
    
}
