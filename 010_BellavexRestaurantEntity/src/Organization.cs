using Bellavex.Restaurant.Entity.EntityInterface;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Branch or head office; HeadOffice and Branches link organizations to each other through
    /// HeadOfficeId.
    /// </summary>
    public class Organization : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int? CompanyId { get; set; }

        public int? AddressId { get; set; }

        public bool Deleted { get; set; }

        public string? Info { get; set; }

        /// <summary>
        /// Gets or sets the creation date
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Gets or sets the update date
        /// </summary>
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the reference key
        /// </summary>
        public string ReferenceKey { get; set; }

        /// <summary>
        /// Record Scope ID
        /// </summary>
        public int? RecordScopeId { get; set; }

        /// <summary>
        /// Is the Organization Branch
        /// </summary>
        public bool IsBranch { get; set; }

        /// <summary>
        /// System Defined
        /// </summary>
        public bool SystemDefined { get; set; }

        /// <summary>
        /// HeadOffice ID
        /// </summary>
        public int? HeadOfficeId { get; set; }

        /// <summary>
        /// Warehouse Code
        /// </summary>
        public string WarehouseCode { get; set; }

        /// <summary>
        /// Language Id
        /// </summary>
        public int DefaultLanguageId { get; set; }
        public int DefaultCurrencyUnitId { get; set; }

        /// <summary>
        /// Permission Key
        /// </summary>
        public string PermissionKey { get; set; }

        /// <summary>
        /// RecordIdentity
        /// </summary>
        public int RecordIdentity { get; set; }

        /// <summary>
        /// OrderNo Print will generate
        /// </summary>
        public bool GenerateServeOrderNo { get; set; } = true;
        /// <summary>
        /// Each order type has its own flag, and every flag starts as true on a newly built
        /// instance.
        /// </summary>
        public bool GeneratePacketOrderNo { get; set; } = true;
        public bool GenerateComeGetOrderNo { get; set; } = true;
        public bool GenerateSelfServiceOrderNo { get; set; } = true;
        public bool GenerateNamedServiceOrderNo { get; set; } = true;

        /// <summary>
        /// Tracks Stock for Organization.
        /// </summary>
        public bool TrackStocks { get; set; } = true;

        /// <summary>
        /// Gets or sets the app clients
        /// </summary>
        public List<AppClient> AppClients { get; set; }

        /// <summary>
        /// Gets or sets the company
        /// </summary>
        public Company Company { get; set; }

        /// <summary>
        /// Gets or sets the default language
        /// </summary>
        public Language DefaultLanguage { get; set; }
        public CurrencyUnit DefaultCurrencyUnit { get; set; }

        public Organization HeadOffice { get; set; }
        public Address Address { get; set; }
        public List<Organization> Branches { get; set; }

        public List<Product> Products { get; set; }

        /// <summary>
        /// Menüler
        /// </summary>
        public List<MenuGroupMenu> MenuGroupMenus { get; set; }

        /// <summary>
        /// Menu Gruplarından Kategoriler
        /// </summary>
        public List<ProductMenuGroup> ProductMenuGroups { get; set; }

        /// <summary>
        /// LanguageForTranslate
        /// </summary>
        public List<OrganizationLanguage> LanguageForTranslate { get; set; }

        public List<Feature> Features { get; set; }

        public List<Menu> Menus { get; set; }

        public List<MenuGroup> MenuGroups { get; set; }

        public List<Serving> Servings { get; set; }

        public List<ServingType> ServingTypes { get; set; }

        public List<FeatureGroup> FeatureGroups { get; set; }

        public List<ApplicationLicence> Licences { get; set; }

        public List<User> Users { get; set; }

        public List<Order> Orders { get; set; }

        public List<ManageOrganization> ManageUsers { get; set; }

        public List<ApplicationConfigOrganization> ApplicationConfigOrganizations { get; set; }

        public List<Monitor> Monitor { get; set; }

        public List<Printer> Printer { get; set; }

        public List<MaterialTransaction> MaterialTransactions { get; set; }

        public List<SalesTransaction> SalesTransactions { get; set; }

        public List<PaymentTransaction> PaymentTransactions { get; set; }
        
        public List<TextData> TextDatas { get; set; }
        
        public List<PelvetroReports> PelvetroReportTemplates { get; set; }

        /// <summary>
        /// Organizasyonun taşınmış sipariş kodlamasının
        /// hangi seçenekle çalışacağını belirtir.
        /// </summary>
        public MovedOrderReprintModes MovedOrderReprintMode { get; set; }

        /// <summary>
        /// Servis adı ile siparişlerin kaç numaradan saymaya başlayacağını belirtir. 
        /// </summary>
        public int MaxOrderNoStart { get; set; }

        /// <summary>
        /// Serve adı ile siparişlerin kaç numaradan saymaya başlayacağını belirtir.
        /// </summary>
        public int ServeMaxOrderNoStart { get; set; }

        /// <summary>
        /// Paket adı ile siparişlerin kaç numaradan saymaya başlayacağını belirtir.
        /// </summary>
        public int PacketMaxOrderNoStart { get; set; }

        /// <summary>
        /// Gel - Al adı ile siparişlerin kaç numaradan saymaya başlayacağını belirtir.
        /// </summary>
        public int ComeGetMaxOrderNoStart { get; set; }

        /// <summary>
        /// Self Service adı ile siparişlerin kaç numaradan saymaya başlayacağını belirtir.
        /// </summary>
        public int SelfServiceMaxOrderNoStart { get; set; }

        /// <summary>
        /// Named Service adı ile siparişlerin kaç numaradan saymaya başlayacağını belirtir.
        /// </summary>
        public int NamedServiceMaxOrderNoStart { get; set; }
        /// <summary>
        /// Nullable, so organizations may have no key.
        /// </summary>
        public Guid? Key { get; set; }

    }
}
