using PrisaRel.ErpIntg.UI.Properties;

namespace PrisaRel.ErpIntg.UI.GridModel
{
    /// <summary>
    /// One row of the end-of-day grid.
    /// </summary>
    public class EndOfDayGridModel
    {
        /// <summary>
        /// Starts with the _null resource image, so the column never holds a null reference. Declared first and as a
        /// Bitmap, so the grid makes it column 0 as an image column: the tick column that frmMain reads.
        /// </summary>
        public Bitmap? Check { get; set; } = Resources._null;

        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string? StartDateNote { get; set; }

        public string? EndDateNote { get; set; }

        public bool Open { get; set; }

        public bool IsProcessed { get; set; }

    }
}
