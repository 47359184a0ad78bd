/*
 * Event codes grouped by hundreds: orders 1xx, order products 2xx, payments 3xx.
 */
namespace Bellavex.Restaurant.Business.Core;

public enum SmrEventTypes
{
  OrderCreated = 101,
  OrderClosed = 110,
  OrderCancelled = 120,
  OrderMoved = 130,
  OrderProductCancelled = 200,
  OrderProductAdded = 210,
  OrderProductFree = 220,
  OrderProductMoved = 230,
  PaymentReceived = 300,
  PaymentCancelled = 310

}
