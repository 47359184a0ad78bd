/*
 * User roles numbered 1 to 7; RoleScoreEnum gives a score under each same name.
 */
using System.Text.Json;

namespace Bellavex.Restaurant.Entity.Enums
{
    public  enum RoleEnum
    {
        CentralOfficeAdmin= 1,
        BranchOfficeAdmin = 2,
        Admin = 3,
        Cashier = 4,
        Waiter = 5,
        Courier = 6,
        Customer = 7
    }
}
