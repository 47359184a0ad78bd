using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Helpers {
    /// <summary>
    /// Report queries (T-SQL) for DbContextFactory.ExecuteSql: its args filter on the aliased columns
    /// (ord., sm., Ds., Dsr.) at /*filters*/.
    /// </summary>
    public static class Constants {
        /// <summary>
        /// One row: the free and cancelled products and the cancelled orders of the filtered orders
        /// (args ord.EndOfDayId, ord.OrganizationId).
        /// </summary>
        public static class SumOrderProductSummarySql {
            public static string GetSql(bool excludeDeletedOrders) => $@"
SELECT
  ISNULL(SUM(op.FreeProductCount), 0) AS TotalFreeProductCount,
  ISNULL(SUM(op.FreeProductPrice), 0) AS TotalFreeProductPrice,
  ISNULL(SUM(op.CancelledProductCount), 0) AS TotalCancelledProductCount,
  ISNULL(SUM(op.CancelledProductPrice), 0) AS TotalCancelledProductPrice,
  ISNULL(SUM(CASE WHEN ord.OrderStatusId = {(int)OrderStatusEnums.Canceled} THEN 1 ELSE 0 END), 0) AS TotalCanceledOrderCount,
  ISNULL(SUM(CASE WHEN ord.OrderStatusId = {(int)OrderStatusEnums.Canceled} THEN ord.TotalPrice ELSE 0 END), 0) AS TotalCanceledOrderPrice
FROM
  Orders ord
LEFT JOIN (
  SELECT
    OrderId,
    SUM(CASE WHEN StatusId = {(int)OrderItemStatusEnum.Free} THEN 1 ELSE 0 END) AS FreeProductCount,
    SUM(CASE WHEN StatusId = {(int)OrderItemStatusEnum.Free} THEN Price ELSE 0 END) AS FreeProductPrice,
    SUM(CASE WHEN StatusId = {(int)OrderItemStatusEnum.Canceled} THEN 1 ELSE 0 END) AS CancelledProductCount,
    SUM(CASE WHEN StatusId = {(int)OrderItemStatusEnum.Canceled} THEN Price ELSE 0 END) AS CancelledProductPrice
  FROM OrderProducts
  GROUP BY OrderId
) op ON op.OrderId = ord.Id
WHERE
  {(excludeDeletedOrders ? "ord.Deleted = 0" : "1 = 1")} /*filters*/
";
        }

        /// <summary>
        /// Products of the filtered orders per order status and report group (a product without a
        /// group goes under group 0, named ''): sold (neither cancelled, free nor deleted), free and cancelled
        /// counts and prices (args ord.OrganizationId, ord.EndOfDayId).
        /// </summary>
        public static class SumReportGroupOrderPaymentSummarySql {
            public static string GetSql() => $@"
SELECT
  ord.OrderStatusId,
  os.Status AS OrderStatusName,
  ISNULL(rg.Id, 0) AS ReportGroupId,
  ISNULL(rg.Name, '') AS ReportGroupName,
  SUM(CASE WHEN op.StatusId NOT IN ({(int)OrderItemStatusEnum.Canceled}, {(int)OrderItemStatusEnum.Free}, {(int)OrderItemStatusEnum.Deleted}) THEN 1 ELSE 0 END) AS TotalProductCount,
  ISNULL(SUM(CASE WHEN op.StatusId NOT IN ({(int)OrderItemStatusEnum.Canceled}, {(int)OrderItemStatusEnum.Free}, {(int)OrderItemStatusEnum.Deleted}) THEN op.Price ELSE 0 END), 0) AS TotalPrice,
  SUM(CASE WHEN op.StatusId = {(int)OrderItemStatusEnum.Free} THEN 1 ELSE 0 END) AS FreeProductCount,
  ISNULL(SUM(CASE WHEN op.StatusId = {(int)OrderItemStatusEnum.Free} THEN op.Price ELSE 0 END), 0) AS FreeProductTotalPrice,
  SUM(CASE WHEN op.StatusId = {(int)OrderItemStatusEnum.Canceled} THEN 1 ELSE 0 END) AS CancelledProductCount,
  ISNULL(SUM(CASE WHEN op.StatusId = {(int)OrderItemStatusEnum.Canceled} THEN op.Price ELSE 0 END), 0) AS CancelledProductTotalPrice
FROM
  Orders ord
INNER JOIN OrderStatuses os ON os.Id = ord.OrderStatusId
INNER JOIN OrderProducts op ON op.OrderId = ord.Id
INNER JOIN Products p ON p.Id = op.ProductId
LEFT JOIN ReportGroups rg ON rg.Id = p.ReportGroupId
WHERE
  ord.Deleted = 0 /*filters*/
GROUP BY
  ord.OrderStatusId, os.Status, rg.Id, rg.Name
ORDER BY
  ord.OrderStatusId, rg.Name
";
        }

        /// <summary>
        /// One row: the payments (payment, increase, remainder) of the filtered orders per payment
        /// method key; methods without a system key count as other. Args on ord.: OrganizationId,
        /// EndOfDayId, OrderSourceId, OrderTypeId, OrderStatusId, OrderStatus_is_not_null, CreatedOnly
        /// (1: orders still as created, open or pre-order); on sm.: SumOrderStatusIds (the order's
        /// status), OrderDateReadOnly (its creation date).
        /// </summary>
        public static class SumPaymentMethodSummarySql {
            public static string GetSql() => $@"
SELECT
  ISNULL(SUM(CASE WHEN pm.SystemDefinedKey = {(int)PaymentMethodEnum.Cash} THEN p.Price ELSE 0 END), 0) AS TotalCash,
  ISNULL(SUM(CASE WHEN pm.SystemDefinedKey = {(int)PaymentMethodEnum.CreditCard} THEN p.Price ELSE 0 END), 0) AS TotalCreditCard,
  ISNULL(SUM(CASE WHEN pm.SystemDefinedKey = {(int)PaymentMethodEnum.FoodCard} THEN p.Price ELSE 0 END), 0) AS TotalFoodCard,
  ISNULL(SUM(CASE WHEN pm.SystemDefinedKey IN ({(int)PaymentMethodEnum.Cash}, {(int)PaymentMethodEnum.CreditCard}, {(int)PaymentMethodEnum.FoodCard}) THEN 0 ELSE p.Price END), 0) AS TotalOther
FROM (
  SELECT
    o.Id,
    o.OrganizationId,
    o.EndOfDayId,
    o.OrderSourceId,
    o.OrderTypeId,
    o.OrderStatusId,
    CASE WHEN o.OrderStatusId IS NULL THEN 0 ELSE 1 END AS OrderStatus_is_not_null,
    CASE WHEN o.OrderStatusId IN ({(int)OrderStatusEnums.OpenOrder}, {(int)OrderStatusEnums.PreOrder}) THEN 1 ELSE 0 END AS CreatedOnly
  FROM Orders o
  WHERE o.Deleted = 0
) ord
INNER JOIN (
  SELECT o.Id, o.OrderStatusId AS SumOrderStatusIds, o.CreateDate AS OrderDateReadOnly
  FROM Orders o
) sm ON sm.Id = ord.Id
INNER JOIN Payments p ON p.OrderId = ord.Id
INNER JOIN PaymentMethods pm ON pm.Id = p.PaymentMethodId
WHERE
  p.PaymentTypeId IN ({(int)PaymentTypeEnum.Payment}, {(int)PaymentTypeEnum.Increase}, {(int)PaymentTypeEnum.Remainder}) /*filters*/
";
        }

        /// <summary>
        /// Stock transactions per item (material, or product) and unit: Quantity the signed movement,
        /// QuantityOriginal the quantity as entered on the receipts, StockPrice the movements' value.
        /// Args on Ds.: OrganizationId, ReceiptType, ReceiptNo (the receipt's description), Name (the
        /// item's), StockId (material id), ProductId, Ingredient (material name), Barcode (product
        /// code), Code (item code); si.CreatedOn (the transaction's).
        /// </summary>
        public static class StockSummarySql {
            public static string GetSql() => @"
SELECT
  Ds.Id,
  Ds.Name,
  Ds.MaterialId,
  Ds.ProductId,
  Ds.StockMeasureUnitId,
  Ds.StockMeasureUnitName,
  ISNULL(SUM(si.Quantity), 0) AS Quantity,
  ISNULL(SUM(si.QuantityReceipt), 0) AS QuantityOriginal,
  ISNULL(SUM(si.Quantity * ISNULL(si.UnitPrice, 0)), 0) AS StockPrice
FROM
  StockTransactions si
INNER JOIN (
  SELECT
    st.Id AS StockTransactionId,
    st.OrganizationId,
    COALESCE(st.MaterialId, st.ProductId, 0) AS Id,
    ISNULL(m.Name, p.Name) AS Name,
    st.MaterialId,
    st.ProductId,
    st.MaterialId AS StockId,
    st.StockMeasureUnitId,
    mu.Name AS StockMeasureUnitName,
    sr.StockReceiptType AS ReceiptType,
    sr.Description AS ReceiptNo,
    m.Name AS Ingredient,
    p.ErpIntegrationKey AS Barcode,
    ISNULL(m.ErpIntegrationKey, p.ErpIntegrationKey) AS Code
  FROM StockTransactions st
  INNER JOIN MeasureUnits mu ON mu.Id = st.StockMeasureUnitId
  LEFT JOIN Materials m ON m.Id = st.MaterialId
  LEFT JOIN Products p ON p.Id = st.ProductId
  LEFT JOIN StockReceipts sr ON sr.Id = st.StockReceiptId
) Ds ON Ds.StockTransactionId = si.Id
WHERE
  1 = 1 /*filters*/
GROUP BY
  Ds.Id, Ds.Name, Ds.MaterialId, Ds.ProductId, Ds.StockMeasureUnitId, Ds.StockMeasureUnitName
ORDER BY
  Ds.Name
";
        }

        /// <summary>
        /// Stock receipts with their item count and value (the items' total price). Args on Dsr.:
        /// OrganizationId, ReceiptNo (the receipt's description), ReceiptDate (its transaction date).
        /// </summary>
        public static class StockReceiptSummarySql {
            public static string GetSql() => @"
SELECT
  Dsr.Id,
  Dsr.ReceiptNo,
  Dsr.ReceiptType,
  Dsr.ReceiptDate,
  Dsr.IsProcessed,
  COUNT(sri.Id) AS ItemCount,
  ISNULL(SUM(sri.TotalPrice), 0) AS StockPrice
FROM (
  SELECT
    sr.Id,
    sr.OrganizationId,
    sr.Description AS ReceiptNo,
    sr.StockReceiptType AS ReceiptType,
    sr.TranDate AS ReceiptDate,
    sr.IsProcessed
  FROM StockReceipts sr
) Dsr
LEFT JOIN StockReceiptItems sri ON sri.StockReceiptId = Dsr.Id
WHERE
  1 = 1 /*filters*/
GROUP BY
  Dsr.Id, Dsr.ReceiptNo, Dsr.ReceiptType, Dsr.ReceiptDate, Dsr.IsProcessed
ORDER BY
  Dsr.ReceiptDate DESC
";
        }
    }
}
