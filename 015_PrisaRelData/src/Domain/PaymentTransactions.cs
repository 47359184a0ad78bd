namespace PrisaRel.Data.Domain
{
    /// <summary>
    /// Payment total per method and tool of a closed day, as the restaurant API reports it;
    /// PaymentSourceId 1 is cash, 2 is bank.
    /// </summary>
    public class PaymentTransactions
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        public int PaymentMethodId { get; set; }
        public string? PaymentMethodName { get; set; }
        public string? PaymentMethodErpIntegrationKey { get; set; }
        public int? PaymentToolId { get; set; }
        public string? PaymentToolName { get; set; }
        public string? PaymentToolErpIntegrationKey { get; set; }
        public int PaymentSourceId { get; set; }
        public string? PaymentSourceName { get; set; }
        public int EndOfDayId { get; set; }
        public decimal TotalPrice { get; set; }
        public int? PaymentTypeId { get; set; }
        public string? PaymentTypeName { get; set; }
    }
}
