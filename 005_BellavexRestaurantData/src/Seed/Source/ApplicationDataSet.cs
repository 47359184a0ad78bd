/*
 * Keeps a fixed, in-memory list of application records, each with an Id, a name, a description and
 * Deleted and Configuration flags. The static constructor builds the list once through Generate
 * and stores it in one shared field. DataSet hands out that list, and GetById searches it. The
 * nested Ids class repeats the same numbers as constants, so callers can name an application
 * without a bare number. Ids run from 8000 to 8013 and skip 8002, so the constants and the entries
 * in Generate have to be kept in step by hand.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public static class ApplicationDataSet
    {
        /// <summary>
        /// The initializer's empty list is replaced straight away, because static field
        /// initializers run before the static constructor body.
        /// </summary>
        private static List<Application> _applications = new List<Application>();

        static ApplicationDataSet()
        {
            // This runs once, on first use of the type, so every caller shares the list that
            // Generate returns.
            _applications = Generate();
        }

        /// <summary>
        /// Each read returns the same list instance, so an item a caller adds or removes here is
        /// also seen by GetById.
        /// </summary>
        public static List<Application> DataSet => _applications;

        public static Application GetById(int id)
        {
            // FirstOrDefault returns null when nothing matches; for example, GetById(8002) gives
            // null because no entry uses 8002.
            return _applications.FirstOrDefault(x => x.Id == id);
        }

        static List<Application> Generate()
        {
            // Only Ids 8000, 8004 and 8008 have Configuration set to true, and every entry has
            // Deleted set to false.
            List<Application> applications = new()
            {
                new Application() { Id = 8000, Name = "Resmond Core", Description = "Resmond API", Deleted = false, Configuration = true },
                new Application() { Id = 8001, Name = "Yönetici Paneli", Description = "Merkez Web Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8003, Name = "Menü / Ürün", Description = "Yemek Menüsü Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8004, Name = "Kasa / Terminal", Description = "Kasa/Terminal Uygulaması", Deleted = false, Configuration = true },
                new Application() { Id = 8005, Name = "Paket Sipariş", Description = "Resmond Paket Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8006, Name = "Ödeme / Rapor", Description = "Resmond Ödeme Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8007, Name = "Mutfak / Yazıcı", Description = "Mutfak Yazıcı Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8008, Name = "Garson", Description = "Garson El Terminali", Deleted = false, Configuration = true },
                new Application() { Id = 8009, Name = "Kurye", Description = "Mobil Kurye Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8010, Name = "Numaratör", Description = "Numaratör Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8011, Name = "Yazıcı Servisi", Description = "Yazıcı Servisi Arkaplan Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8012, Name = "CallerID", Description = "Mobil CallerID Uygulaması", Deleted = false, Configuration = false },
                new Application() { Id = 8013, Name = "Bellavex Entegrasyon", Description = "Bellavex ERP Entegrasyon Uygulaması", Deleted = false, Configuration = false },
            };
            return applications;
        }

        /// <summary>
        /// Each constant must equal an Id in Generate; otherwise GetById(Ids.X) returns null.
        /// </summary>
        public static class Ids
        {
            public const int Core = 8000;
            public const int AdminPanel = 8001;
            public const int Menu = 8003;
            public const int Cashier = 8004;
            public const int Packet = 8005;
            public const int Payment = 8006;
            public const int Kitchen = 8007;
            public const int Waiter = 8008;
            public const int Courier = 8009;
            public const int Numerator = 8010;
            public const int Printer = 8011;
            public const int CallerId = 8012;
            public const int BellavexIntegration = 8013;
        }
    }
}
