/*
 * Non-nullable decimal totals split into credit card, cash, food card and other.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumPaymentMethodSummaryDto
{
    public decimal TotalCreditCard { get; set; }
    public decimal TotalCash { get; set; }
    public decimal TotalFoodCard { get; set; }
    public decimal TotalOther { get; set; }
}
