using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <summary>
    /// Stock on hand of an organization (StockService's material and product search): one row per
    /// material, and per stock-tracked product, in its stock unit, summed over its stock transactions.
    /// Quantity is the signed movement, QuantityOriginal the quantity as entered on the receipts,
    /// StockPrice the movements' value.
    /// </summary>
    [DbContext(typeof(PrisarelContext))]
    [Migration("20261214073700_spGetMaterialStockSummary")]
    public partial class spGetMaterialStockSummary : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(@"CREATE PROCEDURE spGetMaterialStockSummary
    @organizationId int
AS
BEGIN
    SET NOCOUNT ON;

    SELECT
        m.Id,
        m.Name,
        m.Id AS MaterialId,
        CAST(NULL AS int) AS ProductId,
        m.StockMeasureUnitId,
        mu.Name AS StockMeasureUnitName,
        ISNULL(SUM(st.Quantity), 0) AS Quantity,
        ISNULL(SUM(st.QuantityReceipt), 0) AS QuantityOriginal,
        ISNULL(SUM(st.Quantity * ISNULL(st.UnitPrice, 0)), 0) AS StockPrice
    FROM Materials m
    INNER JOIN MeasureUnits mu ON mu.Id = m.StockMeasureUnitId
    LEFT JOIN StockTransactions st ON st.MaterialId = m.Id AND st.OrganizationId = @organizationId
    WHERE m.OrganizationId = @organizationId AND m.Deleted = 0
    GROUP BY m.Id, m.Name, m.StockMeasureUnitId, mu.Name
    UNION ALL
    SELECT
        p.Id,
        p.Name,
        CAST(NULL AS int) AS MaterialId,
        p.Id AS ProductId,
        p.StockMeasureUnitId,
        mu.Name AS StockMeasureUnitName,
        ISNULL(SUM(st.Quantity), 0) AS Quantity,
        ISNULL(SUM(st.QuantityReceipt), 0) AS QuantityOriginal,
        ISNULL(SUM(st.Quantity * ISNULL(st.UnitPrice, 0)), 0) AS StockPrice
    FROM Products p
    INNER JOIN MeasureUnits mu ON mu.Id = p.StockMeasureUnitId
    LEFT JOIN StockTransactions st ON st.ProductId = p.Id AND st.OrganizationId = @organizationId
    WHERE p.OrganizationId = @organizationId AND p.Deleted = 0 AND p.TrackStock = 1
    GROUP BY p.Id, p.Name, p.StockMeasureUnitId, mu.Name;
END");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql("DROP PROCEDURE spGetMaterialStockSummary");
        }
    }
}
