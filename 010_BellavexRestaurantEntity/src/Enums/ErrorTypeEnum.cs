/*
 * Defines a catalogue of error kinds. Each ErrorTypeEnum member carries an ErrorDescription
 * attribute that sets a numeric Code, a Turkish Message and a StatusCode drawn from the HTTP
 * status set. Codes fall into bands: 10000s for generic data, request-parameter and setup
 * failures; 11000s for missing records plus some order and payment rules; 12000s for save, share
 * and clone failures; 20000s for business-rule refusals; 30000s for licence problems. Declaration
 * order does not follow code order. The attribute values are also separate from each member's
 * integer value, which the compiler assigns by position.
 */
using Bellavex.Restaurant.Entity.Attributies;

namespace Bellavex.Restaurant.Entity.Enums;

/// <summary>
/// No member sets an explicit integer value, so each underlying int is the member's position: None
/// is 0, UndefinedError is 1, DataNotFound is 2, and so on. Inserting a member anywhere but at the
/// end shifts the int of every later member. The attribute Codes stay the same, so anything that
/// stores or compares the raw int would see different values afterwards.
/// </summary>
public enum ErrorTypeEnum
{
    /// <summary>
    /// None is the only member with Code 0. It pairs that code with status 200 and stands for the
    /// absence of an error.
    /// </summary>
    [ErrorDescription(Code = 0, Message = "", StatusCode = 200)]
    None,
        
    /// <summary>
    /// UndefinedError sets Code 10000 and status 500 but no Message, so its message is whatever
    /// default the attribute's Message property holds.
    /// </summary>
    [ErrorDescription(Code = 10000, StatusCode = 500)]
    UndefinedError,
        
    /// <summary>
    /// DataNotFound and DataNotFoundError (Code 10080) carry the same "record not found" text. This
    /// one reports status 200 and the other 404, so pick by the status the caller should receive.
    /// </summary>
    [ErrorDescription(Code = 10001, Message = "Kayıt Bulunamadı.", StatusCode = 200)]
    DataNotFound,
        
    [ErrorDescription(Code = 10001, Message = "Bilgiler kayıt edilemedi.", StatusCode = 500)]
    DataSaveFailed,
        
    [ErrorDescription(Code = 10002, Message = "Kayıt Güncellenemedi.", StatusCode = 500)]
    DataUpdateFailed,
        
    [ErrorDescription(Code = 10004, Message = "Kayıt Silinemedi.", StatusCode = 500)]
    DataDeleteFailed,
        
    /// <summary>
    /// DataValidationFailed is the only member with status 422. Its message asks the caller to
    /// check the submitted data.
    /// </summary>
    [ErrorDescription(Code = 10005, Message = " Gönderilen bilgiler hatalı. Lütfen kontrol ediniz.", StatusCode = 422)]
    DataValidationFailed,
        
    [ErrorDescription(Code = 10006, Message = "Id bilgisi hatalı veya geçersiz", StatusCode = 400)]
    IncorrectId,
        
    /// <summary>
    /// RequirementOrganizationId's message points at the organization id in the request header,
    /// while OrganizationIdQueryError below names the 'organizationId' query parameter.
    /// </summary>
    [ErrorDescription(Code = 10007, Message = "Organizasyon id bilgisi zorunludur. Header içindeki organizasyon Id bilgisi hatalı veya geçersiz", StatusCode = 400)]
    RequirementOrganizationId,
        
    /// <summary>
    /// CountrySeedError through ApplicationSeedError (10008–10012) report setup-time failures to
    /// write the country, province, currency unit, record scope and application lists to the
    /// database, all with status 500. LanguageSeedError belongs to the same family but sits at Code
    /// 20041.
    /// </summary>
    [ErrorDescription(Code = 10008, Message = "Kurulum sırasında ülke listesi veritabanına kaydedilemedi.", StatusCode = 500)]
    CountrySeedError,
        
    [ErrorDescription(Code = 10009, Message = "Kurulum sırasında ilçe listesi veritabanına kaydedilemedi.", StatusCode = 500)]
    ProvinceSeedError,
        
    [ErrorDescription(Code = 10010, Message = "Kurulum sırasında para birimleri listesi veritabanına kaydedilemedi.", StatusCode = 500)]
    CurrencyUnitSeedError,
        
    [ErrorDescription(Code = 10011, Message = "Kurulum sırasında 'Record Scope' listesi veritabanına kaydedilemedi.", StatusCode = 500)]
    RecordScopeSeedError,
        
    [ErrorDescription(Code = 10012, Message = "Kurulum sırasında uygulama listesi veritabanına kaydedilemedi.", StatusCode = 500)]
    ApplicationSeedError,
        
    /// <summary>
    /// Each ...IdQueryError member here and at 10022–10026 carries status 400. Its message names,
    /// in quotes, the query parameter that must be present, and that name matches the member's
    /// prefix, such as 'countryId' for CountryIdQueryError.
    /// </summary>
    [ErrorDescription(Code = 10013, Message = "'countryId' query bilgisi zorunludur.", StatusCode = 400)]
    CountryIdQueryError,
        
    [ErrorDescription(Code = 10014, Message = "'appId' query bilgisi zorunludur.", StatusCode = 400)]
    AppIdQueryError,
        
    [ErrorDescription(Code = 10015, Message = "'organizationId' query bilgisi zorunludur.", StatusCode = 400)]
    OrganizationIdQueryError,
        
    [ErrorDescription(Code = 10016, Message = "'languageId' query bilgisi zorunludur.", StatusCode = 400)]
    LanguageIdQueryError,
        
    [ErrorDescription(Code = 10017, Message = "'companyId' query bilgisi zorunludur.", StatusCode = 400)]
    CompanyIdQueryError,
        
    [ErrorDescription(Code = 10018, Message = "'userId' query bilgisi zorunludur.", StatusCode = 400)]
    UserIdQueryError,
        
    /// <summary>
    /// TransactionIsRequired and DbContextIsRequired use status 500 because their messages describe
    /// a missing server-side transaction or database context, not a caller mistake.
    /// </summary>
    [ErrorDescription(Code = 10019, Message = "Transaction öğesi bulunamadı.", StatusCode = 500)]
    TransactionIsRequired,
        
    [ErrorDescription(Code = 10020, Message = "PrisarelContext öğesi bulunamadı.", StatusCode = 500)]
    DbContextIsRequired,
        
    [ErrorDescription(Code = 10021, Message = "Oturum Açma Sırasında Bir Hata Oluştu.", StatusCode = 500)]
    LoginError,
        
    [ErrorDescription(Code = 10022, Message = "'MenuId' query bilgisi zorunludur.", StatusCode = 400)]
    MenuIdQueryError,
        
    [ErrorDescription(Code = 10023, Message = "'ServingId' query bilgisi zorunludur.", StatusCode = 400)]
    ServingIdQueryError,
        
    [ErrorDescription(Code = 10024, Message = "'ServingRecipeId' query bilgisi zorunludur.", StatusCode = 400)]
    ServingRecipeIdQueryError,
        
    [ErrorDescription(Code = 10025, Message = "'FeatureServingRecipeId' query bilgisi zorunludur.", StatusCode = 400)]
    FeatureServingRecipeIdQueryError,
        
    [ErrorDescription(Code = 10026, Message = "'FeatureId' query bilgisi zorunludur.", StatusCode = 400)]
    FeatureIdQueryError,
        
    /// <summary>
    /// IncorrectInterval (status 400) says the given range is invalid.
    /// </summary>
    [ErrorDescription(Code = 10050, Message = "Belirtilen aralık geçersiz", StatusCode = 400)]
    IncorrectInterval,

    [ErrorDescription(Code = 10060, Message = "Masa durumu güncellenemedi", StatusCode = 500)]
    TableStatusUpdateFailed,
        
    /// <summary>
    /// TemplateUpdateNotAllowed (status 400) refuses changes to records that are used as templates.
    /// </summary>
    [ErrorDescription(Code = 10070, Message = "Şablon olarak kullanın kayıtların değiştirilmesine izin verilmiyor", StatusCode = 400)]
    TemplateUpdateNotAllowed,
        
    [ErrorDescription(Code = 10080, Message = "Kayıt Bulunamadı.", StatusCode = 404)]
    DataNotFoundError,
     
    /// <summary>
    /// InvalidOperation is the generic "invalid operation" refusal. ItemProcessError below narrows
    /// it to a failure on one specified record; both carry status 400.
    /// </summary>
    [ErrorDescription(Code = 10090, Message = "Geçersiz işlem.", StatusCode = 400)]
    InvalidOperation,
        
    [ErrorDescription(Code = 10091, Message = "Belirtilen kayıt için işlem başarısız.", StatusCode = 400)]
    ItemProcessError,
        
    /// <summary>
    /// Most "not found" members in the 11000 band carry status 200, not 404, so a client that
    /// checks only the status sees success and must read the Code or Message. This member reports
    /// that no address is registered for the organization.
    /// </summary>
    [ErrorDescription(Code = 11000, Message = "Organizasyon İçin kayıtlı adres bulunamadı.",StatusCode = 200)]
    AddressForOrganizationNotFound,
     
    /// <summary>
    /// The ...HistoryNotFound members (11001–11013, 11025 and the generic HistoryNotFound at 11031)
    /// all carry status 200 and report that no saved history exists for the named record kind.
    /// </summary>
    [ErrorDescription(Code = 11001, Message = "Ürünler için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    ProductHistoryNotFound,
     
    [ErrorDescription(Code = 11002, Message = "Özellik için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    FeatureHistoryNotFound,
     
    [ErrorDescription(Code = 11003, Message = "Özellik grubu için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    FeatureGroupHistoryNotFound,
     
    [ErrorDescription(Code = 11004, Message = "Porsiyon için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    ServingHistoryNotFound,
     
    [ErrorDescription(Code = 11008, Message = "Ölçü birimi için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    MeasureUnitHistoryNotFound,
     
    [ErrorDescription(Code = 11009, Message = "Menü grubu için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    MenuGroupHistoryNotFound,
     
    [ErrorDescription(Code = 11010, Message = "Menü için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    MenuHistoryNotFound,
     
    [ErrorDescription(Code = 11011, Message = "Masa için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    TableHistoryNotFound,
     
    [ErrorDescription(Code = 11012, Message = "Masa grupları için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    TableGroupHistoryNotFound,
     
    [ErrorDescription(Code = 11013, Message = "Kullanıcı için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    UserHistoryNotFound,
     
    /// <summary>
    /// UserNameOrMailNotFound carries status 401, unlike UserNotFound at 11046 with status 200; its
    /// message says the user name or e-mail is wrong.
    /// </summary>
    [ErrorDescription(Code = 11014, Message = "Kullanıcı adı veya e-mail bilgisi hatalı",StatusCode = 401)]
    UserNameOrMailNotFound,
     
    /// <summary>
    /// UserRoleNotFound and the three claim members after it report missing roles or claims for a
    /// user or role, all with status 200.
    /// </summary>
    [ErrorDescription(Code = 11015, Message = "Kullanıcı rolleri bulunamadı.",StatusCode = 200)]
    UserRoleNotFound,
     
    [ErrorDescription(Code = 11016, Message = "Kullanıcı rol claimleri bulunamadı.",StatusCode = 200)]
    UserRoleClaimNotFound,
     
    [ErrorDescription(Code = 11017, Message = "Rol claimleri bulunamadı.",StatusCode = 200)]
    RoleClaimNotFound,
     
    [ErrorDescription(Code = 11018, Message = "Kullanıcı claimleri bulunamadı.",StatusCode = 200)]
    UserClaimNotFound,
     
    /// <summary>
    /// OrganizationConfigNotFound, CentralOrganizationNotFound and BranchOrganizationNotFound use
    /// status 500, because the configured, central or branch organization is missing.
    /// AssignedOrganizationNotFound, by contrast, uses 200.
    /// </summary>
    [ErrorDescription(Code = 11019, Message = "Konfigurasyon içinde tanımlanmış Organizasyon Bulunamadı.",StatusCode = 500)]
    OrganizationConfigNotFound,
     
    [ErrorDescription(Code = 11020, Message = "Merkez Bulanamadı.",StatusCode = 500)]
    CentralOrganizationNotFound,
     
    [ErrorDescription(Code = 11021, Message = "Şube Bulanamadı.",StatusCode = 500)]
    BranchOrganizationNotFound,
     
    [ErrorDescription(Code = 11022, Message = "Tanımlı Merkez Organizasyon Bulanamadı.",StatusCode = 200)]
    AssignedOrganizationNotFound,
     
    [ErrorDescription(Code = 11023, Message = "Paylaşılan Kayıt Bulunamadı", StatusCode = 200)]
    SharedRecordNotFound,
     
    [ErrorDescription(Code = 11024, Message = "Çeviri Bulunamadı", StatusCode = 200)]
    TranslateNotFound,
     
    [ErrorDescription(Code = 11025, Message = "Porsiyon türü için kayıtlı geçmiş bilgisi bulanamadı",StatusCode = 200)]
    ServingTypeHistoryNotFound,
     
    [ErrorDescription(Code = 11026, Message = "Yüklenmiş yazıcı bulanamadı",StatusCode = 200)]
    InstalledPrinterNotFound,
     
    [ErrorDescription(Code = 11027, Message = "Kayıta ait klon bulunamadı.",StatusCode = 200)]
    CloneNotFound,
     
    [ErrorDescription(Code = 11028, Message = "Ana menu grubu bulunamadı.",StatusCode = 200)]
    ParentMenuGroupNotFound,
     
    /// <summary>
    /// NotReadFileConfig (config could not be read from file) carries 500, while
    /// NotReadDatabaseConfig (config could not be read from the database) carries 400.
    /// </summary>
    [ErrorDescription(Code = 11029, Message = "Konfigurasyon bilgileri dosyadan okunamadı.",StatusCode = 500)]
    NotReadFileConfig,
     
    [ErrorDescription(Code = 11030, Message = "Konfigurasyon bilgileri veritabanından okunamadı.",StatusCode = 400)]
    NotReadDatabaseConfig,
     
    [ErrorDescription(Code = 11031, Message = "Kayıt için geçmiş bilgisi bulanamadı",StatusCode = 200)]
    HistoryNotFound,
     
    [ErrorDescription(Code = 11032, Message = "Kayıtlı Firma Bulunamadı.",StatusCode = 200)]
    CompanyNotFound,
        
    [ErrorDescription(Code = 11033, Message = "Kayıtlı Organizasyon Bulunamadı.",StatusCode = 200)]
    OrganizationNotFound,
        
    [ErrorDescription(Code = 11034, Message = "Kayıtlı Firma Bulunamadı.",StatusCode = 200)]
    AddressNotFound,
        
    /// <summary>
    /// ApplicationConfigNotFound is the only member between 11032 and 11086 that reports 404
    /// instead of 200.
    /// </summary>
    [ErrorDescription(Code = 11035, Message = "Kayıtlı Uygulama Yapılandırma Bilgisi Bulunamadı.",StatusCode = 404)]
    ApplicationConfigNotFound,
        
    [ErrorDescription(Code = 11036, Message = "Kayıtlı Kategori Bulunamadı.",StatusCode = 200)]
    CategoryNotFound, 
        
    [ErrorDescription(Code = 11037, Message = "Kayıtlı Ürün Bulunamadı.",StatusCode = 200)]
    ProductNotFound, 
        
    [ErrorDescription(Code = 11038, Message = "Kayıtlı Özellik Grubu Bulunamadı.",StatusCode = 200)]
    FeatureGroupNotFound, 
        
    [ErrorDescription(Code = 11039, Message = "Kayıtlı Özellik bulunamadı.",StatusCode = 200)]
    FeatureNotFound, 

    [ErrorDescription(Code = 11040, Message = "Kayıtlı Porsiyon Bulunamadı.",StatusCode = 200)]
    ServingNotFound, 
    
    [ErrorDescription(Code = 11041, Message = "Kayıtlı Ölçü Birimi Bulunamadı.",StatusCode = 200)]
    MeasureUnitNotFound, 

    [ErrorDescription(Code = 11042, Message = "Kayıtlı Menu Bulunamadı.",StatusCode = 200)]
    MenuNotFound,

    [ErrorDescription(Code = 11043, Message = "Kayıtlı Menu Grubu bulunamadı.",StatusCode = 200)]
    MenuGroupNotFound, 

    [ErrorDescription(Code = 11044, Message = "Kayıtlı Masa bulunamadı.",StatusCode = 200)]
    TableNotFound, 

    [ErrorDescription(Code = 11045, Message = "Kayıtlı Masa Grubu bulunamadı.",StatusCode = 200)]
    TableGroupNotFound, 

    [ErrorDescription(Code = 11046, Message = "Kayıtlı kullanıcı bulunamadı.",StatusCode = 200)]
    UserNotFound, 

    [ErrorDescription(Code = 11047, Message = "Kayıtlı porsiyon türü bulunamadı.",StatusCode = 200)]
    ServingTypeNotFound, 

    [ErrorDescription(Code = 11048, Message = "Kayıtlı ekran bulunamadı.",StatusCode = 200)]
    MonitorNotFound, 

    [ErrorDescription(Code = 11049, Message = "Kayıtlı mutfak bulunamadı.",StatusCode = 200)]
    KitchenNotFound, 

    [ErrorDescription(Code = 11050, Message = "Kayıtlı yazıcı bulunamadı.",StatusCode = 200)]
    PrinterNotFound, 

    [ErrorDescription(Code = 11051, Message = "Kayıtlı uygulama istemcisi bulunamadı.",StatusCode = 200)]
    AppClientNotFound, 

    /// <summary>
    /// OrderStatusNotFound through OrderSourceNotFound and OrderItemStatusNotFound report empty
    /// lookup lists for order statuses, types, sources and item statuses, each with status 200.
    /// </summary>
    [ErrorDescription(Code = 11052, Message = "Sipariş durumları bulunamadı.",StatusCode = 200)]
    OrderStatusNotFound, 

    [ErrorDescription(Code = 11053, Message = "Sipariş türleri bulunamadı.",StatusCode = 200)]
    OrderTypeNotFound, 

    [ErrorDescription(Code = 11054, Message = "Sipariş kaynakları bulunamadı.",StatusCode = 200)]
    OrderSourceNotFound, 

    [ErrorDescription(Code = 11055, Message = "Sipariş ürün durumları bulunamadı.",StatusCode = 200)]
    OrderItemStatusNotFound, 

    [ErrorDescription(Code = 11056, Message = "Sipariş bulunamadı.",StatusCode = 200)]
    OrderNotFound, 

    [ErrorDescription(Code = 11057, Message = "Ödeme bulunamadı.",StatusCode = 200)]
    PaymentNotFound, 

    [ErrorDescription(Code = 11058, Message = "Ödeme yöntemi bulunamadı.",StatusCode = 200)]
    PaymentMethodNotFound, 

    [ErrorDescription(Code = 11059, Message = "Ödeme türü bulunamadı.",StatusCode = 200)]
    PaymentTypeNotFound, 

    [ErrorDescription(Code = 11060, Message = "Gün sonu bulunamadı.",StatusCode = 200)]
    EndOfDayNotFound,

    /// <summary>
    /// EndOfDayNotOpen has Code 11160 but is declared between 11060 and 11061. It means no open
    /// end-of-day exists, which differs from EndOfDayNotFound.
    /// </summary>
    [ErrorDescription(Code = 11160, Message = "Açık gün sonu bulunamadı.",StatusCode = 200)]
    EndOfDayNotOpen,

    [ErrorDescription(Code = 11061, Message = "Sipariş ürünü bulunamadı.",StatusCode = 200)]
    OrderProductNotFound,

    [ErrorDescription(Code = 11062, Message = "Rapor bulunamadı.",StatusCode = 200)]
    ReportNotFound,

    [ErrorDescription(Code = 11063, Message = "Kayıtlı Uygulama Listesi Bulunamadı.",StatusCode = 200)]
    ApplicationNotFound,

    [ErrorDescription(Code = 11064, Message = "Kayıtlı Ülke Listesi Bulunamadı.",StatusCode = 200)]
    CountryNotFound,

    [ErrorDescription(Code = 11065, Message = "Kayıtlı İlçe Listesi Bulunamadı.",StatusCode = 200)]
    ProvinceNotFound,

    [ErrorDescription(Code = 11066, Message = "Kayıtlı Para Birimleri Listesi Bulunamadı.",StatusCode = 200)]
    CurrencyUnitNotFound,

    [ErrorDescription(Code = 11067, Message = "Kayıtlı Dil Listesi Bulunamadı.",StatusCode = 200)]
    LanguageNotFound,

    [ErrorDescription(Code = 11068, Message = "Kurye bulunamadı.",StatusCode = 200)]
    CourierNotFound,

    [ErrorDescription(Code = 11069, Message = "Vergi tanımı bulunamadı.",StatusCode = 200)]
    TaxDefinitionNotFound,

    [ErrorDescription(Code = 11070, Message = "Paket servis bölgesi bulunamadı.",StatusCode = 200)]
    TakeawayAreaNotFound,

    /// <summary>
    /// PrinterClientNotFound, PrinterClientDeviceNotFound and PrinterReportLogNotFound cover a
    /// missing printer server, a missing printer device under it and a missing print request
    /// record.
    /// </summary>
    [ErrorDescription(Code = 11071, Message = "Kayıtlı Yazıcı Sunucusu Bulunamadı.",StatusCode = 200)]
    PrinterClientNotFound,

    [ErrorDescription(Code = 11072, Message = "Kayıtlı Yazıcı Printer Bulunamadı.",StatusCode = 200)]
    PrinterClientDeviceNotFound,

    [ErrorDescription(Code = 11073, Message = "Kayıtlı Yazdırma İsteği Bulunamadı.",StatusCode = 200)]
    PrinterReportLogNotFound,
    
    [ErrorDescription(Code = 11074, Message = "Ödeme aracı bulunamadı.",StatusCode = 200)]
    PaymentToolNotFound,
    
    [ErrorDescription(Code = 11075, Message = "Kurye detayı bulunamadı.",StatusCode = 200)]
    CourierDetailNotFound,
    
    [ErrorDescription(Code = 11076, Message = "Metin verisi bulunamadı.",StatusCode = 200)]
    TextDataNotFound,
    
    /// <summary>
    /// MaterialNotFound through ServingRecipeNotFound (11077–11081) cover raw materials and the
    /// serving and feature recipes built from them, including the recipe item rows.
    /// </summary>
    [ErrorDescription(Code = 11077, Message = "Hammadde verisi bulunamadı.",StatusCode = 200)]
    MaterialNotFound,
    
    [ErrorDescription(Code = 11078, Message = "Özellik reçetesi verisi bulunamadı.",StatusCode = 200)]
    FeatureServingRecipeNotFound,
    
    [ErrorDescription(Code = 11079, Message = "Porsiyon reçetesi öğesi bulunamadı.",StatusCode = 200)]
    ServingRecipeItemNotFound,
    
    [ErrorDescription(Code = 11080, Message = "Özellik reçetesine bağlı hammadde verisi bulunamadı.",StatusCode = 200)]
    FeatureServingRecipeItemNotFound,
    
    [ErrorDescription(Code = 11081, Message = "Porsiyon reçetesi bulunamadı.",StatusCode = 200)]
    ServingRecipeNotFound,
    
    /// <summary>
    /// The ...TransactionNotFound members report no recorded sales, material or payment movements,
    /// with status 200.
    /// </summary>
    [ErrorDescription(Code = 11082, Message = "Satış hareketlerine ait kayıt bulunamadı.",StatusCode = 200)]
    SalesTransactionNotFound,
    
    [ErrorDescription(Code = 11083, Message = "Hammadde hareketlerine ait kayıt bulunamadı.",StatusCode = 200)]
    MaterialTransactionNotFound,
    
    [ErrorDescription(Code = 11084, Message = "Ödeme hareketlerine ait kayıt bulunamadı.",StatusCode = 200)]
    PaymentTransactionNotFound,
    
    [ErrorDescription(Code = 11085, Message = "Ödeme kaynaklarına ait kayıt bulunamadı.",StatusCode = 200)]
    PaymentSourceNotFound,
    
    [ErrorDescription(Code = 11086, Message = "Rapor gruplarına ait kayıt bulunamadı.",StatusCode = 200)]
    ReportGroupNotFound,
    
    /// <summary>
    /// TemplateNotFound reports a missing system-defined report template and carries 400, not the
    /// 200 used by its neighbours.
    /// </summary>
    [ErrorDescription(Code = 11100, Message = "Sistem tanımlı rapor şablon bulunamadı.",StatusCode = 400)]
    TemplateNotFound,

    /// <summary>
    /// CanNotDeleteReceiptReport refuses deletion of the bill and order slip reports.
    /// </summary>
    [ErrorDescription(Code = 11110, Message = "Hesap ve sipariş fişleri silinemez",StatusCode = 400)]
    CanNotDeleteReceiptReport,

    /// <summary>
    /// OrderRemTotalLessThanProdTotal's message says the remaining amount to pay is lower than the
    /// products' total.
    /// </summary>
    [ErrorDescription(Code = 11120, Message = "Kalan ödeme tutarı ürün tutarından düşük",StatusCode = 400)]
    OrderRemTotalLessThanProdTotal,

    /// <summary>
    /// OrderHasPayment asks for the order's payment to be cancelled before the operation can run.
    /// </summary>
    [ErrorDescription(Code = 11130, Message = "Siparişe ait ödeme var. İşlemi gerçekleştirmek için lütfen önce ödeme iptali yapınız",StatusCode = 400)]
    OrderHasPayment,

    /// <summary>
    /// TargetTableRequired through CanNotMoveProductSourceAndTargetTablesAreSame cover moving or
    /// merging order products. A target table must be chosen, the selected products must come from
    /// one order, the target order must be a table order, paid products cannot be moved, and source
    /// and target tables must differ.
    /// </summary>
    [ErrorDescription(Code = 11040, Message = "Hedef masa seçimi zorunlu",StatusCode = 400)]
    TargetTableRequired,

    [ErrorDescription(Code = 11050, Message = "Seçilen ürünler aynı siparişe ait değil",StatusCode = 400)]
    OrderProductsWithDifferentOrder,

    [ErrorDescription(Code = 11060, Message = "Hedef siparişin tipi masa siparişi olmalı",StatusCode = 400)]
    TargetOrderShouldBeServe,

    [ErrorDescription(Code = 11070, Message = "Ödenmiş ürünler için taşıma veya birleştirme yapılamaz",StatusCode = 400)]
    CanNotMovePaidOrderProducts,

    [ErrorDescription(Code = 11071, Message = "Ürünler taşınamaz. Kaynak ve hedef masa aynı",StatusCode = 400)]
    CanNotMoveProductSourceAndTargetTablesAreSame,
        
    /// <summary>
    /// ServingDefaultUpdateFailed, RoleSaveForUserFailed, ClaimSaveForUserFailed and
    /// ApplicationConfigNotDeleted carry status 501. The rest of the 12000 band uses 500 for write
    /// failures and 400 for the two order-state refusals.
    /// </summary>
    [ErrorDescription(Code = 12000, Message = "Porsiyonun varsayılan değeri güncellenemedi.",StatusCode = 501)] 
    ServingDefaultUpdateFailed,
        
    [ErrorDescription(Code = 12001, Message = "Role kullanıcıya eklenemedi.",StatusCode = 501)]
    RoleSaveForUserFailed,
        
    [ErrorDescription(Code = 12002, Message = "Claim kullanıcıya eklenemedi.",StatusCode = 501)]
    ClaimSaveForUserFailed,
        
    /// <summary>
    /// AddressNotAddForOrganization reports that an address could not be linked to an organization.
    /// </summary>
    [ErrorDescription(Code = 12003, Message = "Adres ile organizasyon ilişkilendirilemedi.",StatusCode = 500)]
    AddressNotAddForOrganization,
        
    /// <summary>
    /// CouldNotBeShared, SharedRecordSaveFailed and SharingNotStopped cover sharing a record with
    /// other organizations, adding the shared copies and stopping a share.
    /// </summary>
    [ErrorDescription(Code = 12004, Message = "Kayıt Diğer Organizasyonlarla Paylaşılamadı.",StatusCode = 500)]
    CouldNotBeShared,
        
    [ErrorDescription(Code = 12005, Message = "Paylaşılan Kayıtlar Eklenemedi", StatusCode = 500)]
    SharedRecordSaveFailed,
        
    [ErrorDescription(Code = 12006, Message = "Paylaşım Durdurulamadı.", StatusCode = 500)]
    SharingNotStopped,
        
    [ErrorDescription(Code = 12007, Message = "Organizasyon ataması yapılamadı.",StatusCode = 500)]
    OrganizationCouldNotBeAssigned,
        
    [ErrorDescription(Code = 12008, Message = "Varsayılan seçim kayıt edilemedi",StatusCode = 500)]
    DefaultSelectionNotSaved,
        
    /// <summary>
    /// RecordNotCloned covers the record itself; RecordRelationNotCloned covers its related
    /// records.
    /// </summary>
    [ErrorDescription(Code = 12009, Message = "Kayıt Klonlanamadı.",StatusCode = 500)]
    RecordNotCloned,
        
    [ErrorDescription(Code = 12010, Message = "Kayıt ilişkileri Klonlanamadı",StatusCode = 500)]
    RecordRelationNotCloned,

    /// <summary>
    /// CancelOrderNotUpdate refuses updates to a cancelled order with status 400.
    /// </summary>
    [ErrorDescription(Code = 12011, Message = "İptal edilen sipariş güncellenemez",StatusCode = 400)]
    CancelOrderNotUpdate,

    [ErrorDescription(Code = 12012, Message = "İptal edilen sipariş güncellenemez",StatusCode = 400)]
    CloseOrderNotUpdate,
        
    [ErrorDescription(Code = 12013, Message = "Uygulama yapılandırma bilgisi silinemedi.",StatusCode = 501)]
    ApplicationConfigNotDeleted,

    /// <summary>
    /// Status 405 in the 20000 band marks refusals on protected or system-defined records. This one
    /// rejects deleting a category that still has subcategories until those are deleted first.
    /// </summary>
    [ErrorDescription(Code = 20000, Message = "Alt kategoriye sahip kategoriler silinemez. Lütfen önce alt kategorilerini siliniz.",StatusCode = 405)]
    CategoryDeletePermission,
        
    /// <summary>
    /// MeasureUnitCannotOperation, MenuCannotOperation and MenuGroupCannotOperation refuse any
    /// operation on system-defined measure units or on the default menu and menu group.
    /// </summary>
    [ErrorDescription(Code = 20001, Message = "Sistem tanımlı ölçümlü birimleri ile işlem yapılamaz.",StatusCode = 405)]
    MeasureUnitCannotOperation,
        
    [ErrorDescription(Code = 20002, Message = "Varsayılan tanımlı menü ile işlem yapılamaz.",StatusCode = 405)]
    MenuCannotOperation,
        
    [ErrorDescription(Code = 20003, Message = "Varsayılan tanımlı menü grubu ile işlem yapılamaz.",StatusCode = 405)]
    MenuGroupCannotOperation,
     
    /// <summary>
    /// ServingDefaultNotDelete requires the default flag to move to another serving before this one
    /// can be deleted.
    /// </summary>
    [ErrorDescription(Code = 20004, Message = "Varsayılan tanımlı porsiyon silinemez. Lütfen varsayılan tanımını değiştirin.",StatusCode = 405)]
    ServingDefaultNotDelete,

    /// <summary>
    /// UserNameOrEmailRequired and PasswordIsIncorrect cover login input and carry 400, unlike the
    /// 401 of UserNameOrMailNotFound.
    /// </summary>
    [ErrorDescription(Code = 20005, Message = "Email veya kullanıcı adı bilgisi gönderilnesi zorunludur.",StatusCode = 400)]
    UserNameOrEmailRequired,
        
    [ErrorDescription(Code = 20006, Message = "Hatalı veya yanlış şifre girdiniz.",StatusCode = 400)]
    PasswordIsIncorrect,
    
    [ErrorDescription(Code = 20007, Message = "Alt Menü grubuna sahip menü grupları silinemez. Lütfen önce alt menü gruplarını siliniz.",StatusCode = 405)]
    MenuGroupDeletePermission,
        
    /// <summary>
    /// ApplicationConfigIsIndelible says the application config cannot be deleted and carries 404.
    /// </summary>
    [ErrorDescription(Code = 20008, Message = "Application config silinemez.",StatusCode = 404)]
    ApplicationConfigIsIndelible,

    /// <summary>
    /// The members from here to CannotAssignForCentral encode organization rules. Organization
    /// management can be assigned only to the branch manager role, and choosing managed
    /// organizations is mandatory for that role. Branches take only central organizations, a branch
    /// admin cannot manage a central one, a branch cannot define organizations, and the branch
    /// panel cannot assign for the central organization.
    /// </summary>
    [ErrorDescription(Code = 20009, Message = "Organizasyon yönetimi sadece Şube Yöneticisi Rolüne atanabilir.",StatusCode = 400)]
    ManageOrganizationFailureAssigned,
        
    [ErrorDescription(Code = 20010, Message = "Yönetilicek organizasyonların seçimi şube yöneticisi için zorunludur", StatusCode = 400)]
    ManageOrganizationRequired,
        
    /// <summary>
    /// CompanyIsIndelible refuses deleting a company with status 403.
    /// </summary>
    [ErrorDescription(Code = 20011, Message = "Firma silinemez.", StatusCode = 403)]
    CompanyIsIndelible,
     
    [ErrorDescription(Code = 20012, Message = "Şubelere sadece merkez organizasyonlar atanabilir", StatusCode = 400)]
    OnlyCentralOrganizationAssign,
     
    [ErrorDescription(Code = 20013, Message = "Şube yöneticisi merkez organizasyonu yönetimine atanamaz", StatusCode = 400)]
    BranchAdminNotManageCentral,
        
    [ErrorDescription(Code = 20014, Message = "Şube yeni organizasyon tanımlayamaz", StatusCode = 400)]
    BranchCannotDefineOrganization,

    [ErrorDescription(Code = 20015, Message = "Şube paneli içinde merkez organizasyon için atama yapılamaz", StatusCode = 400)]
    CannotAssignForCentral,
        
    /// <summary>
    /// CentralCannotPull through NotWorkSynchronous cover central–branch record flow. The central
    /// organization cannot pull shared records or be a clone target. A branch needs central
    /// permission to save or clone, cannot act on records downloaded from or owned by the central
    /// organization, and a record that was never cloned cannot sync.
    /// </summary>
    [ErrorDescription(Code = 20016, Message = "Merkez organizasyon paylaşılan kayıtları alamaz.", StatusCode = 403)]
    CentralCannotPull,
        
    [ErrorDescription(Code = 20017, Message = "Merkez organizasyon için kayıtlar klonlanamaz", StatusCode = 400)]
    CentralOrganizationCannotClone,

    [ErrorDescription(Code = 20018, Message = "Varsayılan Çeviri Silinemez.", StatusCode = 405)]
    DefaultTranslateDeletePermission,
        
    [ErrorDescription(Code = 20019, Message = "Şube kayıt işlemleri gerçekleştiremez. İşlem yapılabilmesi için merkez izni gereklidir.", StatusCode = 400)]
    BranchCannotProcessInApi,
        
    [ErrorDescription(Code = 20020, Message = "Şube merkezden indirilen kayıtlar ile işlem gerçekleştiremez.", StatusCode = 400)]
    BranchCannotProcessCentralRecord,
        
    [ErrorDescription(Code = 20021, Message = "Kayıt klonlanamaz. İşlem yapılabilmesi için merkez izni gereklidir.", StatusCode = 400)]
    CannotClonedCentralApi,

    [ErrorDescription(Code = 20022, Message = "Şube merkez kayıtları ile işlem gerçekleştiremez.", StatusCode = 400)]
    CannotProcessCentralRecord,

    [ErrorDescription(Code = 20023, Message = "Klonlanmamış kayıt senkron çalışamaz", StatusCode = 400)]
    NotWorkSynchronous,
        
    /// <summary>
    /// ServingTypeDefinedNotDelete protects system-defined serving types from deletion.
    /// </summary>
    [ErrorDescription(Code = 20024, Message = "Sistem tanımlı porsiyon türü silinemez.",StatusCode = 405)]
    ServingTypeDefinedNotDelete,

    /// <summary>
    /// EmployeeRoleRequired allows only staff roles to be defined and carries 404.
    /// </summary>
    [ErrorDescription(Code = 20025, Message = "Sadece personel rolleri tanımlabilir.",StatusCode = 404)]
    EmployeeRoleRequired,

    /// <summary>
    /// OrderNotMove refuses moving a bill whose payment has started.
    /// </summary>
    [ErrorDescription(Code = 20026, Message = "Ödeme işlemi başlatılan adisyon taşınamaz",StatusCode = 400)]
    OrderNotMove,

    /// <summary>
    /// AvailableOpenDay refuses starting a day while one is still open; NotStartDay below refuses
    /// taking orders before a day is started.
    /// </summary>
    [ErrorDescription(Code = 20027, Message = "Açık durumda gün varken, yeni gün başlatılamaz",StatusCode = 400)]
    AvailableOpenDay,

    /// <summary>
    /// OrderNotCanceled blocks cancelling a paid order; UnderpaidOrderClosed blocks closing an
    /// order that is not fully paid.
    /// </summary>
    [ErrorDescription(Code = 20028, Message = "Ödeme alınan sipariş iptal edilemez",StatusCode = 400)]
    OrderNotCanceled,

    [ErrorDescription(Code = 20029, Message = "Ödemesi alınmayan sipariş kapatılamaz. Lütfen ödemeyi alınız",StatusCode = 400)]
    UnderpaidOrderClosed,

    [ErrorDescription(Code = 20030, Message = "Gün başlatmadan sipariş alınamaz.Lütfen gün başlangıcı yapınız.",StatusCode = 400)]
    NotStartDay,

    /// <summary>
    /// OrderItemsStatusError refuses adding products to an order already handed to a courier or
    /// closed, and carries 404.
    /// </summary>
    [ErrorDescription(Code = 20031, Message = "Kuryeye verilen veya kapatılan siparişe ürün eklenemez",StatusCode = 404)]
    OrderItemsStatusError,
        
    /// <summary>
    /// OnlyPacketOrderUpdate and DeliveredOrderNotUpdate restrict updates to packet orders that are
    /// not yet delivered.
    /// </summary>
    [ErrorDescription(Code = 20032, Message = "Sadece paket siparişler güncellenebilir.",StatusCode = 400)]
    OnlyPacketOrderUpdate,
        
    [ErrorDescription(Code = 20033, Message = "Teslim edilen sipariş güncellenemez",StatusCode = 400)]
    DeliveredOrderNotUpdate,
     
        
    /// <summary>
    /// TableGroupNameConflict is the table-group case of a name clash. NameAlreadyExists covers
    /// stored names in general, and MultipleRequestNameAlreadyExists covers the same name repeated
    /// within one request.
    /// </summary>
    [ErrorDescription(Code = 20034, Message = "Var olan isimde kayıtlı bir masa grubu vardır. Lütfen farklı isim kullanınız.",StatusCode = 400)]
    TableGroupNameConflict,
    
    /// <summary>
    /// PaidMoreThanRemaining limits only non-cash payment methods to the remaining amount. For
    /// example, with 50 left on the bill, a 60 card payment matches this message, while the message
    /// places no such limit on cash.
    /// </summary>
    [ErrorDescription(Code = 20035, Message = "Nakit dışındaki ödeme yöntemlerinde kalan hesap tutarından fazlası alınamaz. Lütfen işleminizi kontrol ediniz.",StatusCode = 400)]
    PaidMoreThanRemaining,

    /// <summary>
    /// OtherCourierOrder stops a courier from taking packet orders held by another courier until
    /// that courier releases them.
    /// </summary>
    [ErrorDescription(Code = 20036, Message = "Diğer kuryelerin paket siparişleri üzerinize alamazsınız.Lütfen siparişi diğer kurye bıraktıktan sonra tekrar deneyiniz.",StatusCode = 400)]
    OtherCourierOrder,

    [ErrorDescription(Code = 20037, Message = "Sistem tanımlı ödeme yöntemleri ile işlem yapılamaz.",StatusCode = 405)]
    PaymentMethodCannotOperation,
    
    /// <summary>
    /// UndeliveredCannotBeRepayment and NotPacketOrder require orders to be delivered and to be
    /// packet orders before the operation proceeds.
    /// </summary>
    [ErrorDescription(Code = 20038, Message = "Teslim edilmeyen siparişler işlem yapılamaz. Lütfen siparişlerin durumunu kontrol ediniz.",StatusCode = 400)]
    UndeliveredCannotBeRepayment,
    
    [ErrorDescription(Code = 20039, Message = "Sadece paket siparişler ile işlem yapılabilir. Lütfen siparişlerinizin tipini kontrol ediniz.",StatusCode = 400)]
    NotPacketOrder,
        
        /// <summary>
        /// LesThanMinPrice states that a packet order's product total must not fall below the
        /// minimum set on the customer's address. For example, items totalling 80 against an
        /// address minimum of 100 fall below it.
        /// </summary>
        [ErrorDescription(Code = 20040, Message = "Paket siparişe eklenen ürünlerin toplam fiyatı, müşteri adresine atanan minimum fiyat tutardan aşağıda olamaz.",StatusCode = 400)]
    LesThanMinPrice,

    [ErrorDescription(Code = 20041, Message = "Kurulum sırasında dil listesi veritabanına kaydedilemedi.",StatusCode = 500)]
    LanguageSeedError,
    
    /// <summary>
    /// AuthorizationError and ClaimNotFound use 403. TokenNotFound, TokenIsInvalid, UserIsBlocked,
    /// TokenIsExpired and SecurityStampNotFound use 401, while SecurityStampUpdateError uses 500.
    /// </summary>
    [ErrorDescription(Code = 20042, Message = "Yetkilendirme Hatası",StatusCode = 403)]
    AuthorizationError,

    [ErrorDescription(Code = 20043, Message = "Claim bilgisi bulunmuyor",StatusCode = 403)]
    ClaimNotFound,

    [ErrorDescription(Code = 20044, Message = "Header içinde token bilgisi bulunmuyor",StatusCode = 401)]
    TokenNotFound,

    [ErrorDescription(Code = 20045, Message = "Kullanıcı güvenlik mührü yenilenemedi.",StatusCode = 500)]
    SecurityStampUpdateError,

    [ErrorDescription(Code = 20046, Message = "Token geçersiz",StatusCode = 401)]
    TokenIsInvalid,

    [ErrorDescription(Code = 20047, Message = "Kullanıcı hesabı engellendi",StatusCode = 401)]
    UserIsBlocked,

    [ErrorDescription(Code = 20048, Message = "Token süresi doldu",StatusCode = 401)]
    TokenIsExpired,

    [ErrorDescription(Code = 20049, Message = "Var olan isimde bir kayıt var. Lütfen farklı isim kullanınız.",StatusCode = 400)]
    NameAlreadyExists,

    [ErrorDescription(Code = 20050, Message = "Aynı isimde birden fazla kayıt isteği gönderdiniz. Lütfen farklı isim kullanınız.",StatusCode = 400)]
    MultipleRequestNameAlreadyExists,

    /// <summary>
    /// PaymentProcessStarted blocks cancelling or giving items free on a paid order. The next two
    /// members block repeating a cancel or a free mark on the same product.
    /// </summary>
    [ErrorDescription(Code = 20051, Message = "Ödeme alınan siparişte iptal ve ikram işlemi yapılamaz.",StatusCode = 400)]
    PaymentProcessStarted,

    [ErrorDescription(Code = 20052, Message = "İptal edilmiş ürün tekrar iptal edilemez.",StatusCode = 400)]
    OrderProductCancelStatusProcessed,

    [ErrorDescription(Code = 20053, Message = "İkram edilmiş ürün tekrar ikram edilemez.",StatusCode = 400)]
    OrderProductFreeStatusProcessed,

    /// <summary>
    /// KeyAlreadyExists requires a key value not already used by another record.
    /// </summary>
    [ErrorDescription(Code = 20060, Message = "Var olan anahtar değere sahip bir kayıt var. Lütfen farklı anahtar değer kullanınız.",StatusCode = 400)]
    KeyAlreadyExists,

    /// <summary>
    /// StockReceiptNotFound carries 404, unlike the 200 most 11000-band not-found members use.
    /// </summary>
    [ErrorDescription(Code = 20070, Message = "Stok fişi bulunamadı.",StatusCode = 404)]
    StockReceiptNotFound,

    /// <summary>
    /// StockReceiptAlreadyProcessed and StockReceiptNotProcessed carry opposite messages, with codes
    /// 20071 and 20072.
    /// </summary>
    [ErrorDescription(Code = 20071, Message = "Stok fişi entegre edilmiş.",StatusCode = 400)]
    StockReceiptAlreadyProcessed,

    [ErrorDescription(Code = 20072, Message = "Stok fişi entegre edilmemiş.",StatusCode = 400)]
    StockReceiptNotProcessed,

    /// <summary>
    /// StockMeasureUnitNotDefined requires a stock measure unit to be set. The next member forbids
    /// listing the same product or raw material twice on a counting (adjustment) stock receipt.
    /// </summary>
    [ErrorDescription(Code = 20073, Message = "Stok ölçü birimi tanımlı değil.",StatusCode = 400)]
    StockMeasureUnitNotDefined,

    [ErrorDescription(Code = 20074, Message = "Sayım fişinde mükerrer ürün veya ham madde eklenmesine izin verilmiyor",StatusCode = 400)]
    DuplicateItemNotAllowedOnAdjustmentStockReceipt,

    /// <summary>
    /// OrderStatusInvalid rejects the operation for orders that are cancelled, closed or delivered.
    /// </summary>
    [ErrorDescription(Code = 20075, Message = "İptal edilmiş, kapanmış veya teslim edilmiş sipariş için bu işleme izin verilmez!",StatusCode = 400)]
    OrderStatusInvalid,

    /// <summary>
    /// RemIsGreaterThanProductTotal's message covers moving products whose total exceeds the source
    /// order's remaining amount. For example, moving items worth 150 out of an order with 100 left
    /// to pay matches it.
    /// </summary>
    [ErrorDescription(Code = 20076, Message = "Taşınmaya çalışılan ürünlerin toplam tutarı, kaynak siparişin kalan ödeme tutarından büyük",StatusCode = 400)]
    RemIsGreaterThanProductTotal,

    /// <summary>
    /// NotMoveNoRemainingPaymentButOpenOrder asks for a fully paid but still open order to be
    /// closed rather than moved.
    /// </summary>
    [ErrorDescription(Code = 20077, Message = "Ödemesi alınmış ancak kapatılmamış sipariş taşınamaz. Lütfen siparişi kapatınız",StatusCode = 400)]
    NotMoveNoRemainingPaymentButOpenOrder,

    /// <summary>
    /// The 30000 licence band uses 400 for device and key problems, 404 for a missing licence and
    /// 403 from 30100 up. This one means the device is not registered under the licence.
    /// </summary>
    [ErrorDescription(Code = 30000,Message = "Cihaz lisansa kayıtlı değil. Lütfen cihazınızın lisanslama işlemini yapınız.",StatusCode = 400)]
    DeviceNotRegisteredLicence,

    /// <summary>
    /// DeviceNotLimitedLicence means all device slots are used, and LicenceConflict means an
    /// existing key was added again. LicenceConfigNotEquals says updated settings do not match the
    /// stored licence and asks for delete and re-add.
    /// </summary>
    [ErrorDescription(Code = 30001, Message = "Lisans kullanabileceğiniz cihaz haklarınız dolmuştur. Lütfen yeni cihaz hakkı satın alınız veya var olan bir cihaz hakkınıza kayıt olunuz.", StatusCode = 400)]
    DeviceNotLimitedLicence,

    [ErrorDescription(Code = 30002, Message = "Var olan lisans anahtarı tekrar eklenemez. Lütfen anahtarınız ile güncelleştirme yapınız veya yeni anahtar ile deneyiniz.", StatusCode = 400)]
    LicenceConflict,

    [ErrorDescription(Code = 30003, Message = "Kayıtlı Lisans Bulunamadı.",StatusCode = 404)]
    LicenceNotFound,

    [ErrorDescription(Code = 30004, Message = "Güncellenen lisans ayarları eski lisans bilgisi ile eşleşmiyor. Lütfen lisansı silerek yeniden ekleyiniz.",StatusCode = 400)]
    LicenceConfigNotEquals,
        
    /// <summary>
    /// The LicenseService... members (30005–30011) report failures when talking to the licence
    /// service: a missing token, licence details or client, and failed update, add or delete of app
    /// licence clients.
    /// </summary>
    [ErrorDescription(Code = 30005, Message = "Lisans servisi Token Bulunamadı",StatusCode = 400)]
    LicenseServiceTokenNotFound,
        
    [ErrorDescription(Code = 30006, Message = "Lisans servisi lisans detayları bulunamadı.",StatusCode = 400)]
    LicenseServiceLicenseDetailNotFound,
        
    [ErrorDescription(Code = 30007, Message = "Lisans servisi lisans client bulunamadı.",StatusCode = 400)]
    LicenseServiceAppLicenseClientNotFound,
        
    [ErrorDescription(Code = 30008, Message = "Lisans servisi app license güncelleme işlemi başarısız.",StatusCode = 400)]
    LicenseServiceAppLicenseUpdateFailed,
        
    [ErrorDescription(Code = 30009, Message = "Lisans servisi app lisans client ekleme işlemi başarısız.",StatusCode = 400)]
    LicenseServiceAppLicenseClientAddFailed,
        
    [ErrorDescription(Code = 30010, Message = "Lisans servisi app lisans client güncelleme işlemi başarısız.",StatusCode = 400)]
    LicenseServiceAppLicenseClientUpdateFailed,
        
    [ErrorDescription(Code = 30011, Message = "Lisans servisi app lisans client silme işlemi başarısız.",StatusCode = 400)]
    LicenseServiceAppLicenseClientDeleteFailed,
        
    /// <summary>
    /// LicenceAlreadyUsed, LicenceExpired and LicenceAppInvalid carry 403, covering a key used by
    /// another installation or branch, an expired key and an invalid application.
    /// </summary>
    [ErrorDescription(Code = 30100, Message = "Lisans anahtarı farklı bir kurulum ve/veya şube tarafından kullanılıyor",StatusCode = 403)]
    LicenceAlreadyUsed,
        
    [ErrorDescription(Code = 30110, Message = "Lisans anahtarı zaman aşımına uğramış",StatusCode = 403)]
    LicenceExpired,
        
    [ErrorDescription(Code = 30120, Message = "Geçersiz bir uygulama ile işlem yapmaya çalışıyorsunuz",StatusCode = 403)]
    LicenceAppInvalid,

    /// <summary>
    /// Declared after the licence members but numbered 20078–20085, continuing the 20000 band. This
    /// one says central organization records can be defined only through the central service.
    /// </summary>
    [ErrorDescription(Code = 20078, Message = "Merkez organizasyon kayıtları sadece merkez servis üzerinden tanımlanabilir.", StatusCode = 400)]
    GlobalDefineNotBelongThisApi,

    /// <summary>
    /// NotSuitable rejects a chosen measure unit that is not compatible with the stock measure
    /// unit.
    /// </summary>
    [ErrorDescription(Code = 20079, Message = "Seçilen ölçü birimi stok ölçü birimi ile uyumlu değil.", StatusCode = 400)]
    NotSuitable,

    /// <summary>
    /// YouCanNotMoveProductOnWaitingSelection blocks moving products still waiting for a selection.
    /// MoveOrderOnlyRemainingPriceIsZero allows moving only orders whose remaining amount is zero.
    /// </summary>
    [ErrorDescription(Code = 20080, Message = "Seçim bekleyen ürünler taşınamaz.", StatusCode = 400)]
    YouCanNotMoveProductOnWaitingSelection,

    [ErrorDescription(Code = 20081, Message = "Sadece kalan ödeme tutarı sıfır olan siparişler taşınabilir.", StatusCode = 400)]
    MoveOrderOnlyRemainingPriceIsZero,

    /// <summary>
    /// NotEndOfDayReport rejects using the report as an end-of-day report.
    /// </summary>
    [ErrorDescription(Code = 20082, Message = "Rapor gün sonu raporu olarak kullanılamaz.", StatusCode = 400)]
    NotEndOfDayReport,

    [ErrorDescription(Code = 20083, Message = "Kullanıcı güvenlik mührü bulunamadı.", StatusCode = 401)]
    SecurityStampNotFound,

    /// <summary>
    /// CLIENT_NOT_NULL and CLIENT_LOGOUT_ERROR use upper snake case unlike the other members. They
    /// report that a client record for the session could not be created or its session could not be
    /// closed, both with 500.
    /// </summary>
    [ErrorDescription(Code = 20084, Message = "Oturum için istemci kaydı oluşturulamadı.", StatusCode = 500)]
    CLIENT_NOT_NULL,

    [ErrorDescription(Code = 20085, Message = "İstemci oturumu kapatılamadı.", StatusCode = 500)]
    CLIENT_LOGOUT_ERROR,
}
