/*
 * Permission claim ids used by authorization. Ids 1 to 88 are the seeded claims. The names after
 * them are aliases, so controllers can name a permission in their own way while the same id is
 * stored. Because aliases share values with seeded members, comparisons and casts work by number.
 * Turning a value back into a name can yield any one of the names that share it.
 */
namespace Bellavex.Restaurant.Entity.Enums
{
    public enum AuthorityClaimEnum : int
    {
        /// <summary>
        /// Each resource takes four ids in a row, in the order View, Add, Edit, Delete, so id = 4 ×
        /// (the resource's position, counting from 0) + 1 to 4. For Table, the eleventh resource,
        /// Edit is 4 × 10 + 3 = 43. Inserting a resource in the middle would shift every later id
        /// away from its seeded claim.
        /// </summary>
        OrganizationView = 1,
        OrganizationAdd = 2,
        OrganizationEdit = 3,
        OrganizationDelete = 4,

        CompanyView = 5,
        CompanyAdd = 6,
        CompanyEdit = 7,
        CompanyDelete = 8,

        CategoryView = 9,
        CategoryAdd = 10,
        CategoryEdit = 11,
        CategoryDelete = 12,

        FeatureGroupView = 13,
        FeatureGroupAdd = 14,
        FeatureGroupEdit = 15,
        FeatureGroupDelete = 16,

        FeatureView = 17,
        FeatureAdd = 18,
        FeatureEdit = 19,
        FeatureDelete = 20,

        MeasureUnitView = 21,
        MeasureUnitAdd = 22,
        MeasureUnitEdit = 23,
        MeasureUnitDelete = 24,

        MenuView = 25,
        MenuAdd = 26,
        MenuEdit = 27,
        MenuDelete = 28,

        MenuGroupView = 29,
        MenuGroupAdd = 30,
        MenuGroupEdit = 31,
        MenuGroupDelete = 32,

        ProductView = 33,
        ProductAdd = 34,
        ProductEdit = 35,
        ProductDelete = 36,

        ServingView = 37,
        ServingAdd = 38,
        ServingEdit = 39,
        ServingDelete = 40,

        TableView = 41,
        TableAdd = 42,
        TableEdit = 43,
        TableDelete = 44,

        TableGroupView = 45,
        TableGroupAdd = 46,
        TableGroupEdit = 47,
        TableGroupDelete = 48,

        UserView = 49,
        UserAdd = 50,
        UserEdit = 51,
        UserDelete = 52,

        ServingTypeView = 53,
        ServingTypeAdd = 54,
        ServingTypeEdit = 55,
        ServingTypeDelete = 56,

        MonitorView = 57,
        MonitorAdd = 58,
        MonitorEdit = 59,
        MonitorDelete = 60,

        KitchenView = 61,
        KitchenAdd = 62,
        KitchenEdit = 63,
        KitchenDelete = 64,

        PrinterView = 65,
        PrinterAdd = 66,
        PrinterEdit = 67,
        PrinterDelete = 68,

        PaymentView = 69,
        PaymentAdd = 70,
        PaymentEdit = 71,
        PaymentDelete = 72,

        AddressView = 73,
        AddressAdd = 74,
        AddressEdit = 75,
        AddressDelete = 76,

        ApplicationView = 77,
        ApplicationAdd = 78,
        ApplicationEdit = 79,
        ApplicationDelete = 80,

        TaxDefinitionView = 81,
        TaxDefinitionAdd = 82,
        TaxDefinitionEdit = 83,
        TaxDefinitionDelete = 84,

        TakeawayAreaView = 85,
        TakeawayAreaAdd = 86,
        TakeawayAreaEdit = 87,
        TakeawayAreaDelete = 88,

        // Names the 008 controllers use. 0 is never checked by PolicyAuthorizeFilter, so the role set of the
        // action's policy alone decides. The generic Read, Update, Addition and Delete name no resource and the
        // filter can only match one claim id, so they are 0 too (a refresh token carries no Authority claims at
        // all); BellavexAuthority has no seeded claim. Every other name takes the seeded claim of the same meaning.
        None = 0,
        /// <summary>
        /// Eight names share 0, so ToString or Enum.GetName on 0 may return any of them.
        /// Enum.GetValues lists 0 once per name, and a switch cannot have cases for two of these
        /// names.
        /// </summary>
        NoAuth = 0,
        CheckAllClaims = 0,
        Read = 0,
        Update = 0,
        Addition = 0,
        Delete = 0,
        BellavexAuthority = 0,

        /// <summary>
        /// Each alias is set from a seeded member's name rather than a literal, so it follows that
        /// member if the member's id changes. For example, Admin_TableEdit equals TableEdit, which
        /// is 43. Category, TableGroup, User, Kitchen, Address and Application have no alias at
        /// all.
        /// </summary>
        OrganizationGetAll = OrganizationView,
        OrganizationUpdate = OrganizationEdit,
        Company = CompanyView,
        CompanyManagement = CompanyEdit,
        FeatureGroupRead = FeatureGroupView,
        FeatureGroupCreate = FeatureGroupAdd,
        FeatureGroupUpdate = FeatureGroupEdit,
        FeatureRead = FeatureView,
        FeatureCreate = FeatureAdd,
        FeatureUpdate = FeatureEdit,
        MeasureUnitRead = MeasureUnitView,
        MeasureUnitCreate = MeasureUnitAdd,
        MeasureUnitUpdate = MeasureUnitEdit,
        CanViewMenus = MenuView,
        CanAddMenu = MenuAdd,
        CanEditMenus = MenuEdit,
        CanDeleteMenu = MenuDelete,
        CanViewMenuGroups = MenuGroupView,
        CanAddMenuGroup = MenuGroupAdd,
        CanEditMenuGroups = MenuGroupEdit,
        CanDeleteMenuGroup = MenuGroupDelete,
        PrdGetProduct = ProductView,
        PrdAddProduct = ProductAdd,
        PrdUpdateProduct = ProductEdit,
        PrdDeleteProduct = ProductDelete,
        /// <summary>
        /// ServingManagement resolves to the View claim 37, not Edit, so any action named by it
        /// matches the serving view claim.
        /// </summary>
        ServingManagement = ServingView,
        Admin_TableView = TableView,
        Admin_TableCreate = TableAdd,
        Admin_TableEdit = TableEdit,
        Admin_TableDelete = TableDelete,
        ServingTypes_View = ServingTypeView,
        ServingTypes_Add = ServingTypeAdd,
        ServingTypes_Update = ServingTypeEdit,
        ServingTypes_Delete = ServingTypeDelete,
        MonitorViewer = MonitorView,
        MonitorCreate = MonitorAdd,
        MonitorUpdate = MonitorEdit,
        OrgGetPrinter = PrinterView,
        OrgAddPrinter = PrinterAdd,
        OrgUpdatePrinter = PrinterEdit,
        /// <summary>
        /// The payment-type names map onto the Payment claims 69 and 70. No alias reaches
        /// PaymentEdit or PaymentDelete.
        /// </summary>
        PaymentTypeGetAll = PaymentView,
        PaymentTypeAdd = PaymentAdd,
        TaxGet = TaxDefinitionView,
        TaxCreate = TaxDefinitionAdd,
        TaxUpdate = TaxDefinitionEdit,
        TakeawayAreaGet = TakeawayAreaView,
        TakeawayAreaCreate = TakeawayAreaAdd,
        TakeawayAreaUpdate = TakeawayAreaEdit


    }
}
