namespace PrisaRel.ErpIntg.Business.Params
{
    /// <summary>
    /// Closed days of one organization between two dates, fetched with the given token.
    /// </summary>
    public class GetEndOfDayParams
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string? Token { get; set; }
        public int OrganizationId { get; set; }
    }
}
