/*
 * Provides a fixed in-memory list of printer types with Ids 10 and 20. The static constructor
 * builds it once and DataSet exposes it.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity.EntityInterface;

namespace Bellavex.Restaurant.Entity
{
    public class PrinterTypes
    {
        private static List<PrinterTypes> _printerTypes;
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The static constructor runs once before the type is first used. Every DataSet read
        /// therefore returns the same list instance, and a change one caller makes to it is seen by
        /// all callers.
        /// </summary>
        static PrinterTypes()
        {
            _printerTypes = Generate();
        }

        public static List<PrinterTypes> DataSet => _printerTypes;

        private static List<PrinterTypes> Generate()
        {
            return new List<PrinterTypes>()
            {
                new PrinterTypes()
                {
                    Id = 10,
                    Name = "Sipariş"
                },
                
                new PrinterTypes()
                {
                    Id = 20,
                    Name = "Hesap",
                },
            };
        }
    }
}
