using Bellavex.Restaurant.Data.Seed.Schema;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    /// <summary>
    /// The roles of RoleEnum, in its order so that the seeded ids equal the enum values, each with the rank of
    /// RoleScoreEnum and its authority claims (ids of AuthorityClaimDataSet, four per subject: View, Add, Edit, Delete).
    /// </summary>
    public class RoleDataSet
    {
        private static readonly List<int> AllClaims = Enumerable.Range(1, 88).ToList();
        private static readonly List<int> ViewClaims = Enumerable.Range(0, 22).Select(subject => subject * 4 + 1).ToList();

        public List<RoleSeedSchema> DataSet { get; set; } = new()
        {
            new RoleSeedSchema { Name = nameof(RoleEnum.CentralOfficeAdmin), RoleScore = (int)RoleScoreEnum.CentralOfficeAdmin, MultipleOrganization = true, RoleClaims = AllClaims },
            new RoleSeedSchema { Name = nameof(RoleEnum.BranchOfficeAdmin), RoleScore = (int)RoleScoreEnum.BranchOfficeAdmin, BranchRole = true, RoleClaims = AllClaims },
            new RoleSeedSchema { Name = nameof(RoleEnum.Admin), RoleScore = (int)RoleScoreEnum.Admin, BranchRole = true, RoleClaims = AllClaims },
            // Payment (69-72) is the cashier's own work; everything else is read only.
            new RoleSeedSchema { Name = nameof(RoleEnum.Cashier), RoleScore = (int)RoleScoreEnum.Cashier, BranchRole = true, RoleClaims = ViewClaims.Union(new[] { 70, 71, 72 }).ToList() },
            new RoleSeedSchema { Name = nameof(RoleEnum.Waiter), RoleScore = (int)RoleScoreEnum.Waiter, BranchRole = true, RoleClaims = ViewClaims },
            // Address (73), payment (69) and takeaway area (85) views are what a courier's deliveries need.
            new RoleSeedSchema { Name = nameof(RoleEnum.Courier), RoleScore = (int)RoleScoreEnum.Courier, BranchRole = true, RoleClaims = new List<int> { 69, 73, 85 } },
            // Address (73-76): the customer's own addresses; any claim also lets the customer through the
            // every-user policies (log out, own profile), which require an Authority claim.
            new RoleSeedSchema { Name = nameof(RoleEnum.Customer), RoleScore = (int)RoleScoreEnum.Customer, RoleClaims = new List<int> { 73, 74, 75, 76 } },
        };
    }
}
