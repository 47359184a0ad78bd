/*
 * Provides a fixed, in-memory list of report types that is built once by the static constructor
 * and exposed through DataSet. Reports refer to these entries through ReportTypeId.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class PelvetroReportType
    {
        public PelvetroReportType()
        {
        }

        /// <summary>
        /// This is one shared list for the process. DataSet returns this same instance every time,
        /// so a caller that edits it changes it for every later reader.
        /// </summary>
        private static List<PelvetroReportType> _pelvetroReportTypes;
        public int Id { get; set; }
        public string Name { get; set; }

        static PelvetroReportType()
        {
            _pelvetroReportTypes = Generate();
        }

        public static List<PelvetroReportType> DataSet
        {
            get
            {
                return _pelvetroReportTypes;
            }
        }

        /// <summary>
        /// The ids are not contiguous: 1 to 6, then 20, 21 and 100. Look entries up by Id, never by
        /// list position. For example, DataSet[6] holds Id 20, not Id 6.
        /// </summary>
        private static List<PelvetroReportType> Generate()
        {
            var reportTypes = new List<PelvetroReportType>();

            reportTypes.Add(new PelvetroReportType() { Id = 1, Name = "Hesap Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 2, Name = "Paket Hesap Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 3, Name = "Gel Al Hesap Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 4, Name = "Sipariş/İlave Sipariş Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 5, Name = "Self Servis Sipariş Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 6, Name = "Serbest Sipariş Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 20, Name = "Z Raporu Fişi" });
            reportTypes.Add(new PelvetroReportType() { Id = 21, Name = "Z Raporu A4" });
			reportTypes.Add(new PelvetroReportType() { Id = 100, Name = "Özel" });
            return reportTypes;
        }
    }
}
