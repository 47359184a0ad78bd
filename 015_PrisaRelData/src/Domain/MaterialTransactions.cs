namespace PrisaRel.Data.Domain
{
    /// <summary>
    /// Material (or product) used on a closed day, as the restaurant API reports it; the ERP post
    /// issues it from stock by MaterialErpIntegrationKey.
    /// </summary>
    public class MaterialTransactions
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        public int ProductId { get; set; }
        public string? ProductName { get; set; }
        public string? ProductErpIntegrationKey { get; set; }
        public int? MaterialId { get; set; }
        public string? MaterialName { get; set; }
        public string? MaterialErpIntegrationKey { get; set; }
        public int ServingId { get; set; }
        public string? ServingTypeName { get; set; }
        public decimal TotalQuantity { get; set; }
        public int EndOfDayId { get; set; }
        public int MeasureUnitId { get; set; }
        public string? MeasureUnitName { get; set; }
        public string? MeasureUnitErpIntegrationKey { get; set; }
        public DateTime CreateDate { get; set; }
        public int? ItemCount { get; set; }
        public bool? IsProductTran { get; set; }
    }
}
