namespace PrisaRel.ErpIntg.Business.Params
{
    /// <summary>
    /// The sales, material or payment lines of one closed day of one organization.
    /// </summary>
    public class GetTransactionsParams
    {
        public int EndOfDayId { get; set; }
        public int OrganizationId { get; set; }
        public string? Token { get; set; }
    }
}
