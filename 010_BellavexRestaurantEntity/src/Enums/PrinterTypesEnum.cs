/*
 * Two printer roles, order and bill, spaced by tens at 10 and 20.
 */
namespace Bellavex.Restaurant.Entity.Enums
{
    public enum PrinterTypesEnum
    {
        Order=10,
        Bill=20,
    }
}
