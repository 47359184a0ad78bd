/*
 * Provides a fixed, in-memory list of report categories that is built once per process by the
 * static constructor. DataSet exposes that list for lookups by Id.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class PelvetroReportCategory
    {
        public PelvetroReportCategory()
        {
        }

        /// <summary>
        /// This is one shared list for the whole process. DataSet hands out this same instance, so
        /// any change a caller makes to it is seen by every later reader.
        /// </summary>
        private static List<PelvetroReportCategory> _pelvetroReportCategories;
        public int Id { get; set; }
        public string Name { get; set; }

        static PelvetroReportCategory()
        {
            _pelvetroReportCategories = Generate();
        }

        public static List<PelvetroReportCategory> DataSet
        {
            get
            {
                return _pelvetroReportCategories;
            }
        }

        /// <summary>
        /// Returns categories with ids 1, 2 and 3 in that order. Reports refer to these ids through
        /// ReportCategoryId.
        /// </summary>
        private static List<PelvetroReportCategory> Generate()
        {
            var reportCategories = new List<PelvetroReportCategory>();

            reportCategories.Add(new PelvetroReportCategory() { Id = 1, Name = "Fiş" });
            reportCategories.Add(new PelvetroReportCategory() { Id = 2, Name = "Z Raporu" });
            reportCategories.Add(new PelvetroReportCategory() { Id = 3, Name = "Müşteri Özel" });

            return reportCategories;
        }
    }
}
