using PrisaRel.ErpIntg.UI.Properties;

namespace PrisaRel.ErpIntg.UI.GridModel
{
    /// <summary>
    /// One row of the end-of-day grid.
    /// </summary>
    public class EndOfDayGridModel
    {
        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string? StartDateNote { get; set; }

        public string? EndDateNote { get; set; }

        public bool Open { get; set; }

        public bool IsProcessed { get; set; }

        /// <summary>
        /// Starts with the _null resource image, so the column never holds a null reference.
        /// </summary>
        public Image? Check { get; set; } = Resources._null;

    }
}
