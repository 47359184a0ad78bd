/*
 * Holds an order id, a boolean status and a printer name.
 */
using Bellavex.Restaurant.Business.Core;

namespace Bellavex.Restaurant.Business.Common.Result;

public class StimulsoftReportPrintResult
{
  public int OrderId { get; set; }
  public bool Status { get; set; }
  public string PrinterName { get; set; }
}
