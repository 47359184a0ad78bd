/*
 * Mutable value struct of courier log inputs; OrderId may be null.
 */
namespace Bellavex.Restaurant.Business.Services;

public struct CreateCourierLogParams
{
  public int CourierId;
  public decimal PaymentAmount;
  public bool IsOrderTransaction;
  public int PaymentMethodId;
  public int? OrderId;
}
