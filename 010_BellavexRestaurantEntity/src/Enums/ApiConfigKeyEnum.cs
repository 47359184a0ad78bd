/*
 * Keys with fixed int values that name three system-defined ids.
 */
namespace Bellavex.Restaurant.Entity.Enums
{
    public enum ApiConfigKeyEnum : int
    {
        SystemDefinedCentralId = 0,
        SystemDefinedBranchId = 1,
        SystemDefinedCompanyId = 2
    }
}
