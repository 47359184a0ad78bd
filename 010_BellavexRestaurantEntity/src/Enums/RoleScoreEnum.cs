/*
 * Score for each RoleEnum name, falling in RoleEnum order from 1000 for CentralOfficeAdmin to 100
 * for Customer.
 */
namespace Bellavex.Restaurant.Entity.Enums
{
    public enum RoleScoreEnum
    {
        CentralOfficeAdmin = 1000 ,
        BranchOfficeAdmin =  800,
        Admin            =   600,
        Cashier         =    400,
        Waiter          =    300,
        Courier         =    200,
        Customer         =   100
    }
}
