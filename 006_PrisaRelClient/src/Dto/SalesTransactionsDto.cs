/*
 * Holds one product line from GetSalesTransactions with its count, price totals, serving,
 * end-of-day id and order status.
 */
using System;

namespace PrisaRel.Client.Dto;

public class SalesTransactionsDto
{
    public int Id { get; set; }
    public int ProductId { get; set; }
    public string ProductName { get; set; }
    public string ProductErpIntegrationKey { get; set; }
    public int ServingId { get; set; }
    public string ServingTypeName { get; set; }
    public int ProductCount { get; set; }
    public decimal TotalProductPrice { get; set; }
    public decimal TotalFeaturePrice { get; set; }
    public decimal TotalPrice { get; set; }
    public int EndOfDayId { get; set; }
    public DateTime CreateDate { get; set; }
    /// <summary>
    /// OrderProductStatusId may be null. A null in any other numeric field fails deserialization.
    /// </summary>
    public int? OrderProductStatusId { get; set; }
    public string OrderProductStatusName { get; set; }
}
