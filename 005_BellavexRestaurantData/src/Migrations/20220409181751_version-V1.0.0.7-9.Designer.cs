using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Bellavex.Restaurant.Contracts.RestaurantSchema;
using Bellavex.Restaurant.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409181751_version-V1.0.0.7-9")]
    public partial class versionV10079 : Migration
    {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<ICollection<MenuCustomization>>(
                name: "CustomizationList",
                table: "MenuItemOrder",
                type: "json",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "MenuCustomization",
                columns: table => new
                {
                    MenuCustomizationId = table.Column<Guid>(type: "char(36)", nullable: false)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    CustomizationOptionId = table.Column<Guid>(type: "char(36)", nullable: true)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    CustomizationTypeId = table.Column<Guid>(type: "char(36)", nullable: true)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    MenuItemId = table.Column<Guid>(type: "char(36)", nullable: true)
                        .Annotation("MySql:CharSet", "utf8mb4")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MenuCustomization", x => x.MenuCustomizationId);
                    table.ForeignKey(
                        name: "FK_MenuCustomization_CustomizationOption_CustomizationOptionId",
                        column: x => x.CustomizationOptionId,
                        principalTable: "CustomizationOption",
                        principalColumn: "CustomizationOptionId");
                    table.ForeignKey(
                        name: "FK_MenuCustomization_CustomizationType_CustomizationTypeId",
                        column: x => x.CustomizationTypeId,
                        principalTable: "CustomizationType",
                        principalColumn: "CustomizationTypeId");
                    table.ForeignKey(
                        name: "FK_MenuCustomization_MenuItem_MenuItemId",
                        column: x => x.MenuItemId,
                        principalTable: "MenuItem",
                        principalColumn: "MenuItemId");
                })
                .Annotation("MySql:CharSet", "utf8mb4");

            migrationBuilder.CreateIndex(
                name: "IX_MenuCustomization_CustomizationOptionId",
                table: "MenuCustomization",
                column: "CustomizationOptionId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuCustomization_CustomizationTypeId",
                table: "MenuCustomization",
                column: "CustomizationTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_MenuCustomization_MenuItemId",
                table: "MenuCustomization",
                column: "MenuItemId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "MenuCustomization");

            migrationBuilder.DropColumn(
                name: "CustomizationList",
                table: "MenuItemOrder");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 64)
                .HasAnnotation("ProductVersion", "6.0.2")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.CurrencyType", b =>
                {
                    b.Property<ushort>("CurrencyTypeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("FractionalNotation")
                        .HasColumnType("varchar(30) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(30)
                        .HasColumnType("varchar(30) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<byte>("RoundingDecimalPlace")
                        .HasColumnType("tinyint unsigned");

                    b.Property<string>("RoundingNotation")
                        .IsRequired()
                        .HasColumnType("varchar(10) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("Symbol")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("CurrencyTypeId")
                        .HasName("PK_CurrencyType");

                    b.ToTable("CurrencyType");

                    b.HasData(
                        new
                        {
                            CurrencyTypeId = (ushort)1,
                            Code = "USD",
                            FractionalNotation = "Cent",
                            Name = "United States Dollar",
                            RoundingDecimalPlace = (byte)2,
                            RoundingNotation = ".",
                            Symbol = "$"
                        });
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.DatabaseETLExecution", b =>
                {
                    b.Property<int>("DatabaseETLExecutionID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    b.Property<DateTime>("ClientDateTime")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime>("CreatedDate")
                        .HasColumnType("datetime(6)");

                    b.Property<string>("JsonString")
                        .HasColumnType("json");

                    b.Property<string>("VersionNumber")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("DatabaseETLExecutionID")
                        .HasName("PK_DatabaseETLExecution");

                    b.ToTable("DatabaseETLExecution");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.DataEntryType", b =>
                {
                    b.Property<ushort>("DataEntryTypeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("varchar(250) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("varchar(150) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("DataEntryTypeId")
                        .HasName("PK_DataEntryType");

                    b.ToTable("DataEntryType");

                    b.HasData(
                        new
                        {
                            DataEntryTypeId = (ushort)1,
                            Description = "Generic Data Entry type with combobox options",
                            IsActive = false,
                            Name = "Combobox"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)2,
                            Description = "Date Data Entry type",
                            IsActive = false,
                            Name = "Date Picker"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)3,
                            Description = "Date With Time Data Entry type",
                            IsActive = false,
                            Name = "Date with Time Picker"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)4,
                            Description = "Time Data Entry type",
                            IsActive = true,
                            Name = "Time Picker"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)5,
                            Description = "Numeric Data Entry type",
                            IsActive = true,
                            Name = "Numeric"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)6,
                            Description = "Text Data Entry type",
                            IsActive = true,
                            Name = "Text"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)7,
                            Description = "Generic Data Entry type with Yes/No Radio buttons",
                            IsActive = true,
                            Name = "Yes/No"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)9,
                            Description = "Search controll",
                            IsActive = false,
                            Name = "Search"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)10,
                            Description = "Multi Search",
                            IsActive = false,
                            Name = "Multiple Select"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)11,
                            Description = "Checkbox",
                            IsActive = false,
                            Name = "Checkbox"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)12,
                            Description = "Likert",
                            IsActive = false,
                            Name = "Date Like"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)13,
                            Description = "Url",
                            IsActive = false,
                            Name = "Date Url"
                        },
                        new
                        {
                            DataEntryTypeId = (ushort)14,
                            Description = "Email",
                            IsActive = false,
                            Name = "Date Email"
                        });
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.Department", b =>
                {
                    b.Property<ushort>("DepartmentId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<ushort>("CompanyId")
                        .HasColumnType("smallint unsigned");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<ushort>("ManagerEmployeeId")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("ParentDepartmentId")
                        .HasColumnType("smallint unsigned");

                    b.HasKey("DepartmentId")
                        .HasName("PK_Department");

                    b.ToTable("Department");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.DepartmentEmployee", b =>
                {
                    b.Property<ushort>("DepartmentEmployeeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<ushort>("DepartmentId")
                        .HasColumnType("smallint unsigned");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.HasKey("DepartmentEmployeeId")
                        .HasName("PK_DepartmentEmployee");

                    b.ToTable("DepartmentEmployee");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.FormValidator", b =>
                {
                    b.Property<ushort>("FormValidatorId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<bool>("AllowBlanks")
                        .HasColumnType("tinyint(1)");

                    b.Property<int>("MaxLength")
                        .HasColumnType("int");

                    b.Property<int>("MaxValue")
                        .HasColumnType("int");

                    b.Property<int>("MinLength")
                        .HasColumnType("int");

                    b.Property<int>("MinValue")
                        .HasColumnType("int");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("varchar(256) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("RegexPattern")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("varchar(500) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("varchar(256) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("FormValidatorId")
                        .HasName("PK_FormValidator");

                    b.ToTable("FormValidator");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.Question", b =>
                {
                    b.Property<ushort>("QuestionID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ColSpanXs")
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("varchar(500) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<ushort>("DisplayIndex")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("FormValidatorId")
                        .HasColumnType("smallint unsigned");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<bool>("IsRequired")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("varchar(128) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<ushort>("QuestionTypeID")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("QuestionWidth")
                        .HasColumnType("smallint unsigned");

                    b.Property<string>("ReferenceProperty")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("varchar(128) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("QuestionID")
                        .HasName("PK_Question");

                    b.ToTable("Question");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.QuestionResponse", b =>
                {
                    b.Property<ulong>("QuestionResponseId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint unsigned");

                    b.Property<string>("ApplicationUserId")
                        .HasMaxLength(256)
                        .HasColumnType("varchar(256) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<DateTime>("ClientDateTime")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime>("CreatedDate")
                        .HasColumnType("datetime(6)");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<ushort>("QuestionId")
                        .HasColumnType("smallint unsigned");

                    b.Property<string>("Response")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("varchar(500) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<ushort>("SurveyId")
                        .HasColumnType("smallint unsigned");

                    b.Property<DateTime>("UpdatedDate")
                        .HasColumnType("datetime(6)");

                    b.HasKey("QuestionResponseId")
                        .HasName("PK_QuestionResponse");

                    b.ToTable("QuestionResponse");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.QuestionType", b =>
                {
                    b.Property<ushort>("QuestionTypeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("varchar(250) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<ushort>("DisplayIndex")
                        .HasColumnType("smallint unsigned");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("varchar(150) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("QuestionTypeId")
                        .HasName("PK_QuestionType");

                    b.ToTable("QuestionType");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.Survey", b =>
                {
                    b.Property<ushort>("SurveyId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("varchar(500) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(150)
                        .HasColumnType("varchar(150) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("SurveyId")
                        .HasName("PK_Survey");

                    b.ToTable("Survey");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.SurveyQuestion", b =>
                {
                    b.Property<int>("SurveyId")
                        .HasColumnType("int");

                    b.Property<int>("QuestionId")
                        .HasColumnType("int");

                    b.Property<bool>("IsEnable")
                        .HasColumnType("tinyint(1)");

                    b.HasKey("SurveyId", "QuestionId");

                    b.ToTable("SurveyQuestion");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.TimeUnit", b =>
                {
                    b.Property<int>("TimeUnitId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("varchar(250)");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("Name")
                        .HasColumnType("varchar(255)");

                    b.HasKey("TimeUnitId")
                        .HasName("PK_TimeUnit");

                    b.ToTable("TimeUnit");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.TimeZone", b =>
                {
                    b.Property<ushort>("TimeZoneId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("SorvarRegion")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.HasKey("TimeZoneId")
                        .HasName("PK_TimeZone");

                    b.ToTable("TimeZone");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.TipType", b =>
                {
                    b.Property<ushort>("TipTypeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("TipTypeId")
                        .HasName("PK_TipType");

                    b.ToTable("TipType");

                    b.HasData(
                        new
                        {
                            TipTypeId = (ushort)1,
                            Code = "Variable",
                            Description = "Amount depends on Price"
                        },
                        new
                        {
                            TipTypeId = (ushort)2,
                            Code = "Fix",
                            Description = "Fix Amount"
                        });
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.CustomizationOption", b =>
                {
                    b.Property<Guid>("CustomizationOptionId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<decimal>("Amount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<Guid>("CustomizationTypeId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("Description")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("IsDefault")
                        .HasColumnType("tinyint(1)");

                    b.Property<byte>("RemainQty")
                        .HasColumnType("tinyint unsigned");

                    b.HasKey("CustomizationOptionId")
                        .HasName("PK_CustomizationOption");

                    b.ToTable("CustomizationOption");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.CustomizationType", b =>
                {
                    b.Property<Guid>("CustomizationTypeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<Guid>("ApplicationUserId")
                        .HasColumnType("char(36)");

                    b.Property<byte>("MaximumOptionsCanSelect")
                        .HasMaxLength(50)
                        .HasColumnType("tinyint unsigned");

                    b.Property<byte>("MinimumOptionsCanSelect")
                        .HasMaxLength(50)
                        .HasColumnType("tinyint unsigned");

                    b.Property<string>("Name")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("CustomizationTypeId")
                        .HasName("PK_CustomizationType");

                    b.ToTable("CustomizationType");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuAvailabilityPeriod", b =>
                {
                    b.Property<Guid>("MenuAvailabilityPeriodId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<ushort>("AvailabilityAmount")
                        .HasColumnType("smallint unsigned");

                    b.Property<double>("MenuAvailability")
                        .HasColumnType("double");

                    b.Property<Guid>("MenuItemId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<double>("MenuUnavailability")
                        .HasColumnType("double");

                    b.Property<ushort>("TimeUnitAmount")
                        .HasColumnType("smallint unsigned");

                    b.Property<int>("TimeUnitId")
                        .HasColumnType("int");

                    b.HasKey("MenuAvailabilityPeriodId");

                    b.HasIndex("MenuItemId");

                    b.ToTable("MenuAvailabilityPeriod");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuCategory", b =>
                {
                    b.Property<Guid>("MenuCategoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("Description")
                        .HasMaxLength(350)
                        .HasColumnType("varchar(350) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("ImageURL")
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("MenuCategoryName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<Guid>("RestaurantMenuId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<short>("SortOrder")
                        .HasColumnType("smallint");

                    b.HasKey("MenuCategoryId");

                    b.HasIndex("RestaurantMenuId");

                    b.ToTable("MenuCategory");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuCustomization", b =>
                {
                    b.Property<Guid>("MenuCustomizationId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<Guid?>("CustomizationOptionId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<Guid?>("CustomizationTypeId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<Guid?>("MenuItemId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.HasKey("MenuCustomizationId");

                    b.HasIndex("CustomizationOptionId");

                    b.HasIndex("CustomizationTypeId");

                    b.HasIndex("MenuItemId");

                    b.ToTable("MenuCustomization");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuGroup", b =>
                {
                    b.Property<Guid>("MenuGroupId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<Guid>("MenuCategoryId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("MenuGroupName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<short>("SortOrder")
                        .HasColumnType("smallint");

                    b.HasKey("MenuGroupId");

                    b.HasIndex("MenuCategoryId");

                    b.ToTable("MenuGroup");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItem", b =>
                {
                    b.Property<Guid>("MenuItemId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<byte>("ActiveStatus")
                        .IsConcurrencyToken()
                        .HasColumnType("tinyint unsigned");

                    b.Property<decimal>("BasePrice")
                        .HasColumnType("decimal(65,30)");

                    b.Property<string>("Color")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)");

                    b.Property<ushort>("CurrencyTypeId")
                        .HasColumnType("smallint unsigned");

                    b.Property<string>("Description")
                        .HasMaxLength(250)
                        .HasColumnType("varchar(350)");

                    b.Property<string>("ImageLink")
                        .HasMaxLength(250)
                        .HasColumnType("varchar(500)");

                    b.Property<bool>("IsActive")
                        .HasColumnType("tinyint(1)");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("tinyint(1)");

                    b.Property<Guid>("MenuGroupId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<Guid>("MenuItemTypeId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<short>("SortOrder")
                        .HasColumnType("smallint");

                    b.HasKey("MenuItemId");

                    b.HasIndex("MenuGroupId");

                    b.HasIndex("MenuItemTypeId");

                    b.ToTable("MenuItem");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItemOrder", b =>
                {
                    b.Property<Guid>("MenuItemOrderId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<ICollection<MenuCustomization>>("CustomizationList")
                        .HasColumnType("json");

                    b.Property<Guid>("MenuItemId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<int>("Quantity")
                        .HasColumnType("int");

                    b.Property<Guid>("RestaurantOrderId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<decimal>("UnitSellingPrice")
                        .HasColumnType("decimal(65,30)");

                    b.HasKey("MenuItemOrderId");

                    b.HasIndex("MenuItemId");

                    b.HasIndex("RestaurantOrderId");

                    b.ToTable("MenuItemOrder");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItemPicture", b =>
                {
                    b.Property<Guid>("MenuItemPictureId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("ImageLink")
                        .IsRequired()
                        .HasMaxLength(350)
                        .HasColumnType("varchar(350)");

                    b.Property<int>("ItemDisplayIndex")
                        .HasColumnType("int");

                    b.Property<Guid>("MenuItemId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(25)
                        .HasColumnType("varchar(25)");

                    b.HasKey("MenuItemPictureId");

                    b.HasIndex("MenuItemId");

                    b.ToTable("MenuItemPicture");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItemType", b =>
                {
                    b.Property<Guid>("MenuItemTypeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.HasKey("MenuItemTypeId");

                    b.ToTable("MenuItemType");

                    b.HasData(
                        new
                        {
                            MenuItemTypeId = new Guid("b169efeb-787d-464c-ae90-e58397ab81ac"),
                            Code = "SIMGRP",
                            Description = "Simple MenuItem Group"
                        },
                        new
                        {
                            MenuItemTypeId = new Guid("b169efeb-787d-464c-ae90-e58397ab81ad"),
                            Code = "VAR",
                            Description = "VARIANT MenuItem Group"
                        },
                        new
                        {
                            MenuItemTypeId = new Guid("b169efeb-787d-464c-ae90-e58397ab81ae"),
                            Code = "COMP",
                            Description = "COMPLETE MenuItem Group"
                        });
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.OpeningHours", b =>
                {
                    b.Property<ushort>("OpeningHoursId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8mb4")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<DateTime>("Day")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime>("EndTime")
                        .HasColumnType("datetime(6)");

                    b.Property<bool>("IsNextDay")
                        .HasColumnType("tinyint(1)");

                    b.Property<string>("PeriodDescription")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<ushort>("RestaurantId")
                        .HasColumnType("smallint unsigned");

                    b.Property<DateTime>("StartTime")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime?>("WeDay")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime?>("WeEndTime")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime?>("WeStartTime")
                        .HasColumnType("datetime(6)");

                    b.HasKey("OpeningHoursId")
                        .HasName("PK_OpeningHours");

                    b.ToTable("OpeningHours");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.Restaurant", b =>
                {
                    b.Property<ushort>("RestaurantId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8mb4")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AddLine1")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("AddLine2")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("AddLine3")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("RestaurantEmail")
                        .HasMaxLength(25)
                        .HasColumnType("varchar(25) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("RestaurantName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("RestaurantPhone")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("glLocation")
                        .HasColumnType("varchar(25) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.HasKey("RestaurantId")
                        .HasName("PK_Restaurant");

                    b.ToTable("Restaurant");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMaster", b =>
                {
                    b.Property<ushort>("RestaurantId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("smallint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8mb4")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AddLine1")
                        .HasColumnType("longtext CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("AddLine2")
                        .HasColumnType("longtext CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("AddLine3")
                        .HasColumnType("longtext CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("ContactEmail")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("ContactFax")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("ContactName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("ContactPhone")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<ushort>("CountryTypeId")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("CurrencyTypeId")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("DecimalPlaces")
                        .HasColumnType("smallint unsigned");

                    b.Property<string>("GoogleLocationId")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("RestaurantName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100) CHARACTER SET utf8mb4")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<ushort>("StateTypeId")
                        .HasColumnType("smallint unsigned");

                    b.HasKey("RestaurantId")
                        .HasName("PK_RestaurantMaster");

                    b.ToTable("RestaurantMaster");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMenu", b =>
                {
                    b.Property<Guid>("RestaurantMenuId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<string>("Description")
                        .HasMaxLength(150)
                        .HasColumnType("varchar(150) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<string>("MenuName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100) CHARACTER SET utf8")
                        .HasAnnotation("MySql:CharSet", "utf8");

                    b.Property<ushort>("RestaurantId")
                        .HasColumnType("smallint unsigned");

                    b.HasKey("RestaurantMenuId")
                        .HasName("PK_RestaurantMenu");

                    b.HasIndex("RestaurantId");

                    b.ToTable("RestaurantMenu");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantOrder", b =>
                {
                    b.Property<Guid>("RestaurantOrderId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<byte>("ActiveStatus")
                        .HasColumnType("tinyint unsigned");

                    b.Property<bool>("CompleteOrder")
                        .HasColumnType("tinyint(1)");

                    b.Property<ushort>("CurrencyTypeId")
                        .HasColumnType("smallint unsigned");

                    b.Property<decimal>("DeliveryAmount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<decimal>("OrderAmount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<DateTime>("OrderDateTimeLocal")
                        .HasColumnType("datetime(6)");

                    b.Property<decimal>("OrderItemAmount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<Guid>("RestaurantMenuId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<ushort>("RestaurantId")
                        .HasColumnType("smallint unsigned");

                    b.Property<decimal>("ServiceTipAmount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<decimal>("ServiceTipPercentrage")
                        .HasColumnType("decimal(65,30)");

                    b.Property<Guid>("ServiceTipTypeId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<decimal>("TaxAmount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<decimal>("TaxPercentage")
                        .HasColumnType("decimal(65,30)");

                    b.Property<Guid>("VendorId")
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.HasKey("RestaurantOrderId");

                    b.HasIndex("RestaurantMenuId");

                    b.HasIndex("VendorId");

                    b.ToTable("RestaurantOrder");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantPayment", b =>
                {
                    b.Property<ulong>("PaymentID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint unsigned")
                        .HasAnnotation("MySql:CharSet", "utf8mb4")
                        .HasAnnotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);

                    b.Property<decimal>("AmountPaid")
                        .HasColumnType("decimal(18,2)");

                    b.Property<ushort>("CurrencyID")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("PaymentMethodID")
                        .HasColumnType("smallint unsigned");

                    b.Property<ushort>("PaymentStatusID")
                        .HasColumnType("smallint unsigned");

                    b.Property<Guid>("RestaurantOrderId")
                        .HasColumnType("char(36)");

                    b.HasKey("PaymentID")
                        .HasName("PK_RestaurantPayment");

                    b.HasIndex("RestaurantOrderId");

                    b.ToTable("RestaurantPayment");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.SpecialPrice", b =>
                {
                    b.Property<Guid>("SpecialPriceId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("char(36)")
                        .HasAnnotation("MySql:CharSet", "utf8mb4");

                    b.Property<decimal?>("FlatDiscount")
                        .HasColumnType("decimal(65,30)");

                    b.Property<int?>("PercentageDiscount")
                        .HasColumnType("int");

                    b.Property<DateTime?>("SpclEndDateTime")
                        .HasColumnType("datetime(6)");

                    b.Property<DateTime>("SpclStartDateTime")
                        .HasColumnType("datetime(6)");

                    b.Property<decimal>("SpecialPriceAmount")
                        .HasColumnType("decimal(65,30)");

                    b.HasKey("SpecialPriceId");

                    b.ToTable("SpecialPrice");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RefSchema.CurrencyType", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMaster", null)
                        .WithOne("CurrencyType")
                        .HasForeignKey("Bellavex.Restaurant.Contracts.RefSchema.CurrencyType", "CurrencyTypeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired()
                        .HasConstraintName("FK_CurrencyType_RestaurantMaster");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuAvailabilityPeriod", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItem", null)
                        .WithMany("MenuAvailabilityPeriod")
                        .HasForeignKey("MenuItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuCategory", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMenu", null)
                        .WithMany("MenuCategory")
                        .HasForeignKey("RestaurantMenuId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuCustomization", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.CustomizationOption", null)
                        .WithMany()
                        .HasForeignKey("CustomizationOptionId");

                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.CustomizationType", null)
                        .WithMany()
                        .HasForeignKey("CustomizationTypeId");

                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItem", null)
                        .WithMany()
                        .HasForeignKey("MenuItemId");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuGroup", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuCategory", null)
                        .WithMany("MenuGroup")
                        .HasForeignKey("MenuCategoryId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItem", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuGroup", null)
                        .WithMany("MenuItem")
                        .HasForeignKey("MenuGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItemType", null)
                        .WithMany("MenuItems")
                        .HasForeignKey("MenuItemTypeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItemOrder", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItem", null)
                        .WithMany("MenuItemOrder")
                        .HasForeignKey("MenuItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantOrder", null)
                        .WithMany("MenuItemOrder")
                        .HasForeignKey("RestaurantOrderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItemPicture", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.MenuItem", null)
                        .WithMany("MenuItemPicture")
                        .HasForeignKey("MenuItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.OpeningHours", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.Restaurant", null)
                        .WithMany("OpeningHours")
                        .HasForeignKey("RestaurantId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired()
                        .HasConstraintName("FK_OpeningHours_Restaurant");
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMenu", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMaster", null)
                        .WithMany("RestaurantMenu")
                        .HasForeignKey("RestaurantId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantOrder", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantMenu", null)
                        .WithMany("RestaurantOrder")
                        .HasForeignKey("RestaurantMenuId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantPayment", b =>
                {
                    b.HasOne("Bellavex.Restaurant.Contracts.RestaurantSchema.RestaurantOrder", null)
                        .WithMany("RestaurantPayment")
                        .HasForeignKey("RestaurantOrderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });
#pragma warning restore 612, 618
        }
    }
}
