/*
 * Reverts an Entity Framework Core migration by removing the database schema it describes. Down
 * first drops four foreign keys that tie Addresses, Provinces, Countries and TakeawayAreas
 * together, then drops every listed table, one call at a time. The calls run in the order written,
 * and that order matters: a relational database refuses to drop a table while another table still
 * holds a foreign key pointing at it. Link and detail tables come before the tables their names
 * extend, and lookup tables such as Languages and CurrencyUnits come near the end. Running Down
 * deletes every row held in these tables.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class versionV1000 : Migration
    {
        /// <summary>
        /// EF Core calls Down when the database is moved back past this migration, for example by
        /// updating to an earlier migration. The builder only records operations, which EF then
        /// turns into SQL for the configured provider.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These four constraints go first because the tables below are dropped with Countries,
            // Provinces and TakeawayAreas ahead of Addresses, and Countries ahead of Provinces.
            // With these keys still in place, dropping Countries would fail while Addresses and
            // Provinces still reference it.
            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Countries_CountryId",
                table: "Addresses");

            // Provinces itself points at Countries, and Countries is dropped one step before
            // Provinces, so this key has to go now as well.
            migrationBuilder.DropForeignKey(
                name: "FK_Provinces_Countries_CountryId",
                table: "Provinces");

            // Addresses keeps references to Countries, Provinces and TakeawayAreas. Each one is
            // released here because all three of those tables are dropped ahead of Addresses.
            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Provinces_ProvinceId",
                table: "Addresses");

            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_TakeawayAreas_TakeawayAreaId",
                table: "Addresses");

            // From here on tables are dropped, not constraints. Moving a DropTable above another
            // can make it fail if the table is still the target of a foreign key from a table not
            // yet dropped.
            migrationBuilder.DropTable(
                name: "ApplicationConfigCompanies");

            migrationBuilder.DropTable(
                name: "ApplicationConfigOrganizations");

            migrationBuilder.DropTable(
                name: "ApplicationConfigUsers");

            migrationBuilder.DropTable(
                name: "AspNetRoleClaims");

            migrationBuilder.DropTable(
                name: "AspNetUserClaims");

            migrationBuilder.DropTable(
                name: "AspNetUserLogins");

            // AspNetUserRoles is removed well before AspNetRoles and AspNetUsers, which are
            // dropped further down, so the link table is gone before either side.
            migrationBuilder.DropTable(
                name: "AspNetUserRoles");

            migrationBuilder.DropTable(
                name: "AspNetUserTokens");

            migrationBuilder.DropTable(
                name: "AuditHistories");

            migrationBuilder.DropTable(
                name: "ClientSessions");

            migrationBuilder.DropTable(
                name: "CourierDetails");

            migrationBuilder.DropTable(
                name: "CourierPaymentLogs");

            // FeatureGroupFeatures goes here, ahead of FeatureGroups and Features later in the
            // list. MenuGroupMenus, OrganizationMenuGroups and ProductMenuGroups follow the same
            // pattern ahead of Menus and MenuGroups.
            migrationBuilder.DropTable(
                name: "FeatureGroupFeatures");

            migrationBuilder.DropTable(
                name: "FeatureServingRecipeItems");

            migrationBuilder.DropTable(
                name: "ManageOrganizations");

            migrationBuilder.DropTable(
                name: "MaterialTransactions");

            migrationBuilder.DropTable(
                name: "MenuGroupMenus");

            migrationBuilder.DropTable(
                name: "OrderProductFeatures");

            migrationBuilder.DropTable(
                name: "OrderStatusHistory");

            migrationBuilder.DropTable(
                name: "OrganizationFeatureGroups");

            migrationBuilder.DropTable(
                name: "OrganizationFeatures");

            migrationBuilder.DropTable(
                name: "OrganizationLanguages");

            migrationBuilder.DropTable(
                name: "OrganizationMeasureUnits");

            migrationBuilder.DropTable(
                name: "OrganizationMenuGroups");

            migrationBuilder.DropTable(
                name: "OrganizationMenus");

            migrationBuilder.DropTable(
                name: "OrganizationProducts");

            migrationBuilder.DropTable(
                name: "OrganizationServings");

            migrationBuilder.DropTable(
                name: "OrganizationServingTypes");

            migrationBuilder.DropTable(
                name: "OrganizationStimulsoftGeneralReport");

            migrationBuilder.DropTable(
                name: "PaymentTransactions");

            migrationBuilder.DropTable(
                name: "PrinterClientDevices");

            migrationBuilder.DropTable(
                name: "PrinterReportLogs");

            migrationBuilder.DropTable(
                name: "ProductFeatureGroups");

            migrationBuilder.DropTable(
                name: "ProductMenuGroups");

            migrationBuilder.DropTable(
                name: "ProductMonitors");

            migrationBuilder.DropTable(
                name: "ProductPrinters");

            migrationBuilder.DropTable(
                name: "ProductServings");

            migrationBuilder.DropTable(
                name: "RecordScopes");

            migrationBuilder.DropTable(
                name: "RoleAuthorityClaims");

            migrationBuilder.DropTable(
                name: "SalesTransactions");

            migrationBuilder.DropTable(
                name: "SelectedOrderProducts");

            migrationBuilder.DropTable(
                name: "ServingMeasureUnits");

            migrationBuilder.DropTable(
                name: "ServingRecipeItems");

            migrationBuilder.DropTable(
                name: "StimulsoftReports");

            migrationBuilder.DropTable(
                name: "PelvetroApiConfigs");

            migrationBuilder.DropTable(
                name: "PelvetroCashierConfigs");

            migrationBuilder.DropTable(
                name: "PelvetroNumeratorConfigs");

            migrationBuilder.DropTable(
                name: "PelvetroWaiterConfigs");

            migrationBuilder.DropTable(
                name: "TextDatas");

            migrationBuilder.DropTable(
                name: "UserAddress");

            migrationBuilder.DropTable(
                name: "UserAuthorityClaims");

            // ApplicationConfigs is dropped only after the three ApplicationConfig tables for
            // companies, organizations and users have gone.
            migrationBuilder.DropTable(
                name: "ApplicationConfigs");

            migrationBuilder.DropTable(
                name: "FeatureServingRecipes");

            migrationBuilder.DropTable(
                name: "OrderProducts");

            migrationBuilder.DropTable(
                name: "Menus");

            migrationBuilder.DropTable(
                name: "StimulsoftGeneralReports");

            migrationBuilder.DropTable(
                name: "FeatureGroups");

            migrationBuilder.DropTable(
                name: "MenuGroups");

            migrationBuilder.DropTable(
                name: "Monitors");

            migrationBuilder.DropTable(
                name: "Printers");

            // AspNetRoles is dropped after AspNetRoleClaims and AspNetUserRoles. AspNetUsers
            // follows a few calls later, after AspNetUserClaims, AspNetUserLogins and
            // AspNetUserTokens.
            migrationBuilder.DropTable(
                name: "AspNetRoles");

            migrationBuilder.DropTable(
                name: "Payments");

            migrationBuilder.DropTable(
                name: "Materials");

            migrationBuilder.DropTable(
                name: "MeasureUnits");

            migrationBuilder.DropTable(
                name: "ServingRecipes");

            migrationBuilder.DropTable(
                name: "MrtTypes");

            migrationBuilder.DropTable(
                name: "AppClients");

            migrationBuilder.DropTable(
                name: "AspNetUsers");

            migrationBuilder.DropTable(
                name: "AuthorityClaims");

            migrationBuilder.DropTable(
                name: "Features");

            migrationBuilder.DropTable(
                name: "OrderItemStatuses");

            migrationBuilder.DropTable(
                name: "Products");

            // Orders is dropped after OrderProducts, OrderStatusHistory and PaymentTransactions.
            // Lookup tables such as OrderSources, OrderStatuses and OrderTypes come after it.
            migrationBuilder.DropTable(
                name: "Orders");

            migrationBuilder.DropTable(
                name: "PaymentTools");

            migrationBuilder.DropTable(
                name: "PaymentTypes");

            migrationBuilder.DropTable(
                name: "Servings");

            migrationBuilder.DropTable(
                name: "ApplicationLicences");

            migrationBuilder.DropTable(
                name: "Applications");

            migrationBuilder.DropTable(
                name: "ReportGroups");

            migrationBuilder.DropTable(
                name: "TaxDefinitions");

            migrationBuilder.DropTable(
                name: "EndOfDays");

            migrationBuilder.DropTable(
                name: "OrderSources");

            migrationBuilder.DropTable(
                name: "OrderStatuses");

            migrationBuilder.DropTable(
                name: "OrderTypes");

            // Tables is dropped before TableGroups and TableStatuses, the tables whose names it
            // extends.
            migrationBuilder.DropTable(
                name: "Tables");

            migrationBuilder.DropTable(
                name: "PaymentMethods");

            migrationBuilder.DropTable(
                name: "ServingTypes");

            migrationBuilder.DropTable(
                name: "TableGroups");

            migrationBuilder.DropTable(
                name: "TableStatuses");

            migrationBuilder.DropTable(
                name: "PaymentSources");

            // Countries can be dropped here only because the two keys naming it were removed at
            // the top of the method.
            migrationBuilder.DropTable(
                name: "Countries");

            migrationBuilder.DropTable(
                name: "Provinces");

            migrationBuilder.DropTable(
                name: "TakeawayAreas");

            migrationBuilder.DropTable(
                name: "Organizations");

            // Addresses comes after Countries, Provinces and TakeawayAreas, the reverse of what
            // its own foreign keys would require, which is why those keys were dropped first.
            migrationBuilder.DropTable(
                name: "Addresses");

            migrationBuilder.DropTable(
                name: "Companies");

            migrationBuilder.DropTable(
                name: "CurrencyUnits");

            // Languages is the last table, so once this call completes none of the tables named in
            // Down remain.
            migrationBuilder.DropTable(
                name: "Languages");
        }
    }
}
