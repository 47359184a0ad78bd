/*
 * Links a product to a printer using a pair of ids and their navigation properties.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ProductPrinter
    {
        public int ProductId { get; set; }
        public int PrinterId { get; set; }
        public Product Product { get; set; }
        public Printer Printer { get; set; }
    }
}
