/*
 * Three reprint choices for a moved order, with Ask set at 10.
 */
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Entity.Enums
{
    public enum MovedOrderReprintModes
    {
        Never = 0,
        Always = 1,
        Ask = 10
    }
}
