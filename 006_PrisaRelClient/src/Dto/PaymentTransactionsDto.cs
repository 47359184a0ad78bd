/*
 * Holds one payment record from GetPaymentTransactions: its method, tool, source and type, with
 * their names and integration keys, an end-of-day id and a total price.
 */
namespace PrisaRel.Client.Dto;

public class PaymentTransactionsDto
{
    public int Id { get; set; }
    public int PaymentMethodId { get; set; }
    public string? PaymentMethodName { get; set; }
    public string? PaymentMethodErpIntegrationKey { get; set; }
    /// <summary>
    /// PaymentToolId and PaymentTypeId accept JSON null. PaymentMethodId and PaymentSourceId must
    /// be numbers.
    /// </summary>
    public int? PaymentToolId { get; set; }
    public string? PaymentToolName { get; set; }
    public int PaymentSourceId { get; set; }
    public string? PaymentSourceName { get; set; }
    public string? PaymentToolErpIntegrationKey { get; set; }
    public int EndOfDayId { get; set; }
    public decimal TotalPrice { get; set; }
    public int? PaymentTypeId { get; set; }
    public string? PaymentTypeName { get; set; }
}
