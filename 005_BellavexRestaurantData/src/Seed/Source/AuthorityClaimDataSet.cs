/*
 * Defines the authority claims to seed: 22 areas, each with four actions (View, Add, Edit,
 * Delete), which gives Ids 1 to 88. Every claim has ClaimType "Authority", and its Claim string is
 * the area name followed by the action. The list is an instance property, so each new
 * AuthorityClaimDataSet builds its own copy instead of sharing one static list.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    /// <summary>
    /// The class is internal, so only code in the same assembly can create it and read DataSet.
    /// </summary>
    internal class AuthorityClaimDataSet
    {
        /// <summary>
        /// Ids follow a fixed pattern. For the area at zero-based position n, View is 4n+1, Add is
        /// 4n+2, Edit is 4n+3 and Delete is 4n+4. For example, Product is at position 8, so its
        /// claims are 33 to 36, and TakeawayArea at position 21 gets 85 to 88. A new area added at
        /// the end would take 89 to 92 to keep this pattern. Ids must stay unique, because two
        /// entries with the same Id would clash as seeded records. The setter lets a caller swap
        /// the whole list after it is built.
        /// </summary>
        public List<AuthorityClaim> DataSet { get; set; } = new()
        {
            new AuthorityClaim(){ Id = 1, Claim = "OrganizationView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 2, Claim = "OrganizationAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 3, Claim = "OrganizationEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 4, Claim = "OrganizationDelete", ClaimType ="Authority"},
            
            new AuthorityClaim(){ Id = 5, Claim = "CompanyView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 6, Claim = "CompanyAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 7, Claim = "CompanyEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 8, Claim = "CompanyDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 9, Claim = "CategoryView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 10, Claim = "CategoryAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 11, Claim = "CategoryEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 12, Claim = "CategoryDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 13, Claim = "FeatureGroupView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 14, Claim = "FeatureGroupAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 15, Claim = "FeatureGroupEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 16, Claim = "FeatureGroupDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 17, Claim = "FeatureView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 18, Claim = "FeatureAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 19, Claim = "FeatureEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 20, Claim = "FeatureDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 21, Claim = "MeasureUnitView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 22, Claim = "MeasureUnitAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 23, Claim = "MeasureUnitEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 24, Claim = "MeasureUnitDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 25, Claim = "MenuView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 26, Claim = "MenuAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 27, Claim = "MenuEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 28, Claim = "MenuDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 29, Claim = "MenuGroupView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 30, Claim = "MenuGroupAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 31, Claim = "MenuGroupEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 32, Claim = "MenuGroupDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 33, Claim = "ProductView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 34, Claim = "ProductAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 35, Claim = "ProductEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 36, Claim = "ProductDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 37, Claim = "ServingView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 38, Claim = "ServingAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 39, Claim = "ServingEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 40, Claim = "ServingDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 41, Claim = "TableView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 42, Claim = "TableAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 43, Claim = "TableEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 44, Claim = "TableDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 45, Claim = "TableGroupView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 46, Claim = "TableGroupAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 47, Claim = "TableGroupEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 48, Claim = "TableGroupDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 49, Claim = "UserView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 50, Claim = "UserAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 51, Claim = "UserEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 52, Claim = "UserDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 53, Claim = "ServingTypeView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 54, Claim = "ServingTypeAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 55, Claim = "ServingTypeEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 56, Claim = "ServingTypeDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 57, Claim = "MonitorView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 58, Claim = "MonitorAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 59, Claim = "MonitorEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 60, Claim = "MonitorDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 61, Claim = "KitchenView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 62, Claim = "KitchenAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 63, Claim = "KitchenEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 64, Claim = "KitchenDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 65, Claim = "PrinterView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 66, Claim = "PrinterAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 67, Claim = "PrinterEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 68, Claim = "PrinterDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 69, Claim = "PaymentView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 70, Claim = "PaymentAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 71, Claim = "PaymentEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 72, Claim = "PaymentDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 73, Claim = "AddressView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 74, Claim = "AddressAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 75, Claim = "AddressEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 76, Claim = "AddressDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 77, Claim = "ApplicationView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 78, Claim = "ApplicationAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 79, Claim = "ApplicationEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 80, Claim = "ApplicationDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 81, Claim = "TaxDefinitionView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 82, Claim = "TaxDefinitionAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 83, Claim = "TaxDefinitionEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 84, Claim = "TaxDefinitionDelete", ClaimType ="Authority"},

            new AuthorityClaim(){ Id = 85, Claim = "TakeawayAreaView", ClaimType = "Authority"},
            new AuthorityClaim(){ Id = 86, Claim = "TakeawayAreaAdd", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 87, Claim = "TakeawayAreaEdit", ClaimType ="Authority"},
            new AuthorityClaim(){ Id = 88, Claim = "TakeawayAreaDelete", ClaimType ="Authority"},
        };
    }
}
