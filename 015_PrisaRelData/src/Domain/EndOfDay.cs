namespace PrisaRel.Data.Domain
{
    /// <summary>
    /// A closed business day copied from the restaurant API, stored per organization; IsProcessed is
    /// set once the day has been posted into the ERP.
    /// </summary>
    public class EndOfDay
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string? StartDateNote { get; set; }
        public string? EndDateNote { get; set; }
        public bool Open { get; set; }
        public bool IsProcessed { get; set; }
    }
}
