/*
 * Builds the whole starting SQL Server schema and can remove it again. Up creates each principal
 * table before the tables that point at it, then builds the indexes. The key from Addresses to
 * TakeawayAreas comes last, because Addresses must exist before Organizations and TakeawayAreas
 * only after it. Down first drops the four keys into Countries, Provinces and TakeawayAreas, then
 * drops tables from dependents to principals. Each key sets its own delete behaviour, Cascade,
 * Restrict or no action, and that decides whether a delete removes the rows below it or is
 * refused.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    public partial class Baseline : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No identity annotation on Id, so the inserting code must supply every row's key.
            // ApplicationConfigs and AppClients both cascade from this table. Deleting one
            // application therefore removes its config rows and their company, organization and
            // user links. It also removes its app clients, and through them their cashier,
            // numerator and waiter config rows.
            migrationBuilder.CreateTable(
                name: "Applications",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Configuration = table.Column<bool>(type: "bit", nullable: false),
                    Activate = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Applications", x => x.Id);
                });

            // Identity role table with int keys. The "SqlServer:Identity" annotation "1, 1" makes
            // SQL Server number new rows from 1 in steps of 1, so the first inserted role gets 1
            // and the next 2. Role claims and role authority claims cascade from a role.
            // AspNetUserRoles restricts, so a role still given to any user cannot be deleted until
            // those pairings are removed.
            migrationBuilder.CreateTable(
                name: "AspNetRoles",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RoleScore = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    MultipleOrganization = table.Column<bool>(type: "bit", nullable: false),
                    BranchRole = table.Column<bool>(type: "bit", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    NormalizedName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetRoles", x => x.Id);
                });

            // Authority claims take their Id from the inserting code, since the column has no
            // identity. RoleAuthorityClaims and UserAuthorityClaims both cascade from this table,
            // so deleting one claim also deletes every role and user assignment of it.
            migrationBuilder.CreateTable(
                name: "AuthorityClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    ClaimType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Claim = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AuthorityClaims", x => x.Id);
                });

            // Companies number their own rows through identity. Organizations.CompanyId points
            // here with no delete action, so a company cannot be deleted while an organization
            // names it. Otherwise deleting it also removes its ApplicationConfigCompanies link
            // rows, which cascade.
            migrationBuilder.CreateTable(
                name: "Companies",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Companies", x => x.Id);
                });

            // Countries take their Id from the inserting code. Provinces and Addresses both
            // cascade from a country. Because of those two keys, Down must drop them before it can
            // drop Countries ahead of Provinces and Addresses.
            migrationBuilder.CreateTable(
                name: "Countries",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Countries", x => x.Id);
                });

            // Has no foreign keys: OrderId, CourierId and PaymentMethodId are plain columns. The
            // courier's names and the method's name are stored beside them, so a log row keeps its
            // values after those rows change or are deleted. PaymentAmount is decimal(18,6): up to
            // 12 digits before the point and 6 after, for example 123.456789.
            migrationBuilder.CreateTable(
                name: "CourierPaymentLogs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    PaymentAmount = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    OrderId = table.Column<int>(type: "int", nullable: true),
                    CourierId = table.Column<int>(type: "int", nullable: false),
                    CourierName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CourierLastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsOrderTransaction = table.Column<bool>(type: "bit", nullable: false),
                    PaymentMethodId = table.Column<int>(type: "int", nullable: false),
                    PaymentMethodName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CourierPaymentLogs", x => x.Id);
                });

            // Currency units take their Id from the inserting code. Organizations point here
            // through DefaultCurrencyUnitId with Restrict, so a unit that any organization uses as
            // its default cannot be deleted. Features and Servings cascade from a unit. Deleting
            // an unused-by-organizations unit would remove the features and servings priced in it,
            // unless a restricting key further down, such as OrderProducts on Servings, blocks the
            // delete.
            migrationBuilder.CreateTable(
                name: "CurrencyUnits",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Number = table.Column<int>(type: "int", nullable: false),
                    UnitName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UnitSymbol = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CurrencyUnits", x => x.Id);
                });

            // Change-log rows keyed by a uniqueidentifier that the inserting code supplies. No
            // identity or default fills it. Each row names its table, record id, field and
            // operation as text, with old and new values; none of these is a foreign key. The
            // first four are nvarchar(450) rather than max because SQL Server cannot use
            // nvarchar(max) columns as index keys, and each of them is indexed below.
            migrationBuilder.CreateTable(
                name: "DataChangeLog",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RecordTable = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    RecordId = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Field = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Operation = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    OldValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NewValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserId = table.Column<int>(type: "int", nullable: false),
                    UserFullName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // A uniqueidentifier primary key is clustered by default on SQL Server, so the
                    // order of new Id values decides where rows land in the table.
                    table.PrimaryKey("PK_DataChangeLog", x => x.Id);
                });

            // Languages take their Id from the inserting code. Delete behaviour differs by table.
            // MeasureUnits, ServingTypes, Products and OrganizationLanguages cascade from a
            // language. Organizations, AspNetUsers, MenuGroups, Menus and TextDatas restrict.
            // FeatureGroups and Features have no delete action. A language that any organization
            // uses as default, or any user as translate language, can therefore never be deleted.
            migrationBuilder.CreateTable(
                name: "Languages",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NativeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Languages", x => x.Id);
                });

            // Lookup rows with identity keys. Category and Code are capped at 255 characters
            // rather than max, which lets them sit in the composite index on (Category, Code,
            // Value). That index is not unique, so the database accepts the same triple twice.
            migrationBuilder.CreateTable(
                name: "LookupItems",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Category = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    Code = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    Value = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LookupItems", x => x.Id);
                });

            // Keyed by a uniqueidentifier that the inserting code supplies. MaterialId,
            // StockMeasureUnitId and OrganizationId carry no foreign key here, so deletes in
            // Materials, MeasureUnits or Organizations never touch or block these rows. UnitPrice
            // and the exchange rate keep six decimal places, for example 0.123456.
            migrationBuilder.CreateTable(
                name: "MaterialUnitPrices",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    MaterialId = table.Column<int>(type: "int", nullable: false),
                    UnitPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    StockMeasureUnitId = table.Column<int>(type: "int", nullable: false),
                    TranDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrganizationCurrencyExchangeRate = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    CreatedOn = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MaterialUnitPrices", x => x.Id);
                });

            // Order-line status names keyed by an Id the inserting code gives.
            // OrderProducts.StatusId cascades from here. Deleting one status row therefore deletes
            // every order line in that status, and through the next cascade every
            // OrderProductFeatures row under those lines.
            migrationBuilder.CreateTable(
                name: "OrderItemStatuses",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Status = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderItemStatuses", x => x.Id);
                });

            // Ids come from the inserting code; DisplayOrder is a plain int with no uniqueness.
            // Orders.OrderSourceId cascades from here. Deleting a source deletes its orders, and
            // through their own cascades their order lines with line features, their payments,
            // status history and payment transfers.
            migrationBuilder.CreateTable(
                name: "OrderSources",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Source = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderSources", x => x.Id);
                });

            // Same shape as OrderItemStatuses but for whole orders. Orders.OrderStatusId cascades
            // from this table, with the same chain of deletes through order lines, payments,
            // history and transfers.
            migrationBuilder.CreateTable(
                name: "OrderStatuses",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Status = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderStatuses", x => x.Id);
                });

            // Ids come from the inserting code. Orders.OrderTypeId cascades from here too.
            // Sources, statuses and types are three separate parent tables, each with one path
            // into Orders, so SQL Server accepts all three cascades.
            migrationBuilder.CreateTable(
                name: "OrderTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Type = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderTypes", x => x.Id);
                });

            // Ids come from the inserting code. PaymentMethods restricts on this table, so a
            // source still named by any payment method cannot be deleted.
            migrationBuilder.CreateTable(
                name: "PaymentSources",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentSources", x => x.Id);
                });

            // A standalone list with inserter-given Ids. Payments.PaymentTypeId and
            // PaymentTransactions.PaymentTypeId carry no foreign key to it, so the database does
            // not check that their values exist here.
            migrationBuilder.CreateTable(
                name: "PaymentTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentTypes", x => x.Id);
                });

            // Settings rows with an identity key and no foreign keys. The language, organization,
            // company and currency ids are plain columns, and codes such as SystemLanguageCode and
            // CurrencyUnitCode are stored beside them as text. The Branch flags are independent
            // NOT NULL bits with no defaults, so every insert must give all of them.
            migrationBuilder.CreateTable(
                name: "PelvetroApiConfigs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    SystemLanguageId = table.Column<int>(type: "int", nullable: false),
                    SystemLanguageCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CentralApi = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefinedOrganizationId = table.Column<int>(type: "int", nullable: true),
                    SystemDefinedCompanyId = table.Column<int>(type: "int", nullable: true),
                    CurrencyUnitId = table.Column<int>(type: "int", nullable: false),
                    CurrencyUnitCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ErrorMessageLanguageCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    BranchNotProcessRecord = table.Column<bool>(type: "bit", nullable: false),
                    BranchAdminManageCentral = table.Column<bool>(type: "bit", nullable: false),
                    BranchNotProcessCentralRecord = table.Column<bool>(type: "bit", nullable: false),
                    BranchClonedInCentralApi = table.Column<bool>(type: "bit", nullable: false),
                    BranchNotProcessInCentralApi = table.Column<bool>(type: "bit", nullable: false),
                    Authority = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroApiConfigs", x => x.Id);
                });

            // Ids come from the inserting code; Name holds up to 2048 characters. PelvetroReports
            // cascades from this table, so deleting a category deletes all its reports.
            migrationBuilder.CreateTable(
                name: "PelvetroReportCategory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(2048)", maxLength: 2048, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroReportCategory", x => x.Id);
                });

            // Same shape as the category table, and PelvetroReports also cascades from it. Two
            // cascading keys into one table from two different parents are allowed, since each
            // forms its own path.
            migrationBuilder.CreateTable(
                name: "PelvetroReportType",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(2048)", maxLength: 2048, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroReportType", x => x.Id);
                });

            // Device rows with identity keys. AppClientId is a plain column with no foreign key.
            // Printers.PrinterClientDeviceId does not reference this table either, so the database
            // does not tie printers to these rows.
            migrationBuilder.CreateTable(
                name: "PrinterClientDevices",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    PrinterName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AppClientId = table.Column<int>(type: "int", nullable: false),
                    ClientUuid = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrinterClientDevices", x => x.Id);
                });

            // Log rows with no foreign keys. OrderId, ReportTypeId, AppClientId and MainId are
            // plain ints, so deleting an order or client leaves these rows in place. MrtContent is
            // nvarchar(max), stored in full on each row. AppClientId may be null, OrderId may not.
            migrationBuilder.CreateTable(
                name: "PrinterReportLogs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    IsProcess = table.Column<bool>(type: "bit", nullable: false),
                    PrinterName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MrtContent = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ReportTypeId = table.Column<int>(type: "int", nullable: false),
                    MrtName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AppClientId = table.Column<int>(type: "int", nullable: true),
                    ClientUuid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrderId = table.Column<int>(type: "int", nullable: false),
                    RePrint = table.Column<bool>(type: "bit", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrinterReportLogs", x => x.Id);
                });

            // Ids come from the inserting code; Name holds up to 2048 characters.
            // Printers.PrinterTypeId points here with no delete action and a column default of 10.
            // A row with Id 10 must therefore exist before any printer is inserted without a type
            // value, or that insert fails the foreign key check.
            migrationBuilder.CreateTable(
                name: "PrinterTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(2048)", maxLength: 2048, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrinterTypes", x => x.Id);
                });

            // A standalone list with inserter-given Ids. The RecordScopeId columns in
            // MeasureUnits, Addresses, Organizations, Products, Servings and other tables have no
            // foreign key to it, so the database does not check their values against these rows.
            migrationBuilder.CreateTable(
                name: "RecordScopes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RecordScopes", x => x.Id);
                });

            // Identity keys; OrganizationId is a plain column with no foreign key.
            // Products.ReportGroupId restricts, so a report group still assigned to any product
            // cannot be deleted.
            migrationBuilder.CreateTable(
                name: "ReportGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ReportGroups", x => x.Id);
                });

            // Identity-keyed groups. Tables cascade from a group, Orders restrict on it and
            // Printers point at it with no delete action. A group can therefore be deleted only
            // when no order or printer names it, and its tables then go with it. That too fails if
            // orders still point at those tables. Monitors.TableGroupId has no key to this table.
            migrationBuilder.CreateTable(
                name: "TableGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TableGroups", x => x.Id);
                });

            // Ids come from the inserting code. Tables.StatusId cascades from here, so deleting a
            // status deletes every table in that status. That delete is refused if any order still
            // points at one of those tables, because Orders.TableId has no delete action.
            migrationBuilder.CreateTable(
                name: "TableStatuses",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Status = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TableStatuses", x => x.Id);
                });

            // Key/value settings rows under an application. Key and Value are nvarchar(max), so
            // neither can be indexed or made unique here. Shared, Indelible and
            // ApplicationSpesific are plain bits that the database stores but does not enforce.
            // The three link tables to companies, organizations and users all cascade from a
            // config row.
            migrationBuilder.CreateTable(
                name: "ApplicationConfigs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Key = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Value = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Shared = table.Column<bool>(type: "bit", nullable: false),
                    Indelible = table.Column<bool>(type: "bit", nullable: false),
                    ApplicationId = table.Column<int>(type: "int", nullable: false),
                    ApplicationSpesific = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ApplicationConfigs", x => x.Id);
                    // Cascade: deleting an application deletes its config rows and, through their
                    // own cascades, every company, organization and user link of those configs.
                    table.ForeignKey(
                        name: "FK_ApplicationConfigs_Applications_ApplicationId",
                        column: x => x.ApplicationId,
                        principalTable: "Applications",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Standard Identity role-claim rows with identity keys; ClaimType and ClaimValue are
            // free text.
            migrationBuilder.CreateTable(
                name: "AspNetRoleClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RoleId = table.Column<int>(type: "int", nullable: false),
                    ClaimType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClaimValue = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetRoleClaims", x => x.Id);
                    // Cascade: deleting a role deletes its claim rows.
                    table.ForeignKey(
                        name: "FK_AspNetRoleClaims_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Links roles to authority claims with a Status bit. The composite key (RoleId,
            // AuthorityClaimId) allows one row per pair. Its leading RoleId column serves lookups
            // by role, which is why only AuthorityClaimId gets a separate index later.
            migrationBuilder.CreateTable(
                name: "RoleAuthorityClaims",
                columns: table => new
                {
                    RoleId = table.Column<int>(type: "int", nullable: false),
                    AuthorityClaimId = table.Column<int>(type: "int", nullable: false),
                    Status = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RoleAuthorityClaims", x => new { x.RoleId, x.AuthorityClaimId });
                    // Cascade from roles, and the key below cascades from claims. Deleting either
                    // end removes the pairing rows, and SQL Server accepts it because each parent
                    // has a single path here.
                    table.ForeignKey(
                        name: "FK_RoleAuthorityClaims_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_RoleAuthorityClaims_AuthorityClaims_AuthorityClaimId",
                        column: x => x.AuthorityClaimId,
                        principalTable: "AuthorityClaims",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Provinces take their Id from the inserting code and cascade from their country.
            // Addresses point here with no delete action, so a province named by any address
            // cannot be deleted on its own.
            migrationBuilder.CreateTable(
                name: "Provinces",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    CountryId = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Provinces", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Provinces_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Measure units with identity keys. BaseMeasureUnitId lets one unit point at another
            // row of this table, with a nullable multiplier in decimal(18,6): 12 digits before the
            // point and 6 after. The language key cascades. The self-reference has no delete
            // action, since SQL Server does not accept a cascade from a table into itself, so a
            // unit cannot be deleted while other units name it as their base.
            migrationBuilder.CreateTable(
                name: "MeasureUnits",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    ErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    BaseMeasureUnitId = table.Column<int>(type: "int", nullable: true),
                    BaseMeasureUnitMultiplier = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MeasureUnits", x => x.Id);
                    table.ForeignKey(
                        name: "FK_MeasureUnits_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Self-reference with no delete action: clear or repoint BaseMeasureUnitId on
                    // the other units before deleting a base unit.
                    table.ForeignKey(
                        name: "FK_MeasureUnits_MeasureUnits_BaseMeasureUnitId",
                        column: x => x.BaseMeasureUnitId,
                        principalTable: "MeasureUnits",
                        principalColumn: "Id");
                });

            // Payment methods with identity keys, restricted on their PaymentSource. PaymentTools
            // and Payments restrict on a method, and Orders.PaymentPreferenceId points here with
            // no delete action, so a method used by any of these cannot be deleted.
            // SystemDefinedKey is a nullable int with no key.
            migrationBuilder.CreateTable(
                name: "PaymentMethods",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UseTakeaway = table.Column<bool>(type: "bit", nullable: false),
                    UsePayment = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    ErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    CustomerSelect = table.Column<bool>(type: "bit", nullable: false),
                    PaymentSourceId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentMethods", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PaymentMethods_PaymentSources_PaymentSourceId",
                        column: x => x.PaymentSourceId,
                        principalTable: "PaymentSources",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Table rows with identity keys. StartSessionDate and FinishSessionDate are NOT NULL
            // with no default, so every insert must supply both, while LastOrderEditDate may stay
            // null. CombinedId is a plain nullable int with no foreign key, and CombinedLog is
            // free text.
            migrationBuilder.CreateTable(
                name: "Tables",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ChairCount = table.Column<int>(type: "int", nullable: false),
                    TableGroupId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    Combining = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    Show = table.Column<bool>(type: "bit", nullable: false),
                    StatusId = table.Column<int>(type: "int", nullable: false),
                    CombinedId = table.Column<int>(type: "int", nullable: true),
                    CombinedLog = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StartSessionDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    FinishSessionDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LastOrderEditDate = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tables", x => x.Id);
                    // Cascade: deleting a table group deletes its tables, and the delete is
                    // refused if orders still point at any of them.
                    table.ForeignKey(
                        name: "FK_Tables_TableGroups_TableGroupId",
                        column: x => x.TableGroupId,
                        principalTable: "TableGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from TableStatuses as well. The two parents are different tables, so
                    // SQL Server sees two separate single paths into Tables and accepts both.
                    table.ForeignKey(
                        name: "FK_Tables_TableStatuses_StatusId",
                        column: x => x.StatusId,
                        principalTable: "TableStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Links companies to config rows. The key (CompanyId, ApplicationConfigId) keeps one
            // row per pair and leads with CompanyId, so the separate index on ApplicationConfigId
            // serves lookups from the config side. Both sides cascade.
            migrationBuilder.CreateTable(
                name: "ApplicationConfigCompanies",
                columns: table => new
                {
                    CompanyId = table.Column<int>(type: "int", nullable: false),
                    ApplicationConfigId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ApplicationConfigCompanies", x => new { x.CompanyId, x.ApplicationConfigId });
                    table.ForeignKey(
                        name: "FK_ApplicationConfigCompanies_ApplicationConfigs_ApplicationConfigId",
                        column: x => x.ApplicationConfigId,
                        principalTable: "ApplicationConfigs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ApplicationConfigCompanies_Companies_CompanyId",
                        column: x => x.CompanyId,
                        principalTable: "Companies",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Payment tools with identity keys under a payment method, with Restrict on that key.
            // Payments.PaymentToolId restricts too. A tool used by any payment cannot be deleted,
            // and a method cannot be deleted while tools remain under it.
            migrationBuilder.CreateTable(
                name: "PaymentTools",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentMethodId = table.Column<int>(type: "int", nullable: false),
                    ErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentTools", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PaymentTools_PaymentMethods_PaymentMethodId",
                        column: x => x.PaymentMethodId,
                        principalTable: "PaymentMethods",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // TakeawayAreaId gets no key in this call. TakeawayAreas does not exist yet, because
            // it points at Organizations, which points at Addresses. The key is added by the last
            // step of Up. Latitude and Longitude are decimal(12,9): three digits before the point
            // and nine after, so values run up to 999.999999999 and cover -180.000000000 to
            // 180.000000000. PhoneNumber and AltPhoneNumber are nvarchar(450) so they can be index
            // keys.
            migrationBuilder.CreateTable(
                name: "Addresses",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CountryId = table.Column<int>(type: "int", nullable: false),
                    ProvinceId = table.Column<int>(type: "int", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    TakeawayAreaId = table.Column<int>(type: "int", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    District = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    GeneralAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Latitude = table.Column<decimal>(type: "decimal(12,9)", precision: 12, scale: 9, nullable: true),
                    Longitude = table.Column<decimal>(type: "decimal(12,9)", precision: 12, scale: 9, nullable: true),
                    PhoneNumber = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    AltPhoneNumber = table.Column<string>(type: "nvarchar(450)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Addresses", x => x.Id);
                    // Cascade: deleting a country deletes its addresses directly, as well as its
                    // provinces through the Provinces key.
                    table.ForeignKey(
                        name: "FK_Addresses_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // No delete action: a province cannot be deleted while an address names it.
                    table.ForeignKey(
                        name: "FK_Addresses_Provinces_ProvinceId",
                        column: x => x.ProvinceId,
                        principalTable: "Provinces",
                        principalColumn: "Id");
                });

            // The serve, packet and come-get generate flags default to true, and their start
            // numbers and MaxOrderNoStart default to 0. TrackStocks defaults to false and
            // MovedOrderReprintMode to 1. The self-service and named-service flags and start
            // numbers have no default, so a raw insert that omits them fails on NOT NULL.
            // ReferenceKey is nvarchar(450) so the filtered unique index below can hold it.
            migrationBuilder.CreateTable(
                name: "Organizations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CompanyId = table.Column<int>(type: "int", nullable: true),
                    AddressId = table.Column<int>(type: "int", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Info = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ReferenceKey = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    RecordScopeId = table.Column<int>(type: "int", nullable: true),
                    IsBranch = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    HeadOfficeId = table.Column<int>(type: "int", nullable: true),
                    WarehouseCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DefaultLanguageId = table.Column<int>(type: "int", nullable: false),
                    DefaultCurrencyUnitId = table.Column<int>(type: "int", nullable: false),
                    PermissionKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RecordIdentity = table.Column<int>(type: "int", nullable: false),
                    GenerateServeOrderNo = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    GeneratePacketOrderNo = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    GenerateComeGetOrderNo = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    GenerateSelfServiceOrderNo = table.Column<bool>(type: "bit", nullable: false),
                    GenerateNamedServiceOrderNo = table.Column<bool>(type: "bit", nullable: false),
                    TrackStocks = table.Column<bool>(type: "bit", nullable: false, defaultValue: false),
                    MovedOrderReprintMode = table.Column<int>(type: "int", nullable: false, defaultValue: 1),
                    MaxOrderNoStart = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    ServeMaxOrderNoStart = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    PacketMaxOrderNoStart = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    ComeGetMaxOrderNoStart = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    SelfServiceMaxOrderNoStart = table.Column<int>(type: "int", nullable: false),
                    NamedServiceMaxOrderNoStart = table.Column<int>(type: "int", nullable: false),
                    Key = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Organizations", x => x.Id);
                    // No delete action: an address used by an organization cannot be deleted. This
                    // key is also why Addresses is created before Organizations.
                    table.ForeignKey(
                        name: "FK_Organizations_Addresses_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Addresses",
                        principalColumn: "Id");
                    // No delete action and a nullable CompanyId: an organization may have no
                    // company, but a company it names cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Organizations_Companies_CompanyId",
                        column: x => x.CompanyId,
                        principalTable: "Companies",
                        principalColumn: "Id");
                    // Restrict: an organization's default currency unit cannot be deleted while
                    // the organization names it.
                    table.ForeignKey(
                        name: "FK_Organizations_CurrencyUnits_DefaultCurrencyUnitId",
                        column: x => x.DefaultCurrencyUnitId,
                        principalTable: "CurrencyUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict, like the currency key: the default language of any organization
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Organizations_Languages_DefaultLanguageId",
                        column: x => x.DefaultLanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference with Restrict. A head office cannot be deleted while any
                    // organization names it in HeadOfficeId, and SQL Server would not accept a
                    // cascade from a table into itself anyway.
                    table.ForeignKey(
                        name: "FK_Organizations_Organizations_HeadOfficeId",
                        column: x => x.HeadOfficeId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links organizations to config rows, keyed (OrganizationId, ApplicationConfigId) so
            // each pair appears once. Both sides cascade, so deleting either end drops the link,
            // and the config-side index serves lookups that the leading OrganizationId cannot.
            migrationBuilder.CreateTable(
                name: "ApplicationConfigOrganizations",
                columns: table => new
                {
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ApplicationConfigId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ApplicationConfigOrganizations", x => new { x.OrganizationId, x.ApplicationConfigId });
                    table.ForeignKey(
                        name: "FK_ApplicationConfigOrganizations_ApplicationConfigs_ApplicationConfigId",
                        column: x => x.ApplicationConfigId,
                        principalTable: "ApplicationConfigs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ApplicationConfigOrganizations_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Licence rows per organization, cascading from it. RawLic and RawClients are
            // varbinary(max) and are stored exactly as written. AppClients.ActivationKeyId points
            // here with no delete action, so a licence still used by any app client cannot be
            // deleted.
            migrationBuilder.CreateTable(
                name: "ApplicationLicences",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ActivationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    RawLic = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    RawClients = table.Column<byte[]>(type: "varbinary(max)", nullable: true)
                },
                constraints: table =>
                {
                    // A licence has no uniqueness beyond its Id, so one organization may hold many
                    // licence rows.
                    table.PrimaryKey("PK_ApplicationLicences", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ApplicationLicences_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Identity user rows extended with Name, LastName, Pin, organization and language
            // columns. UserName, NormalizedUserName and the two email columns are capped at 256
            // characters. The phone columns are nvarchar(450) so they can be indexed.
            // LastLoginDate, OrganizationId and DefaultTranslateLanguageId are NOT NULL with no
            // default, so every insert must give them.
            migrationBuilder.CreateTable(
                name: "AspNetUsers",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    Pin = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DefaultTranslateLanguageId = table.Column<int>(type: "int", nullable: false),
                    LastLoginDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    AltPhoneNumber = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    UserName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    NormalizedUserName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    Email = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    NormalizedEmail = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    EmailConfirmed = table.Column<bool>(type: "bit", nullable: false),
                    PasswordHash = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SecurityStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PhoneNumber = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    PhoneNumberConfirmed = table.Column<bool>(type: "bit", nullable: false),
                    TwoFactorEnabled = table.Column<bool>(type: "bit", nullable: false),
                    LockoutEnd = table.Column<DateTimeOffset>(type: "datetimeoffset", nullable: true),
                    LockoutEnabled = table.Column<bool>(type: "bit", nullable: false),
                    AccessFailedCount = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUsers", x => x.Id);
                    // Restrict: a language that any user has as translate language cannot be
                    // deleted.
                    table.ForeignKey(
                        name: "FK_AspNetUsers_Languages_DefaultTranslateLanguageId",
                        column: x => x.DefaultTranslateLanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict: an organization with users cannot be deleted until they are moved
                    // or removed.
                    table.ForeignKey(
                        name: "FK_AspNetUsers_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Day records per organization, cascading from it. StartDate is required; EndDate,
            // DailyNo and the per-kind MaxOrderNo counters are nullable. Orders,
            // IncomeExpenseTransactions and StockReceipts cascade from a day. StockTransactions
            // restrict. OrderPaymentTransfers point here from two columns with no delete action.
            migrationBuilder.CreateTable(
                name: "EndOfDays",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    StartDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    StartDateNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndDateNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Open = table.Column<bool>(type: "bit", nullable: false),
                    DailyNo = table.Column<int>(type: "int", nullable: true),
                    MaxOrderNo = table.Column<int>(type: "int", nullable: true),
                    ServeMaxOrderNo = table.Column<int>(type: "int", nullable: true),
                    PacketMaxOrderNo = table.Column<int>(type: "int", nullable: true),
                    ComeGetMaxOrderNo = table.Column<int>(type: "int", nullable: true),
                    SelfServiceMaxOrderNo = table.Column<int>(type: "int", nullable: true),
                    NamedServiceMaxOrderNo = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EndOfDays", x => x.Id);
                    // Cascade: deleting an organization deletes its day rows, which in turn
                    // cascade into orders, income/expense rows and stock receipts of those days,
                    // unless a restricting key blocks the statement.
                    table.ForeignKey(
                        name: "FK_EndOfDays_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Feature groups with identity keys. Both the language and organization keys have no
            // delete action, so neither end can be deleted while a group points at it.
            // MultipleSelect and SystemDefinedDefault are nullable bits; MaxSelectCount and
            // MaxElementSelectCount are nullable ints with no checks.
            migrationBuilder.CreateTable(
                name: "FeatureGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    MultipleSelect = table.Column<bool>(type: "bit", nullable: true),
                    MaxSelectCount = table.Column<int>(type: "int", nullable: true),
                    MaxElementSelectCount = table.Column<int>(type: "int", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    SystemDefinedDefault = table.Column<bool>(type: "bit", nullable: true),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FeatureGroups", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FeatureGroups_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeatureGroups_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id");
                });

            // Features with an optional AdditionalPrice in decimal(18,6). The currency key
            // cascades, while the language and organization keys have no delete action.
            // FeatureServingRecipes and OrderProductFeatures cascade from a feature.
            // FeatureGroupFeatures has no delete action, so a feature still in any group cannot be
            // deleted.
            migrationBuilder.CreateTable(
                name: "Features",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AdditionalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CurrencyUnitId = table.Column<int>(type: "int", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Features", x => x.Id);
                    // Cascade: deleting a currency unit deletes the features priced in it, their
                    // serving recipes and their order-line feature rows. It is refused if any of
                    // those features is still linked to a group.
                    table.ForeignKey(
                        name: "FK_Features_CurrencyUnits_CurrencyUnitId",
                        column: x => x.CurrencyUnitId,
                        principalTable: "CurrencyUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Features_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Features_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id");
                });

            // Materials with identity keys. CriticalReportingStockQuantity is a nullable float
            // (double), unlike the decimal quantities elsewhere, so it is not exact for fractions
            // such as 0.1. Both keys restrict. Recipe items cascade from a material, while stock
            // receipt items, stock transactions and material transactions restrict or have no
            // delete action.
            migrationBuilder.CreateTable(
                name: "Materials",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CriticalReportingStockQuantity = table.Column<double>(type: "float", nullable: true),
                    StockMeasureUnitId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Materials", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                        column: x => x.StockMeasureUnitId,
                        principalTable: "MeasureUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Materials_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Menu groups forming a tree through ParentId, a nullable self-reference with
            // Restrict, so a group with child groups cannot be deleted. ParentGroupId is a
            // separate NOT NULL int with no foreign key. Layer, DisplayOrder and SubMenuGroup are
            // plain columns that the database does not check against ParentId.
            migrationBuilder.CreateTable(
                name: "MenuGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    Layer = table.Column<int>(type: "int", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    ParentId = table.Column<int>(type: "int", nullable: true),
                    SubMenuGroup = table.Column<bool>(type: "bit", nullable: false),
                    ParentGroupId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MenuGroups", x => x.Id);
                    table.ForeignKey(
                        name: "FK_MenuGroups_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference with Restrict: delete or repoint the children first. SQL
                    // Server would not accept a cascade from a table into itself.
                    table.ForeignKey(
                        name: "FK_MenuGroups_MenuGroups_ParentId",
                        column: x => x.ParentId,
                        principalTable: "MenuGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_MenuGroups_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Menus per organization and language, both restricting. Active is a nullable bit
            // while Default is not. MenuGroupMenus restricts on a menu. The MenuId columns in
            // PelvetroCashierConfigs and PelvetroWaiterConfigs have no key to this table, so they
            // are not checked.
            migrationBuilder.CreateTable(
                name: "Menus",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: true),
                    Default = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Menus", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Menus_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Menus_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Monitors cascade from their organization. TableGroupId is a plain nullable int with
            // no key. ProductMonitors restricts, so a monitor linked to any product cannot be
            // deleted until those links are removed.
            migrationBuilder.CreateTable(
                name: "Monitors",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    TableGroupId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Monitors", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Monitors_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Links organizations to languages. Its key leads with LanguageId, the reverse of the
            // column order, so lookups by organization use the separate
            // IX_OrganizationLanguages_OrganizationId index. Both sides cascade, so the link goes
            // when either end is deleted.
            migrationBuilder.CreateTable(
                name: "OrganizationLanguages",
                columns: table => new
                {
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    LanguageId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationLanguages", x => new { x.LanguageId, x.OrganizationId });
                    table.ForeignKey(
                        name: "FK_OrganizationLanguages_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_OrganizationLanguages_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Payment totals per day and organization. Only OrganizationId has a foreign key, with
            // Restrict. The method, tool, source, type and EndOfDayId are plain values stored with
            // their names and ERP integration keys, so a row keeps them after the source rows
            // change. TotalPrice keeps six decimal places.
            migrationBuilder.CreateTable(
                name: "PaymentTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    PaymentMethodId = table.Column<int>(type: "int", nullable: false),
                    PaymentMethodName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentMethodErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentToolId = table.Column<int>(type: "int", nullable: true),
                    PaymentToolName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentToolErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentSourceId = table.Column<int>(type: "int", nullable: false),
                    PaymentSourceName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    PaymentTypeId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentTransactions", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PaymentTransactions_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Report definitions whose Content is varbinary(max). OrganizationId is nullable, and
            // when set it restricts deleting that organization. Category and type both cascade.
            // ReportCategoryEnum and ReportTypeEnum are ints kept beside the foreign keys, and
            // nothing in the database ties them to the key values. UpdateDate may be null,
            // CreateDate may not.
            migrationBuilder.CreateTable(
                name: "PelvetroReports",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(2048)", maxLength: 2048, nullable: true),
                    Content = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    ReportCategoryId = table.Column<int>(type: "int", nullable: false),
                    ReportCategoryEnum = table.Column<int>(type: "int", nullable: false),
                    ReportTypeId = table.Column<int>(type: "int", nullable: false),
                    ReportTypeEnum = table.Column<int>(type: "int", nullable: false),
                    PrintEndOfDay = table.Column<bool>(type: "bit", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    IsTemplate = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    SeedFileName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClonedFromId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroReports", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PelvetroReports_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PelvetroReports_PelvetroReportCategory_ReportCategoryId",
                        column: x => x.ReportCategoryId,
                        principalTable: "PelvetroReportCategory",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_PelvetroReports_PelvetroReportType_ReportTypeId",
                        column: x => x.ReportTypeId,
                        principalTable: "PelvetroReportType",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Printers cascade from their organization. IsActive defaults to true, and
            // PrinterTypeId to 10, which must then exist in PrinterTypes. The per-order-kind
            // writer flags and AnyTimeWriter have no defaults. PrinterClientDeviceId is NOT NULL
            // but has no key. ProductPrinters cascade from a printer, so deleting one also removes
            // its product links.
            migrationBuilder.CreateTable(
                name: "Printers",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PrinterName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClientUUID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PrinterClientDeviceId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    TableGroupId = table.Column<int>(type: "int", nullable: true),
                    ServeWriter = table.Column<bool>(type: "bit", nullable: false),
                    PacketWriter = table.Column<bool>(type: "bit", nullable: false),
                    ComeGetWriter = table.Column<bool>(type: "bit", nullable: false),
                    SelfServiceWriter = table.Column<bool>(type: "bit", nullable: false),
                    NamedServiceWriter = table.Column<bool>(type: "bit", nullable: false),
                    AnyTimeWriter = table.Column<bool>(type: "bit", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    PrinterTypeId = table.Column<int>(type: "int", nullable: true, defaultValue: 10)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Printers", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Printers_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Printers_PrinterTypes_PrinterTypeId",
                        column: x => x.PrinterTypeId,
                        principalTable: "PrinterTypes",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Printers_TableGroups_TableGroupId",
                        column: x => x.TableGroupId,
                        principalTable: "TableGroups",
                        principalColumn: "Id");
                });

            // Sales totals per product and serving, with only an organization key, which
            // restricts. ProductId, ServingId, CurrencyUnitId and EndOfDayId are plain ints, and
            // names and ERP integration keys are copied in, so rows keep their values after later
            // changes to those rows. The three price totals keep six decimal places.
            migrationBuilder.CreateTable(
                name: "SalesTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductCount = table.Column<int>(type: "int", nullable: false),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    ServingTypeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    TotalProductPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    TotalFeaturePrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    CurrencyUnitId = table.Column<int>(type: "int", nullable: false),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrderProductStatusId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SalesTransactions", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SalesTransactions_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Serving types: the language key cascades, the organization key restricts. Servings
            // cascade from a type, but OrderProducts restrict on servings. A type whose servings
            // appear on any order line therefore cannot be deleted, and deleting a language can be
            // refused for the same reason.
            migrationBuilder.CreateTable(
                name: "ServingTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServingTypes", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ServingTypes_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ServingTypes_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Takeaway areas, optionally owned by an organization through a key with no delete
            // action. The table is created after Organizations because of that key. Addresses gets
            // its key to this table only at the end of Up. MinimumPrice is a required
            // decimal(18,6).
            migrationBuilder.CreateTable(
                name: "TakeawayAreas",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MinimumPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TakeawayAreas", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TakeawayAreas_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id");
                });

            // Tax rows where Tax is an int, optionally tied to an organization with no delete
            // action. Products.TaxDefinitionId also has no delete action, so a definition used by
            // any product cannot be deleted.
            migrationBuilder.CreateTable(
                name: "TaxDefinitions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Tax = table.Column<int>(type: "int", nullable: false),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TaxDefinitions", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TaxDefinitions_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id");
                });

            // Key/value text per language and organization, both restricting. Key is
            // nvarchar(max), so it cannot be indexed or made unique here, and the database accepts
            // the same key twice for one language.
            migrationBuilder.CreateTable(
                name: "TextDatas",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Key = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Value = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SystemDefinedKey = table.Column<int>(type: "int", nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TextDatas", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TextDatas_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_TextDatas_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Client registrations under an organization, an application and a licence row through
            // ActivationKeyId. ClientName and UUID are capped at 255 characters so they can be
            // indexed. Neither index is unique, so the database accepts duplicate names or UUIDs.
            // SysLicenseServiceId is a plain int. IdentityStamp is free text.
            migrationBuilder.CreateTable(
                name: "AppClients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    IdentityStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClientName = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    UUID = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ApplicationId = table.Column<int>(type: "int", nullable: false),
                    ActivationKeyId = table.Column<int>(type: "int", nullable: false),
                    Activate = table.Column<bool>(type: "bit", nullable: false),
                    EndDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SysLicenseServiceId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AppClients", x => x.Id);
                    // No delete action. AppClients already cascade from Organizations, and
                    // ApplicationLicences cascade from Organizations too. A cascading key from
                    // licences would give SQL Server a second path from Organizations into this
                    // table, which it refuses.
                    table.ForeignKey(
                        name: "FK_AppClients_ApplicationLicences_ActivationKeyId",
                        column: x => x.ActivationKeyId,
                        principalTable: "ApplicationLicences",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AppClients_Applications_ApplicationId",
                        column: x => x.ApplicationId,
                        principalTable: "Applications",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade: deleting an organization deletes its app clients and, through them,
                    // their cashier, numerator and waiter config rows.
                    table.ForeignKey(
                        name: "FK_AppClients_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Links users to config rows, keyed (UserId, ApplicationConfigId). Both sides cascade,
            // so deleting a user drops that user's config links, and deleting a config drops every
            // user link to it.
            migrationBuilder.CreateTable(
                name: "ApplicationConfigUsers",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    ApplicationConfigId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ApplicationConfigUsers", x => new { x.UserId, x.ApplicationConfigId });
                    table.ForeignKey(
                        name: "FK_ApplicationConfigUsers_ApplicationConfigs_ApplicationConfigId",
                        column: x => x.ApplicationConfigId,
                        principalTable: "ApplicationConfigs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ApplicationConfigUsers_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Identity user claims with identity keys, cascading from the user; ClaimType and
            // ClaimValue are free text.
            migrationBuilder.CreateTable(
                name: "AspNetUserClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    UserId = table.Column<int>(type: "int", nullable: false),
                    ClaimType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClaimValue = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserClaims", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AspNetUserClaims_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // External logins keyed by (LoginProvider, ProviderKey), so one provider key can
            // belong to only one user. The rows cascade from the user.
            migrationBuilder.CreateTable(
                name: "AspNetUserLogins",
                columns: table => new
                {
                    LoginProvider = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ProviderKey = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ProviderDisplayName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserLogins", x => new { x.LoginProvider, x.ProviderKey });
                    table.ForeignKey(
                        name: "FK_AspNetUserLogins_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // User-role pairs keyed (UserId, RoleId). Both keys restrict, unlike the other
            // Identity tables, so neither a user nor a role can be deleted while a pairing row
            // exists. Remove the pairing rows first.
            migrationBuilder.CreateTable(
                name: "AspNetUserRoles",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    RoleId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserRoles", x => new { x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_AspNetUserRoles_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_AspNetUserRoles_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Identity tokens keyed by (UserId, LoginProvider, Name): one value per user, provider
            // and token name. They cascade from the user.
            migrationBuilder.CreateTable(
                name: "AspNetUserTokens",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    LoginProvider = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    Value = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                    table.ForeignKey(
                        name: "FK_AspNetUserTokens_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Cashier permission flags and a maximum discount in decimal(18,6). There is at most
            // one row per user, because IX_CashierDetails_UserId is unique. The row cascades from
            // the user.
            migrationBuilder.CreateTable(
                name: "CashierDetails",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    PaymentDiscount = table.Column<bool>(type: "bit", nullable: false),
                    PaymentMaxDiscount = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    PaymentCancel = table.Column<bool>(type: "bit", nullable: false),
                    OrderDelete = table.Column<bool>(type: "bit", nullable: false),
                    OrderProductDelete = table.Column<bool>(type: "bit", nullable: false),
                    OrderProductFree = table.Column<bool>(type: "bit", nullable: false),
                    EndOfDayAction = table.Column<bool>(type: "bit", nullable: false),
                    OrderTransfer = table.Column<bool>(type: "bit", nullable: false),
                    OrderPrint = table.Column<bool>(type: "bit", nullable: false),
                    UserId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CashierDetails", x => x.Id);
                    table.ForeignKey(
                        name: "FK_CashierDetails_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Session rows per user holding security stamps and an IP address as text, cascading
            // from the user. The UserId index is not unique, so one user can have many session
            // rows.
            migrationBuilder.CreateTable(
                name: "ClientSessions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    UserId = table.Column<int>(type: "int", nullable: false),
                    ClientStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RefreshSecurityStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TokenSecurityStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Ip = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ClientSessions", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ClientSessions_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // One row per courier user, through the unique index on CourierId, holding
            // ReceivedPayment as decimal(18,6). It cascades from AspNetUsers.
            migrationBuilder.CreateTable(
                name: "CourierDetails",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CourierId = table.Column<int>(type: "int", nullable: false),
                    ReceivedPayment = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CourierDetails", x => x.Id);
                    table.ForeignKey(
                        name: "FK_CourierDetails_AspNetUsers_CourierId",
                        column: x => x.CourierId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Records which users manage which organizations, keyed (OrganizationId, UserId). Both
            // keys restrict, so these rows must be removed before either the user or the
            // organization can be deleted.
            migrationBuilder.CreateTable(
                name: "ManageOrganizations",
                columns: table => new
                {
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    UserId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ManageOrganizations", x => new { x.OrganizationId, x.UserId });
                    table.ForeignKey(
                        name: "FK_ManageOrganizations_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ManageOrganizations_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links addresses to users, keyed (AddressId, UserId). Both sides cascade, so deleting
            // a user drops the links but leaves the address rows themselves.
            migrationBuilder.CreateTable(
                name: "UserAddresses",
                columns: table => new
                {
                    AddressId = table.Column<int>(type: "int", nullable: false),
                    UserId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserAddresses", x => new { x.AddressId, x.UserId });
                    table.ForeignKey(
                        name: "FK_UserAddresses_Addresses_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Addresses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_UserAddresses_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Per-user authority claim rows with Status and Deleted bits, one per (UserId,
            // AuthorityClaimId). Both sides cascade.
            migrationBuilder.CreateTable(
                name: "UserAuthorityClaims",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    AuthorityClaimId = table.Column<int>(type: "int", nullable: false),
                    Status = table.Column<bool>(type: "bit", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserAuthorityClaims", x => new { x.UserId, x.AuthorityClaimId });
                    table.ForeignKey(
                        name: "FK_UserAuthorityClaims_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_UserAuthorityClaims_AuthorityClaims_AuthorityClaimId",
                        column: x => x.AuthorityClaimId,
                        principalTable: "AuthorityClaims",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Waiter permission flags, one row per user through the unique UserId index, cascading
            // from the user. The flags are those of CashierDetails without the payment discount,
            // maximum discount and payment cancel columns.
            migrationBuilder.CreateTable(
                name: "WaiterDetails",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    OrderDelete = table.Column<bool>(type: "bit", nullable: false),
                    OrderProductDelete = table.Column<bool>(type: "bit", nullable: false),
                    OrderProductFree = table.Column<bool>(type: "bit", nullable: false),
                    EndOfDayAction = table.Column<bool>(type: "bit", nullable: false),
                    OrderTransfer = table.Column<bool>(type: "bit", nullable: false),
                    OrderPrint = table.Column<bool>(type: "bit", nullable: false),
                    UserId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_WaiterDetails", x => x.Id);
                    table.ForeignKey(
                        name: "FK_WaiterDetails_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Income and expense rows tied to a day and a user, both cascading. Multiplier
            // defaults to 1 when an insert omits it. CreatedOn and TransDate are separate required
            // dates, and Amount keeps six decimal places.
            migrationBuilder.CreateTable(
                name: "IncomeExpenseTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Amount = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    Multiplier = table.Column<int>(type: "int", nullable: false, defaultValue: 1),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    CreatedOn = table.Column<DateTime>(type: "datetime2", nullable: false),
                    TransDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedByUserId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IncomeExpenseTransactions", x => x.Id);
                    // Cascade from the creating user. Organizations reach this table through
                    // EndOfDays only, because AspNetUsers restrict on Organizations, so SQL Server
                    // sees no second path.
                    table.ForeignKey(
                        name: "FK_IncomeExpenseTransactions_AspNetUsers_CreatedByUserId",
                        column: x => x.CreatedByUserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_IncomeExpenseTransactions_EndOfDays_EndOfDayId",
                        column: x => x.EndOfDayId,
                        principalTable: "EndOfDays",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Money columns are decimal(18,2): at most 16 digits before the point and 2 after,
            // unlike the six-place decimals of the stock and transaction tables. Employee,
            // customer, courier, table and address details are copied in as text beside their ids.
            // Only AddressId, TableId, TableGroupId and PaymentPreferenceId carry foreign keys, so
            // EmployeeId, CustomerId and CourierId are not checked. OrderNo defaults to 0;
            // LastPrintedDate and LastEditedByClientId are required with no default.
            migrationBuilder.CreateTable(
                name: "Orders",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EmployeeId = table.Column<int>(type: "int", nullable: false),
                    EmployeeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EmployeeLastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrderTypeId = table.Column<int>(type: "int", nullable: false),
                    SubTotalPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    SubDiscountPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    TotalTaxAmount = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    ShippingPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    TotalRound = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    TotalPaidPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    Note = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatusNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ChairCount = table.Column<int>(type: "int", nullable: true),
                    TableId = table.Column<int>(type: "int", nullable: true),
                    TableName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    OrderReceived = table.Column<bool>(type: "bit", nullable: false),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    DoEndOfDay = table.Column<bool>(type: "bit", nullable: false),
                    IsBillPrinted = table.Column<bool>(type: "bit", nullable: false),
                    PaymentProcessStarted = table.Column<bool>(type: "bit", nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    CustomerId = table.Column<int>(type: "int", nullable: true),
                    CustomerName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CustomerLastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CustomerPhoneNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrderSourceId = table.Column<int>(type: "int", nullable: false),
                    OrderStatusId = table.Column<int>(type: "int", nullable: false),
                    AddressId = table.Column<int>(type: "int", nullable: true),
                    PaymentPreferenceId = table.Column<int>(type: "int", nullable: true),
                    PaymentMethodPreference = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CourierId = table.Column<int>(type: "int", nullable: true),
                    CourierName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CourierLastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Country = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Province = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    District = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    GeneralAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TakeAwayAreaAmount = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: true),
                    Latitude = table.Column<decimal>(type: "decimal(12,9)", precision: 12, scale: 9, nullable: true),
                    Longitude = table.Column<decimal>(type: "decimal(12,9)", precision: 12, scale: 9, nullable: true),
                    LastPrintedDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrderNo = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    LastEditedByClientName = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    LastEditedByClientId = table.Column<int>(type: "int", nullable: false),
                    LastEditedByClientUuid = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    FreeProductCount = table.Column<int>(type: "int", nullable: true),
                    OrderProductCount = table.Column<int>(type: "int", nullable: true),
                    FreeProductTotalPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: true),
                    CancelledProductCount = table.Column<int>(type: "int", nullable: true),
                    CancelledProductTotalPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: true),
                    EditDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    TableGroupId = table.Column<int>(type: "int", nullable: true),
                    TableGroupName = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Orders", x => x.Id);
                    // No delete action: an address used by an order cannot be deleted, and
                    // AddressId may stay null.
                    table.ForeignKey(
                        name: "FK_Orders_Addresses_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Addresses",
                        principalColumn: "Id");
                    // Cascade: deleting a day deletes its orders and everything that cascades from
                    // them.
                    table.ForeignKey(
                        name: "FK_Orders_EndOfDays_EndOfDayId",
                        column: x => x.EndOfDayId,
                        principalTable: "EndOfDays",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from OrderSources, like the status and type keys below. Each comes
                    // from a different lookup table, so each is one path.
                    table.ForeignKey(
                        name: "FK_Orders_OrderSources_OrderSourceId",
                        column: x => x.OrderSourceId,
                        principalTable: "OrderSources",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Orders_OrderStatuses_OrderStatusId",
                        column: x => x.OrderStatusId,
                        principalTable: "OrderStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Orders_OrderTypes_OrderTypeId",
                        column: x => x.OrderTypeId,
                        principalTable: "OrderTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict. Orders already cascade from Organizations through EndOfDays, so a
                    // second cascading path from Organizations would be refused by SQL Server.
                    table.ForeignKey(
                        name: "FK_Orders_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // No delete action: a payment method chosen as preference on any order cannot
                    // be deleted.
                    table.ForeignKey(
                        name: "FK_Orders_PaymentMethods_PaymentPreferenceId",
                        column: x => x.PaymentPreferenceId,
                        principalTable: "PaymentMethods",
                        principalColumn: "Id");
                    // Restrict: a table group named by any order cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Orders_TableGroups_TableGroupId",
                        column: x => x.TableGroupId,
                        principalTable: "TableGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // No delete action: a table used by an order cannot be deleted. This also
                    // blocks the Tables cascades from TableGroups and TableStatuses.
                    table.ForeignKey(
                        name: "FK_Orders_Tables_TableId",
                        column: x => x.TableId,
                        principalTable: "Tables",
                        principalColumn: "Id");
                });

            // Stock receipts keyed by a uniqueidentifier from the inserting code. Two keys point
            // at AspNetUsers, creator and updater, and both restrict, since SQL Server refuses two
            // cascading keys from one table into another. The day key cascades and the
            // organization key restricts. StockReceiptType is an int with its own index.
            migrationBuilder.CreateTable(
                name: "StockReceipts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StockReceiptType = table.Column<int>(type: "int", nullable: false),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    TranDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedByUserId = table.Column<int>(type: "int", nullable: false),
                    CreatedOn = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsProcessed = table.Column<bool>(type: "bit", nullable: false),
                    UpdatedByUserId = table.Column<int>(type: "int", nullable: true),
                    UpdatedOn = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StockReceipts", x => x.Id);
                    table.ForeignKey(
                        name: "FK_StockReceipts_AspNetUsers_CreatedByUserId",
                        column: x => x.CreatedByUserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_StockReceipts_AspNetUsers_UpdatedByUserId",
                        column: x => x.UpdatedByUserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_StockReceipts_EndOfDays_EndOfDayId",
                        column: x => x.EndOfDayId,
                        principalTable: "EndOfDays",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_StockReceipts_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links features to feature groups, keyed (FeatureId, FeatureGroupId). Neither side
            // has a delete action, so links must be removed before a feature or a group can be
            // deleted.
            migrationBuilder.CreateTable(
                name: "FeatureGroupFeatures",
                columns: table => new
                {
                    FeatureGroupId = table.Column<int>(type: "int", nullable: false),
                    FeatureId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FeatureGroupFeatures", x => new { x.FeatureId, x.FeatureGroupId });
                    table.ForeignKey(
                        name: "FK_FeatureGroupFeatures_FeatureGroups_FeatureGroupId",
                        column: x => x.FeatureGroupId,
                        principalTable: "FeatureGroups",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeatureGroupFeatures_Features_FeatureId",
                        column: x => x.FeatureId,
                        principalTable: "Features",
                        principalColumn: "Id");
                });

            // Material usage rows with product, material, serving and unit names and ERP
            // integration keys copied in. MaterialId is nullable and restricts. ProductId and
            // ServingId are indexed but have no foreign key. TotalQuantity is decimal(18,6);
            // ItemCount and IsProductTran are nullable.
            migrationBuilder.CreateTable(
                name: "MaterialTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MaterialId = table.Column<int>(type: "int", nullable: true),
                    MaterialName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MaterialErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    ServingTypeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    TotalQuantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    MeasureUnitId = table.Column<int>(type: "int", nullable: false),
                    MeasureUnitName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MeasureUnitErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ItemCount = table.Column<int>(type: "int", nullable: true),
                    IsProductTran = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MaterialTransactions", x => x.Id);
                    table.ForeignKey(
                        name: "FK_MaterialTransactions_Materials_MaterialId",
                        column: x => x.MaterialId,
                        principalTable: "Materials",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_MaterialTransactions_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // A three-way link keyed (MenuId, OrganizationId, MenuGroupId). All three keys
            // restrict, so every link row must be removed before its menu, group or organization
            // can be deleted. The leading MenuId serves menu lookups, and the other two columns
            // get their own indexes.
            migrationBuilder.CreateTable(
                name: "MenuGroupMenus",
                columns: table => new
                {
                    MenuId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    MenuGroupId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MenuGroupMenus", x => new { x.MenuId, x.OrganizationId, x.MenuGroupId });
                    table.ForeignKey(
                        name: "FK_MenuGroupMenus_MenuGroups_MenuGroupId",
                        column: x => x.MenuGroupId,
                        principalTable: "MenuGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_MenuGroupMenus_Menus_MenuId",
                        column: x => x.MenuId,
                        principalTable: "Menus",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_MenuGroupMenus_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Products per organization. LanguageId cascades. The measure unit, organization and
            // report group keys restrict, and TaxDefinitionId has no delete action. Servings
            // restrict on a product while OrderProducts cascade from it, so a product with
            // servings cannot be deleted. TrackStock is a nullable bit.
            migrationBuilder.CreateTable(
                name: "Products",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LanguageId = table.Column<int>(type: "int", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    ErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Info = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Favorite = table.Column<bool>(type: "bit", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    Synchronous = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    TaxDefinitionId = table.Column<int>(type: "int", nullable: true),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    ReportGroupId = table.Column<int>(type: "int", nullable: true),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    TrackStock = table.Column<bool>(type: "bit", nullable: true),
                    CriticalReportingStockQuantity = table.Column<double>(type: "float", nullable: true),
                    StockMeasureUnitId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Products", x => x.Id);
                    // Cascade from Languages. It is the only cascade into Products, so deleting a
                    // language tries to delete its products and is refused if any of them still
                    // has servings or restricting links.
                    table.ForeignKey(
                        name: "FK_Products_Languages_LanguageId",
                        column: x => x.LanguageId,
                        principalTable: "Languages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                        column: x => x.StockMeasureUnitId,
                        principalTable: "MeasureUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_ReportGroups_ReportGroupId",
                        column: x => x.ReportGroupId,
                        principalTable: "ReportGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_TaxDefinitions_TaxDefinitionId",
                        column: x => x.TaxDefinitionId,
                        principalTable: "TaxDefinitions",
                        principalColumn: "Id");
                });

            // Cashier client settings per app client, cascading from it. Every flag except
            // CallerIdStatus defaults to true when an insert leaves it out. MenuId is a plain
            // nullable int. The AppClientId index is not unique, so the database allows more than
            // one row per client.
            migrationBuilder.CreateTable(
                name: "PelvetroCashierConfigs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AppClientId = table.Column<int>(type: "int", nullable: false),
                    CallerIdStatus = table.Column<bool>(type: "bit", nullable: false),
                    CallerIdUrl = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MenuId = table.Column<int>(type: "int", nullable: true),
                    OrderAutoClose = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    OrderAutoSend = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    Editable = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    HideServingDrawer = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    OrderAutoPrint = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    KioskModeEnabled = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    SendOrderLogout = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsCancelNoteMandatoryForOrder = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsCancelNoteMandatoryForOrderProduct = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsTableOrderModuleActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsPacketOrderModuleActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsComeGetModuleActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsSelfServiceModuleActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsNamedModuleActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroCashierConfigs", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PelvetroCashierConfigs_AppClients_AppClientId",
                        column: x => x.AppClientId,
                        principalTable: "AppClients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Numerator client settings per app client, cascading from it. Its four bits have no
            // defaults, so every insert must supply them.
            migrationBuilder.CreateTable(
                name: "PelvetroNumeratorConfigs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AppClientId = table.Column<int>(type: "int", nullable: false),
                    IsIncludeServeOrder = table.Column<bool>(type: "bit", nullable: false),
                    IsIncludePacketOrder = table.Column<bool>(type: "bit", nullable: false),
                    IsIncludeComeGetItOrder = table.Column<bool>(type: "bit", nullable: false),
                    Editable = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroNumeratorConfigs", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PelvetroNumeratorConfigs_AppClients_AppClientId",
                        column: x => x.AppClientId,
                        principalTable: "AppClients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Waiter client settings per app client, cascading from it. Editable, the two
            // cancel-note flags and IsNamedModuleActive default to true. OrderAutoSend,
            // HideServingDrawer and OrderAutoPrint have no default. MenuId and WaiterId are plain
            // nullable ints with no keys.
            migrationBuilder.CreateTable(
                name: "PelvetroWaiterConfigs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AppClientId = table.Column<int>(type: "int", nullable: false),
                    MenuId = table.Column<int>(type: "int", nullable: true),
                    WaiterId = table.Column<int>(type: "int", nullable: true),
                    Editable = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    OrderAutoSend = table.Column<bool>(type: "bit", nullable: false),
                    PushNotificationToken = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HideServingDrawer = table.Column<bool>(type: "bit", nullable: false),
                    OrderAutoPrint = table.Column<bool>(type: "bit", nullable: false),
                    IsCancelNoteMandatoryForOrder = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsCancelNoteMandatoryForOrderProduct = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    IsNamedModuleActive = table.Column<bool>(type: "bit", nullable: false, defaultValue: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PelvetroWaiterConfigs", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PelvetroWaiterConfigs_AppClients_AppClientId",
                        column: x => x.AppClientId,
                        principalTable: "AppClients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Payment carry-over rows for an order, cascading from it. FromEndOfDayId and
            // ToEndOfDayId both point at EndOfDays with no delete action, since two cascading keys
            // from one table into another would be refused. Total, PaidTotal, PaidOnDay and
            // Remainder keep six decimal places.
            migrationBuilder.CreateTable(
                name: "OrderPaymentTransfers",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    OrderId = table.Column<int>(type: "int", nullable: false),
                    Total = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    PaidTotal = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    PaidOnDay = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    Remainder = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    FromEndOfDayId = table.Column<int>(type: "int", nullable: true),
                    ToEndOfDayId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderPaymentTransfers", x => x.Id);
                    // No delete action on both day keys: a day named as the source or target of
                    // any transfer cannot be deleted.
                    table.ForeignKey(
                        name: "FK_OrderPaymentTransfers_EndOfDays_FromEndOfDayId",
                        column: x => x.FromEndOfDayId,
                        principalTable: "EndOfDays",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_OrderPaymentTransfers_EndOfDays_ToEndOfDayId",
                        column: x => x.ToEndOfDayId,
                        principalTable: "EndOfDays",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_OrderPaymentTransfers_Orders_OrderId",
                        column: x => x.OrderId,
                        principalTable: "Orders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Status history per order, cascading from the order. AltOrderStatusId is a plain int
            // with no key, and Status keeps the status text as it was written.
            migrationBuilder.CreateTable(
                name: "OrderStatusHistory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    OrderId = table.Column<int>(type: "int", nullable: false),
                    AltOrderStatusId = table.Column<int>(type: "int", nullable: false),
                    Status = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    StatusNote = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderStatusHistory", x => x.Id);
                    table.ForeignKey(
                        name: "FK_OrderStatusHistory_Orders_OrderId",
                        column: x => x.OrderId,
                        principalTable: "Orders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Payments per order, cascading from the order, while the method and tool keys
            // restrict. Price is decimal(18,2), like the order totals. PaymentTypeId, EmployeeId
            // and EndOfDayId are plain ints stored beside copied names.
            migrationBuilder.CreateTable(
                name: "Payments",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Price = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    CurrencyUnit = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentTypeId = table.Column<int>(type: "int", nullable: false),
                    PaymentTypeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentMethodId = table.Column<int>(type: "int", nullable: false),
                    PaymentMethodName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentToolId = table.Column<int>(type: "int", nullable: true),
                    PaymentToolName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrderId = table.Column<int>(type: "int", nullable: false),
                    EmployeeId = table.Column<int>(type: "int", nullable: false),
                    EmployeeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EmployeeLastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Payments", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Payments_Orders_OrderId",
                        column: x => x.OrderId,
                        principalTable: "Orders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Payments_PaymentMethods_PaymentMethodId",
                        column: x => x.PaymentMethodId,
                        principalTable: "PaymentMethods",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Payments_PaymentTools_PaymentToolId",
                        column: x => x.PaymentToolId,
                        principalTable: "PaymentTools",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links products to feature groups, keyed (ProductId, FeatureGroupId). Both keys
            // restrict, so links go first before either end can be deleted.
            migrationBuilder.CreateTable(
                name: "ProductFeatureGroups",
                columns: table => new
                {
                    FeatureGroupId = table.Column<int>(type: "int", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductFeatureGroups", x => new { x.ProductId, x.FeatureGroupId });
                    table.ForeignKey(
                        name: "FK_ProductFeatureGroups_FeatureGroups_FeatureGroupId",
                        column: x => x.FeatureGroupId,
                        principalTable: "FeatureGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductFeatureGroups_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // A three-way link like MenuGroupMenus, keyed (ProductId, OrganizationId,
            // MenuGroupId), with all three keys restricting.
            migrationBuilder.CreateTable(
                name: "ProductMenuGroups",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    MenuGroupId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductMenuGroups", x => new { x.ProductId, x.OrganizationId, x.MenuGroupId });
                    table.ForeignKey(
                        name: "FK_ProductMenuGroups_MenuGroups_MenuGroupId",
                        column: x => x.MenuGroupId,
                        principalTable: "MenuGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductMenuGroups_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductMenuGroups_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links products to monitors, keyed (ProductId, MonitorId), with both keys
            // restricting.
            migrationBuilder.CreateTable(
                name: "ProductMonitors",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    MonitorId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductMonitors", x => new { x.ProductId, x.MonitorId });
                    table.ForeignKey(
                        name: "FK_ProductMonitors_Monitors_MonitorId",
                        column: x => x.MonitorId,
                        principalTable: "Monitors",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductMonitors_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links products to printers, keyed (ProductId, PrinterId). Both sides cascade, so
            // deleting either end drops the link.
            migrationBuilder.CreateTable(
                name: "ProductPrinters",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    PrinterId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductPrinters", x => new { x.ProductId, x.PrinterId });
                    table.ForeignKey(
                        name: "FK_ProductPrinters_Printers_PrinterId",
                        column: x => x.PrinterId,
                        principalTable: "Printers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ProductPrinters_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Servings of a product, with Price and Value in decimal(18,6) and an optional
            // Barcode. The product and organization keys restrict, serving type and currency
            // cascade, and the measure unit has no delete action. OrderProducts and ServingRecipes
            // restrict on a serving and FeatureServingRecipes has no delete action, so a serving
            // in use cannot be deleted.
            migrationBuilder.CreateTable(
                name: "Servings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Value = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    Default = table.Column<bool>(type: "bit", nullable: false),
                    RecordScopeId = table.Column<int>(type: "int", nullable: false),
                    Barcode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServingTypeId = table.Column<int>(type: "int", nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    CurrencyUnitId = table.Column<int>(type: "int", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    MainId = table.Column<int>(type: "int", nullable: true),
                    Clone = table.Column<bool>(type: "bit", nullable: false),
                    OriginId = table.Column<int>(type: "int", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    SystemDefined = table.Column<bool>(type: "bit", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    MeasureUnitId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Servings", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Servings_CurrencyUnits_CurrencyUnitId",
                        column: x => x.CurrencyUnitId,
                        principalTable: "CurrencyUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Servings_MeasureUnits_MeasureUnitId",
                        column: x => x.MeasureUnitId,
                        principalTable: "MeasureUnits",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Servings_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Servings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Servings_ServingTypes_ServingTypeId",
                        column: x => x.ServingTypeId,
                        principalTable: "ServingTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Lines of a stock receipt, keyed by a uniqueidentifier and cascading from both the
            // receipt and the stock measure unit. ProductId and MaterialId are both nullable with
            // no delete action. The database does not require that exactly one of them is set.
            // Quantities and prices keep six decimal places.
            migrationBuilder.CreateTable(
                name: "StockReceiptItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    StockReceiptId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: true),
                    MaterialId = table.Column<int>(type: "int", nullable: true),
                    StockMeasureUnitId = table.Column<int>(type: "int", nullable: false),
                    UnitPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    Quantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    CurrentQuantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    QuantityTran = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    CurrencyTotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    OrganizationCurrencyExchangeRate = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StockReceiptItems", x => x.Id);
                    table.ForeignKey(
                        name: "FK_StockReceiptItems_Materials_MaterialId",
                        column: x => x.MaterialId,
                        principalTable: "Materials",
                        principalColumn: "Id");
                    // Cascade: deleting a measure unit deletes receipt lines in that unit, unless
                    // another restricting key on the unit blocks the statement first.
                    table.ForeignKey(
                        name: "FK_StockReceiptItems_MeasureUnits_StockMeasureUnitId",
                        column: x => x.StockMeasureUnitId,
                        principalTable: "MeasureUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_StockReceiptItems_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_StockReceiptItems_StockReceipts_StockReceiptId",
                        column: x => x.StockReceiptId,
                        principalTable: "StockReceipts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Stock movements keyed by a uniqueidentifier. StockReceiptId, ProductId,
            // OrderProductId and MaterialId are nullable, and only OrderProductId has no foreign
            // key. The day, unit and organization keys restrict. A day with stock movements
            // therefore cannot be deleted, even though other tables cascade from EndOfDays.
            migrationBuilder.CreateTable(
                name: "StockTransactions",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    StockReceiptId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductId = table.Column<int>(type: "int", nullable: true),
                    OrderProductId = table.Column<int>(type: "int", nullable: true),
                    MaterialId = table.Column<int>(type: "int", nullable: true),
                    StockMeasureUnitId = table.Column<int>(type: "int", nullable: false),
                    StockTransactionType = table.Column<int>(type: "int", nullable: false),
                    UnitPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: true),
                    Quantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    QuantityReceipt = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: true),
                    CurrencyTotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: true),
                    OrganizationCurrencyExchangeRate = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    TranDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedByUserId = table.Column<int>(type: "int", nullable: false),
                    CreatedOn = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StockTransactions", x => x.Id);
                    table.ForeignKey(
                        name: "FK_StockTransactions_EndOfDays_EndOfDayId",
                        column: x => x.EndOfDayId,
                        principalTable: "EndOfDays",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_StockTransactions_Materials_MaterialId",
                        column: x => x.MaterialId,
                        principalTable: "Materials",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_StockTransactions_MeasureUnits_StockMeasureUnitId",
                        column: x => x.StockMeasureUnitId,
                        principalTable: "MeasureUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_StockTransactions_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_StockTransactions_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_StockTransactions_StockReceipts_StockReceiptId",
                        column: x => x.StockReceiptId,
                        principalTable: "StockReceipts",
                        principalColumn: "Id");
                });

            // Recipes for a feature on a serving, cascading from the feature, with no delete
            // action on the serving. Items point back here with no delete action, so a recipe with
            // items cannot be deleted until they are removed.
            migrationBuilder.CreateTable(
                name: "FeatureServingRecipes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FeatureId = table.Column<int>(type: "int", nullable: false),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FeatureServingRecipes", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FeatureServingRecipes_Features_FeatureId",
                        column: x => x.FeatureId,
                        principalTable: "Features",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_FeatureServingRecipes_Servings_ServingId",
                        column: x => x.ServingId,
                        principalTable: "Servings",
                        principalColumn: "Id");
                });

            // Order lines. Price and TaxAmount are decimal(18,2) and Tax is an int. Status, order
            // and product keys cascade, while the serving key restricts. ProductMainId is a plain
            // int with no key.
            migrationBuilder.CreateTable(
                name: "OrderProducts",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrderId = table.Column<int>(type: "int", nullable: false),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    ServingName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatusId = table.Column<int>(type: "int", nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    TaxAmount = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    Tax = table.Column<int>(type: "int", nullable: false),
                    Extra = table.Column<bool>(type: "bit", nullable: false),
                    LastOrder = table.Column<bool>(type: "bit", nullable: false),
                    Selected = table.Column<bool>(type: "bit", nullable: false),
                    CurrencyUnit = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CurrencyUnitId = table.Column<int>(type: "int", nullable: false),
                    ProductMainId = table.Column<int>(type: "int", nullable: false),
                    Note = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatusNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LastEditedByClientName = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderProducts", x => x.Id);
                    table.ForeignKey(
                        name: "FK_OrderProducts_OrderItemStatuses_StatusId",
                        column: x => x.StatusId,
                        principalTable: "OrderItemStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_OrderProducts_Orders_OrderId",
                        column: x => x.OrderId,
                        principalTable: "Orders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade: deleting a product deletes its order lines. Servings restrict on
                    // products, though, so a product that still has servings is refused first.
                    table.ForeignKey(
                        name: "FK_OrderProducts_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict: a serving used on any order line cannot be deleted.
                    table.ForeignKey(
                        name: "FK_OrderProducts_Servings_ServingId",
                        column: x => x.ServingId,
                        principalTable: "Servings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Recipes per serving; the serving key restricts and OrganizationId has no key. Items
            // restrict on their recipe, so they must be deleted first.
            migrationBuilder.CreateTable(
                name: "ServingRecipes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServingRecipes", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ServingRecipes_Servings_ServingId",
                        column: x => x.ServingId,
                        principalTable: "Servings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Material quantities for a feature recipe, in decimal(18,6). The recipe key has no
            // delete action and the material key cascades, so deleting a material removes its
            // feature recipe items.
            migrationBuilder.CreateTable(
                name: "FeatureServingRecipeItems",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    FeatureServingRecipeId = table.Column<int>(type: "int", nullable: false),
                    MaterialId = table.Column<int>(type: "int", nullable: false),
                    Quantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FeatureServingRecipeItems", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FeatureServingRecipeItems_FeatureServingRecipes_FeatureServingRecipeId",
                        column: x => x.FeatureServingRecipeId,
                        principalTable: "FeatureServingRecipes",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeatureServingRecipeItems_Materials_MaterialId",
                        column: x => x.MaterialId,
                        principalTable: "Materials",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Features chosen on an order line, with the price copied as decimal(18,2). Both keys
            // cascade, so deleting a feature or an order line removes these rows.
            migrationBuilder.CreateTable(
                name: "OrderProductFeatures",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    OrderProductId = table.Column<int>(type: "int", nullable: false),
                    FeatureId = table.Column<int>(type: "int", nullable: false),
                    FeatureName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AdditionalPrice = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    CurrencyUnit = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderProductFeatures", x => x.Id);
                    table.ForeignKey(
                        name: "FK_OrderProductFeatures_Features_FeatureId",
                        column: x => x.FeatureId,
                        principalTable: "Features",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_OrderProductFeatures_OrderProducts_OrderProductId",
                        column: x => x.OrderProductId,
                        principalTable: "OrderProducts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Material quantities for a serving recipe, cascading from Materials and restricting
            // on the recipe.
            migrationBuilder.CreateTable(
                name: "ServingRecipeItems",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ServingRecipeId = table.Column<int>(type: "int", nullable: false),
                    MaterialId = table.Column<int>(type: "int", nullable: false),
                    Quantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServingRecipeItems", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ServingRecipeItems_Materials_MaterialId",
                        column: x => x.MaterialId,
                        principalTable: "Materials",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ServingRecipeItems_ServingRecipes_ServingRecipeId",
                        column: x => x.ServingRecipeId,
                        principalTable: "ServingRecipes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Phone-number indexes on Addresses, and on AspNetUsers below, support lookups by
            // phone. They are not unique, so many rows can share a number.
            migrationBuilder.CreateIndex(
                name: "IX_Addresses_AltPhoneNumber",
                table: "Addresses",
                column: "AltPhoneNumber");

            migrationBuilder.CreateIndex(
                name: "IX_Addresses_CountryId",
                table: "Addresses",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Addresses_PhoneNumber",
                table: "Addresses",
                column: "PhoneNumber");

            migrationBuilder.CreateIndex(
                name: "IX_Addresses_ProvinceId",
                table: "Addresses",
                column: "ProvinceId");

            // Created now, before any key exists on TakeawayAreaId. The key added at the end of Up
            // uses it.
            migrationBuilder.CreateIndex(
                name: "IX_Addresses_TakeawayAreaId",
                table: "Addresses",
                column: "TakeawayAreaId");

            // Most of these indexes cover one foreign key column each. ClientName and UUID are
            // indexed for lookups only and are not unique.
            migrationBuilder.CreateIndex(
                name: "IX_AppClients_ActivationKeyId",
                table: "AppClients",
                column: "ActivationKeyId");

            migrationBuilder.CreateIndex(
                name: "IX_AppClients_ApplicationId",
                table: "AppClients",
                column: "ApplicationId");

            migrationBuilder.CreateIndex(
                name: "IX_AppClients_ClientName",
                table: "AppClients",
                column: "ClientName");

            migrationBuilder.CreateIndex(
                name: "IX_AppClients_OrganizationId",
                table: "AppClients",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_AppClients_UUID",
                table: "AppClients",
                column: "UUID");

            migrationBuilder.CreateIndex(
                name: "IX_ApplicationConfigCompanies_ApplicationConfigId",
                table: "ApplicationConfigCompanies",
                column: "ApplicationConfigId");

            migrationBuilder.CreateIndex(
                name: "IX_ApplicationConfigOrganizations_ApplicationConfigId",
                table: "ApplicationConfigOrganizations",
                column: "ApplicationConfigId");

            migrationBuilder.CreateIndex(
                name: "IX_ApplicationConfigs_ApplicationId",
                table: "ApplicationConfigs",
                column: "ApplicationId");

            migrationBuilder.CreateIndex(
                name: "IX_ApplicationConfigUsers_ApplicationConfigId",
                table: "ApplicationConfigUsers",
                column: "ApplicationConfigId");

            migrationBuilder.CreateIndex(
                name: "IX_ApplicationLicences_OrganizationId",
                table: "ApplicationLicences",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetRoleClaims_RoleId",
                table: "AspNetRoleClaims",
                column: "RoleId");

            // Filtered unique index: NormalizedName must be unique among roles that have one,
            // while any number of roles may leave it null.
            migrationBuilder.CreateIndex(
                name: "RoleNameIndex",
                table: "AspNetRoles",
                column: "NormalizedName",
                unique: true,
                filter: "[NormalizedName] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserClaims_UserId",
                table: "AspNetUserClaims",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserLogins_UserId",
                table: "AspNetUserLogins",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserRoles_RoleId",
                table: "AspNetUserRoles",
                column: "RoleId");

            // Not unique: the database lets two users share a normalized email.
            migrationBuilder.CreateIndex(
                name: "EmailIndex",
                table: "AspNetUsers",
                column: "NormalizedEmail");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUsers_AltPhoneNumber",
                table: "AspNetUsers",
                column: "AltPhoneNumber");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUsers_DefaultTranslateLanguageId",
                table: "AspNetUsers",
                column: "DefaultTranslateLanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUsers_OrganizationId",
                table: "AspNetUsers",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_AspNetUsers_PhoneNumber",
                table: "AspNetUsers",
                column: "PhoneNumber");

            // Unique among non-null values, so two users cannot share a NormalizedUserName, while
            // rows without one are not checked.
            migrationBuilder.CreateIndex(
                name: "UserNameIndex",
                table: "AspNetUsers",
                column: "NormalizedUserName",
                unique: true,
                filter: "[NormalizedUserName] IS NOT NULL");

            // A unique UserId makes CashierDetails one-to-one with users; inserting a second row
            // for the same user fails.
            migrationBuilder.CreateIndex(
                name: "IX_CashierDetails_UserId",
                table: "CashierDetails",
                column: "UserId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_ClientSessions_UserId",
                table: "ClientSessions",
                column: "UserId");

            // Unique on CourierId: at most one details row per courier user.
            migrationBuilder.CreateIndex(
                name: "IX_CourierDetails_CourierId",
                table: "CourierDetails",
                column: "CourierId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DataChangeLog_Field",
                table: "DataChangeLog",
                column: "Field");

            migrationBuilder.CreateIndex(
                name: "IX_DataChangeLog_Operation",
                table: "DataChangeLog",
                column: "Operation");

            // Composite index leading with RecordTable. Queries by table, or by table and record
            // id, can seek on it; a query on RecordId alone cannot.
            migrationBuilder.CreateIndex(
                name: "IX_DataChangeLog_RecordTable_RecordId",
                table: "DataChangeLog",
                columns: new[] { "RecordTable", "RecordId" });

            migrationBuilder.CreateIndex(
                name: "IX_EndOfDays_OrganizationId",
                table: "EndOfDays",
                column: "OrganizationId");

            // Composite (StartDate, DailyNo), leading with StartDate, so it serves searches by
            // start date with or without a daily number.
            migrationBuilder.CreateIndex(
                name: "IX_EndOfDays_StartDate_DailyNo",
                table: "EndOfDays",
                columns: new[] { "StartDate", "DailyNo" });

            migrationBuilder.CreateIndex(
                name: "IX_FeatureGroupFeatures_FeatureGroupId",
                table: "FeatureGroupFeatures",
                column: "FeatureGroupId");

            // Indexes on Deleted flags, here and on several tables below, let queries that filter
            // on the flag seek instead of scanning.
            migrationBuilder.CreateIndex(
                name: "IX_FeatureGroups_Deleted",
                table: "FeatureGroups",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureGroups_LanguageId",
                table: "FeatureGroups",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureGroups_OrganizationId",
                table: "FeatureGroups",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Features_CurrencyUnitId",
                table: "Features",
                column: "CurrencyUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Features_Deleted",
                table: "Features",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Features_LanguageId",
                table: "Features",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_Features_OrganizationId",
                table: "Features",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipeItems_Deleted",
                table: "FeatureServingRecipeItems",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipeItems_FeatureServingRecipeId",
                table: "FeatureServingRecipeItems",
                column: "FeatureServingRecipeId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipeItems_MaterialId",
                table: "FeatureServingRecipeItems",
                column: "MaterialId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipes_Deleted",
                table: "FeatureServingRecipes",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipes_FeatureId",
                table: "FeatureServingRecipes",
                column: "FeatureId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipes_ServingId",
                table: "FeatureServingRecipes",
                column: "ServingId");

            migrationBuilder.CreateIndex(
                name: "IX_IncomeExpenseTransactions_CreatedByUserId",
                table: "IncomeExpenseTransactions",
                column: "CreatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_IncomeExpenseTransactions_EndOfDayId",
                table: "IncomeExpenseTransactions",
                column: "EndOfDayId");

            // Not unique: the same (Category, Code, Value) may be stored twice.
            migrationBuilder.CreateIndex(
                name: "IX_LookupItems_Category_Code_Value",
                table: "LookupItems",
                columns: new[] { "Category", "Code", "Value" });

            migrationBuilder.CreateIndex(
                name: "IX_ManageOrganizations_UserId",
                table: "ManageOrganizations",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_Materials_OrganizationId",
                table: "Materials",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Materials_StockMeasureUnitId",
                table: "Materials",
                column: "StockMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_MaterialTransactions_MaterialId",
                table: "MaterialTransactions",
                column: "MaterialId");

            migrationBuilder.CreateIndex(
                name: "IX_MaterialTransactions_OrganizationId",
                table: "MaterialTransactions",
                column: "OrganizationId");

            // ProductId and ServingId on MaterialTransactions are indexed even though they carry
            // no foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_MaterialTransactions_ProductId",
                table: "MaterialTransactions",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_MaterialTransactions_ServingId",
                table: "MaterialTransactions",
                column: "ServingId");

            migrationBuilder.CreateIndex(
                name: "IX_MeasureUnits_BaseMeasureUnitId",
                table: "MeasureUnits",
                column: "BaseMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_MeasureUnits_Deleted",
                table: "MeasureUnits",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_MeasureUnits_LanguageId",
                table: "MeasureUnits",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuGroupMenus_MenuGroupId",
                table: "MenuGroupMenus",
                column: "MenuGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuGroupMenus_OrganizationId",
                table: "MenuGroupMenus",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuGroups_Deleted",
                table: "MenuGroups",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_MenuGroups_LanguageId",
                table: "MenuGroups",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuGroups_OrganizationId",
                table: "MenuGroups",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuGroups_ParentId",
                table: "MenuGroups",
                column: "ParentId");

            migrationBuilder.CreateIndex(
                name: "IX_Menus_Deleted",
                table: "Menus",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Menus_LanguageId",
                table: "Menus",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_Menus_OrganizationId",
                table: "Menus",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Monitors_OrganizationId",
                table: "Monitors",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderPaymentTransfers_FromEndOfDayId",
                table: "OrderPaymentTransfers",
                column: "FromEndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderPaymentTransfers_OrderId",
                table: "OrderPaymentTransfers",
                column: "OrderId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderPaymentTransfers_ToEndOfDayId",
                table: "OrderPaymentTransfers",
                column: "ToEndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderProductFeatures_FeatureId",
                table: "OrderProductFeatures",
                column: "FeatureId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderProductFeatures_OrderProductId",
                table: "OrderProductFeatures",
                column: "OrderProductId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderProducts_OrderId",
                table: "OrderProducts",
                column: "OrderId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderProducts_ProductId",
                table: "OrderProducts",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderProducts_ServingId",
                table: "OrderProducts",
                column: "ServingId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderProducts_StatusId",
                table: "OrderProducts",
                column: "StatusId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_AddressId",
                table: "Orders",
                column: "AddressId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_Deleted",
                table: "Orders",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_EndOfDayId",
                table: "Orders",
                column: "EndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_LastEditedByClientName",
                table: "Orders",
                column: "LastEditedByClientName");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_LastEditedByClientUuid",
                table: "Orders",
                column: "LastEditedByClientUuid");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_OrderSourceId",
                table: "Orders",
                column: "OrderSourceId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_OrderStatusId",
                table: "Orders",
                column: "OrderStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_OrderTypeId",
                table: "Orders",
                column: "OrderTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_OrganizationId",
                table: "Orders",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_PaymentPreferenceId",
                table: "Orders",
                column: "PaymentPreferenceId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_TableGroupId",
                table: "Orders",
                column: "TableGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_TableId",
                table: "Orders",
                column: "TableId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderStatusHistory_OrderId",
                table: "OrderStatusHistory",
                column: "OrderId");

            // Needed because the key of OrganizationLanguages leads with LanguageId, so it cannot
            // serve lookups by organization alone.
            migrationBuilder.CreateIndex(
                name: "IX_OrganizationLanguages_OrganizationId",
                table: "OrganizationLanguages",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Organizations_AddressId",
                table: "Organizations",
                column: "AddressId");

            migrationBuilder.CreateIndex(
                name: "IX_Organizations_CompanyId",
                table: "Organizations",
                column: "CompanyId");

            migrationBuilder.CreateIndex(
                name: "IX_Organizations_DefaultCurrencyUnitId",
                table: "Organizations",
                column: "DefaultCurrencyUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Organizations_DefaultLanguageId",
                table: "Organizations",
                column: "DefaultLanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_Organizations_HeadOfficeId",
                table: "Organizations",
                column: "HeadOfficeId");

            // Filtered unique index: each non-null ReferenceKey belongs to one organization, and
            // any number of organizations may leave it null.
            migrationBuilder.CreateIndex(
                name: "IX_Organizations_ReferenceKey",
                table: "Organizations",
                column: "ReferenceKey",
                unique: true,
                filter: "[ReferenceKey] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentMethods_PaymentSourceId",
                table: "PaymentMethods",
                column: "PaymentSourceId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_OrderId",
                table: "Payments",
                column: "OrderId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_PaymentMethodId",
                table: "Payments",
                column: "PaymentMethodId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_PaymentToolId",
                table: "Payments",
                column: "PaymentToolId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTools_PaymentMethodId",
                table: "PaymentTools",
                column: "PaymentMethodId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransactions_OrganizationId",
                table: "PaymentTransactions",
                column: "OrganizationId");

            // Not unique: the database allows several cashier configs per app client, and the
            // numerator and waiter indexes below are the same.
            migrationBuilder.CreateIndex(
                name: "IX_PelvetroCashierConfigs_AppClientId",
                table: "PelvetroCashierConfigs",
                column: "AppClientId");

            migrationBuilder.CreateIndex(
                name: "IX_PelvetroNumeratorConfigs_AppClientId",
                table: "PelvetroNumeratorConfigs",
                column: "AppClientId");

            migrationBuilder.CreateIndex(
                name: "IX_PelvetroReports_Deleted",
                table: "PelvetroReports",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_PelvetroReports_OrganizationId",
                table: "PelvetroReports",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_PelvetroReports_ReportCategoryId",
                table: "PelvetroReports",
                column: "ReportCategoryId");

            migrationBuilder.CreateIndex(
                name: "IX_PelvetroReports_ReportTypeId",
                table: "PelvetroReports",
                column: "ReportTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_PelvetroWaiterConfigs_AppClientId",
                table: "PelvetroWaiterConfigs",
                column: "AppClientId");

            migrationBuilder.CreateIndex(
                name: "IX_Printers_OrganizationId",
                table: "Printers",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Printers_PrinterTypeId",
                table: "Printers",
                column: "PrinterTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Printers_TableGroupId",
                table: "Printers",
                column: "TableGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductFeatureGroups_FeatureGroupId",
                table: "ProductFeatureGroups",
                column: "FeatureGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductMenuGroups_MenuGroupId",
                table: "ProductMenuGroups",
                column: "MenuGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductMenuGroups_OrganizationId",
                table: "ProductMenuGroups",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductMonitors_MonitorId",
                table: "ProductMonitors",
                column: "MonitorId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductPrinters_PrinterId",
                table: "ProductPrinters",
                column: "PrinterId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_Deleted",
                table: "Products",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Products_LanguageId",
                table: "Products",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_OrganizationId",
                table: "Products",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_ReportGroupId",
                table: "Products",
                column: "ReportGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_StockMeasureUnitId",
                table: "Products",
                column: "StockMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_TaxDefinitionId",
                table: "Products",
                column: "TaxDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_Provinces_CountryId",
                table: "Provinces",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_RoleAuthorityClaims_AuthorityClaimId",
                table: "RoleAuthorityClaims",
                column: "AuthorityClaimId");

            migrationBuilder.CreateIndex(
                name: "IX_SalesTransactions_OrganizationId",
                table: "SalesTransactions",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_ServingRecipeItems_Deleted",
                table: "ServingRecipeItems",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_ServingRecipeItems_MaterialId",
                table: "ServingRecipeItems",
                column: "MaterialId");

            migrationBuilder.CreateIndex(
                name: "IX_ServingRecipeItems_ServingRecipeId",
                table: "ServingRecipeItems",
                column: "ServingRecipeId");

            migrationBuilder.CreateIndex(
                name: "IX_ServingRecipes_Deleted",
                table: "ServingRecipes",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_ServingRecipes_ServingId",
                table: "ServingRecipes",
                column: "ServingId");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_CurrencyUnitId",
                table: "Servings",
                column: "CurrencyUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_Deleted",
                table: "Servings",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_MeasureUnitId",
                table: "Servings",
                column: "MeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_OrganizationId",
                table: "Servings",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_ProductId",
                table: "Servings",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_ServingTypeId",
                table: "Servings",
                column: "ServingTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_ServingTypes_Deleted",
                table: "ServingTypes",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_ServingTypes_LanguageId",
                table: "ServingTypes",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_ServingTypes_OrganizationId",
                table: "ServingTypes",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceiptItems_MaterialId",
                table: "StockReceiptItems",
                column: "MaterialId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceiptItems_ProductId",
                table: "StockReceiptItems",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceiptItems_StockMeasureUnitId",
                table: "StockReceiptItems",
                column: "StockMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceiptItems_StockReceiptId",
                table: "StockReceiptItems",
                column: "StockReceiptId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceipts_CreatedByUserId",
                table: "StockReceipts",
                column: "CreatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceipts_EndOfDayId",
                table: "StockReceipts",
                column: "EndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceipts_OrganizationId",
                table: "StockReceipts",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceipts_StockReceiptType",
                table: "StockReceipts",
                column: "StockReceiptType");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceipts_UpdatedByUserId",
                table: "StockReceipts",
                column: "UpdatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_EndOfDayId",
                table: "StockTransactions",
                column: "EndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_MaterialId",
                table: "StockTransactions",
                column: "MaterialId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_OrganizationId",
                table: "StockTransactions",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_ProductId",
                table: "StockTransactions",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_StockMeasureUnitId",
                table: "StockTransactions",
                column: "StockMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_StockReceiptId",
                table: "StockTransactions",
                column: "StockReceiptId");

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_StockTransactionType",
                table: "StockTransactions",
                column: "StockTransactionType");

            migrationBuilder.CreateIndex(
                name: "IX_TableGroups_Deleted",
                table: "TableGroups",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Tables_Deleted",
                table: "Tables",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Tables_StatusId",
                table: "Tables",
                column: "StatusId");

            migrationBuilder.CreateIndex(
                name: "IX_Tables_TableGroupId",
                table: "Tables",
                column: "TableGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_TakeawayAreas_OrganizationId",
                table: "TakeawayAreas",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_TaxDefinitions_OrganizationId",
                table: "TaxDefinitions",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_TextDatas_Deleted",
                table: "TextDatas",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_TextDatas_LanguageId",
                table: "TextDatas",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_TextDatas_OrganizationId",
                table: "TextDatas",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_UserAddresses_UserId",
                table: "UserAddresses",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_UserAuthorityClaims_AuthorityClaimId",
                table: "UserAuthorityClaims",
                column: "AuthorityClaimId");

            // Unique, like CashierDetails and CourierDetails: at most one waiter details row per
            // user.
            migrationBuilder.CreateIndex(
                name: "IX_WaiterDetails_UserId",
                table: "WaiterDetails",
                column: "UserId",
                unique: true);

            // Closes the cycle between Addresses, Organizations and TakeawayAreas. TakeawayAreas
            // exists only now, so the key from Addresses is added last and uses
            // IX_Addresses_TakeawayAreaId. It has no delete action, so an area named by any
            // address cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Addresses_TakeawayAreas_TakeawayAreaId",
                table: "Addresses",
                column: "TakeawayAreaId",
                principalTable: "TakeawayAreas",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops the keys into Countries, Provinces and TakeawayAreas first. The drop order
            // below removes Countries before Provinces and Addresses, and TakeawayAreas before
            // Addresses, which would fail while these constraints still existed.
            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Countries_CountryId",
                table: "Addresses");

            // Without this step, dropping Countries ahead of Provinces would fail on the province
            // rows' key.
            migrationBuilder.DropForeignKey(
                name: "FK_Provinces_Countries_CountryId",
                table: "Provinces");

            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Provinces_ProvinceId",
                table: "Addresses");

            // Undoes the key that Up added last, so TakeawayAreas and Organizations can both go
            // before Addresses.
            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_TakeawayAreas_TakeawayAreaId",
                table: "Addresses");

            // Join and leaf tables first. No other table points at any of them, so their order
            // among themselves does not matter. Dropping a table also drops its own keys and
            // indexes.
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

            migrationBuilder.DropTable(
                name: "AspNetUserRoles");

            migrationBuilder.DropTable(
                name: "AspNetUserTokens");

            migrationBuilder.DropTable(
                name: "CashierDetails");

            migrationBuilder.DropTable(
                name: "ClientSessions");

            migrationBuilder.DropTable(
                name: "CourierDetails");

            migrationBuilder.DropTable(
                name: "CourierPaymentLogs");

            migrationBuilder.DropTable(
                name: "DataChangeLog");

            migrationBuilder.DropTable(
                name: "FeatureGroupFeatures");

            migrationBuilder.DropTable(
                name: "FeatureServingRecipeItems");

            migrationBuilder.DropTable(
                name: "IncomeExpenseTransactions");

            migrationBuilder.DropTable(
                name: "LookupItems");

            migrationBuilder.DropTable(
                name: "ManageOrganizations");

            migrationBuilder.DropTable(
                name: "MaterialTransactions");

            migrationBuilder.DropTable(
                name: "MaterialUnitPrices");

            migrationBuilder.DropTable(
                name: "MenuGroupMenus");

            migrationBuilder.DropTable(
                name: "OrderPaymentTransfers");

            migrationBuilder.DropTable(
                name: "OrderProductFeatures");

            migrationBuilder.DropTable(
                name: "OrderStatusHistory");

            migrationBuilder.DropTable(
                name: "OrganizationLanguages");

            migrationBuilder.DropTable(
                name: "Payments");

            migrationBuilder.DropTable(
                name: "PaymentTransactions");

            migrationBuilder.DropTable(
                name: "PaymentTypes");

            migrationBuilder.DropTable(
                name: "PelvetroApiConfigs");

            migrationBuilder.DropTable(
                name: "PelvetroCashierConfigs");

            migrationBuilder.DropTable(
                name: "PelvetroNumeratorConfigs");

            migrationBuilder.DropTable(
                name: "PelvetroReports");

            migrationBuilder.DropTable(
                name: "PelvetroWaiterConfigs");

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
                name: "RecordScopes");

            migrationBuilder.DropTable(
                name: "RoleAuthorityClaims");

            migrationBuilder.DropTable(
                name: "SalesTransactions");

            migrationBuilder.DropTable(
                name: "ServingRecipeItems");

            migrationBuilder.DropTable(
                name: "StockReceiptItems");

            migrationBuilder.DropTable(
                name: "StockTransactions");

            migrationBuilder.DropTable(
                name: "TextDatas");

            migrationBuilder.DropTable(
                name: "UserAddresses");

            migrationBuilder.DropTable(
                name: "UserAuthorityClaims");

            migrationBuilder.DropTable(
                name: "WaiterDetails");

            // Second tier: each of these was referenced only by tables already dropped above, such
            // as ApplicationConfigs by its three link tables and OrderProducts by
            // OrderProductFeatures.
            migrationBuilder.DropTable(
                name: "ApplicationConfigs");

            migrationBuilder.DropTable(
                name: "FeatureServingRecipes");

            migrationBuilder.DropTable(
                name: "Menus");

            migrationBuilder.DropTable(
                name: "OrderProducts");

            migrationBuilder.DropTable(
                name: "PaymentTools");

            migrationBuilder.DropTable(
                name: "PelvetroReportCategory");

            migrationBuilder.DropTable(
                name: "PelvetroReportType");

            // AppClients goes before ApplicationLicences and Applications, which it points at. Its
            // three config tables are already gone.
            migrationBuilder.DropTable(
                name: "AppClients");

            migrationBuilder.DropTable(
                name: "FeatureGroups");

            migrationBuilder.DropTable(
                name: "MenuGroups");

            migrationBuilder.DropTable(
                name: "Monitors");

            migrationBuilder.DropTable(
                name: "Printers");

            // Roles can go once role claims, user roles and role authority claims have been
            // dropped.
            migrationBuilder.DropTable(
                name: "AspNetRoles");

            migrationBuilder.DropTable(
                name: "ServingRecipes");

            migrationBuilder.DropTable(
                name: "Materials");

            migrationBuilder.DropTable(
                name: "StockReceipts");

            migrationBuilder.DropTable(
                name: "AuthorityClaims");

            migrationBuilder.DropTable(
                name: "Features");

            migrationBuilder.DropTable(
                name: "OrderItemStatuses");

            // Orders goes after its payments, lines, history and transfers, and before EndOfDays,
            // Tables, TableGroups, PaymentMethods, Addresses and the three order lookup tables it
            // points at.
            migrationBuilder.DropTable(
                name: "Orders");

            migrationBuilder.DropTable(
                name: "ApplicationLicences");

            migrationBuilder.DropTable(
                name: "Applications");

            migrationBuilder.DropTable(
                name: "PrinterTypes");

            // Servings go after order lines and both recipe tables, and before Products,
            // ServingTypes, MeasureUnits and CurrencyUnits, which they point at.
            migrationBuilder.DropTable(
                name: "Servings");

            // Users go after every user-linked table, such as details, sessions, claims, stock
            // receipts and income/expense rows, and before Organizations and Languages.
            migrationBuilder.DropTable(
                name: "AspNetUsers");

            // EndOfDays goes after orders, stock receipts, stock transactions, income/expense rows
            // and payment transfers, all already dropped.
            migrationBuilder.DropTable(
                name: "EndOfDays");

            migrationBuilder.DropTable(
                name: "OrderSources");

            migrationBuilder.DropTable(
                name: "OrderStatuses");

            migrationBuilder.DropTable(
                name: "OrderTypes");

            migrationBuilder.DropTable(
                name: "PaymentMethods");

            migrationBuilder.DropTable(
                name: "Tables");

            migrationBuilder.DropTable(
                name: "Products");

            migrationBuilder.DropTable(
                name: "ServingTypes");

            migrationBuilder.DropTable(
                name: "PaymentSources");

            migrationBuilder.DropTable(
                name: "TableGroups");

            migrationBuilder.DropTable(
                name: "TableStatuses");

            // MeasureUnits points at itself through BaseMeasureUnitId. That key is dropped with
            // the table, so no separate step is needed.
            migrationBuilder.DropTable(
                name: "MeasureUnits");

            migrationBuilder.DropTable(
                name: "ReportGroups");

            migrationBuilder.DropTable(
                name: "TaxDefinitions");

            // Possible before Provinces and Addresses only because both of their keys to Countries
            // were dropped at the start of Down.
            migrationBuilder.DropTable(
                name: "Countries");

            migrationBuilder.DropTable(
                name: "Provinces");

            // TakeawayAreas goes before Organizations, which it points at. Addresses no longer
            // points here after the first steps.
            migrationBuilder.DropTable(
                name: "TakeawayAreas");

            // Organizations goes before Addresses and Companies, which it points at, and after
            // every table that restricts on it.
            migrationBuilder.DropTable(
                name: "Organizations");

            migrationBuilder.DropTable(
                name: "Addresses");

            migrationBuilder.DropTable(
                name: "Companies");

            // The last principals. CurrencyUnits and Languages were still referenced by
            // Organizations until the step above.
            migrationBuilder.DropTable(
                name: "CurrencyUnits");

            migrationBuilder.DropTable(
                name: "Languages");
        }
    }
}
