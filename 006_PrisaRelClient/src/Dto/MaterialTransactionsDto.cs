/*
 * Holds one material line from GetMaterialTransactions. It links a product and an optional
 * material to a serving, a measure unit and an end-of-day id, with a total quantity.
 */
using System;

namespace PrisaRel.Client.Dto;

public class MaterialTransactionsDto
{
    public int Id { get; set; }
    public int ProductId { get; set; }
    public string ProductName { get; set; }
    public string ProductErpIntegrationKey { get; set; }
    /// <summary>
    /// MaterialId, ItemCount and IsProductTran are nullable, so a JSON null in any of them still
    /// deserializes.
    /// </summary>
    public int? MaterialId { get; set; }
    public string MaterialName { get; set; }
    public string MaterialErpIntegrationKey { get; set; }
    public int ServingId { get; set; }
    public string ServingTypeName { get; set; }
    public decimal TotalQuantity { get; set; }
    public int EndOfDayId { get; set; }
    public int MeasureUnitId { get; set; }
    public string MeasureUnitName { get; set; }
    public string MeasureUnitErpIntegrationKey { get; set; }
    public DateTime CreateDate { get; set; }
    public int? ItemCount { get; set; }
    public bool? IsProductTran { get; set; }
}
