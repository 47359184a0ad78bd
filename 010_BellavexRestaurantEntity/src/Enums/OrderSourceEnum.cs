/*
 * Order origins numbered 1 to 5: table, phone, web and two named sources.
 */
namespace Bellavex.Restaurant.Entity.Enums
{
    public enum OrderSourceEnum
    {
        Table = 1,
        Phone = 2,
        Web = 3,
        YemekSepeti = 4,
        Getir = 5,
    }
}
