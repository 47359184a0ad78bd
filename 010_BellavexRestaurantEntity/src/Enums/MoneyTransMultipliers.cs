/*
 * Values are signs: Income 1, Expense -1 and Deleted 0.
 */
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Entity.Enums
{
    public enum MoneyTransMultipliers
    {
        Deleted = 0,
        Expense = -1,
        Income = 1,
    }
}
