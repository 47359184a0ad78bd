/*
 * Keeps a shared, static list of order sources that is built once by the static constructor
 * through Generate. DataSet exposes that list, and GetById searches it by Id, returning null for
 * unknown Ids such as 7. The layout matches ApplicationDataSet.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class OrderSourceDataSet
    {
        private static List<OrderSource> _orderSources = new List<OrderSource>();

        static OrderSourceDataSet()
        {
            _orderSources = Generate();
        }

        /// <summary>
        /// The same list instance is returned every time, so changes to it are seen by all callers
        /// and by GetById.
        /// </summary>
        public static List<OrderSource> DataSet => _orderSources;
        public static OrderSource GetById(int id)
        {
            return _orderSources.FirstOrDefault(x => x.Id == id);
        }

        static List<OrderSource> Generate()
        {
            // The entries are listed by DisplayOrder, not by Id. For example, Id 6 comes first
            // with DisplayOrder 10, and Id 1 is third with 30, so code that needs display order
            // must sort by DisplayOrder and not by Id.
            List<OrderSource> orderSources = new List<OrderSource>()
            {
                new OrderSource(){Id = 6,Source = "Yerinde",DisplayOrder = 10},
                new OrderSource(){Id = 2,Source = "Telefon",DisplayOrder = 20},
                new OrderSource(){Id = 1,Source = "Masa",DisplayOrder = 30},
                new OrderSource(){Id = 3,Source = "Web",DisplayOrder = 40},
                new OrderSource(){Id = 4,Source = "Yemek Sepeti",DisplayOrder = 50},
                new OrderSource(){Id = 5,Source = "Getir",DisplayOrder = 60},
            };
            return orderSources;
        }
    }
}
