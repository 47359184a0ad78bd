/*
 * Plain row mapped by PrisarelContext, with no behaviour of its own.
 */
namespace PrisaRel.Data.Domain
{
    /// <summary>
    /// One sold product line of a closed day, as the restaurant API reports it.
    /// </summary>
    public class SalesTransactions
    {
        /// <summary>
        /// Id keeps the API's value and is unique only together with OrganizationId, the table's
        /// composite key.
        /// </summary>
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        public int ProductId { get; set; }
        public string? ProductName { get; set; }
        public string? ProductErpIntegrationKey { get; set; }
        public int ServingId { get; set; }
        public string? ServingTypeName { get; set; }
        public int ProductCount { get; set; }
        /// <summary>
        /// The three price properties map to decimal(18,6): twelve digits before the point, six
        /// after.
        /// </summary>
        public decimal TotalProductPrice { get; set; }
        public decimal TotalFeaturePrice { get; set; }
        public decimal TotalPrice { get; set; }
        public int EndOfDayId { get; set; }
        public DateTime CreateDate { get; set; }
        public int? OrderProductStatusId { get; set; }
        public string? OrderProductStatusName { get; set; }
    }
}
