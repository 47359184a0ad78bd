/*
 * One payment total for a combination of payment method, optional payment tool and payment type,
 * each with its id and display name; only PaymentToolId is nullable.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumPaymentSummaryDto
{
    public int PaymentMethodId { get; set; }

    public string PaymentMethodName { get; set; }

    public int? PaymentToolId { get; set; }

    public string PaymentToolName { get; set; }

    public int PaymentTypeId { get; set; }

    public string PaymentTypeName { get; set; }

    public decimal Price { get; set; }
}
