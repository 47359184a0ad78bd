/*
 * Drives stock receipts through the API as an admin on an open day: a receipt is created, lines
 * are added, it is processed into stock, and the result is checked through material and product
 * searches and the stock reports before the receipt is undone and deleted. Each test names its
 * materials and products with DayBook.Unique, so a search by that name finds exactly one row.
 * ReceiptAsync builds a one-line receipt in kilograms of a given type, and Stock reads the
 * quantity and value of the single item a search returns.
 */
using System.Text.Json.Nodes;

// Job A45 (stock receipts: create, fill, process and undo; material and product stock search, on the stored procedure
// spGetMaterialStockSummary) and the stock reports of A38 (stock summary, receipt summary, material unit prices).
[Collection("api")]
public class StockTests(ApiHost api)
{
    [Fact]
    public async Task A45_a_receipt_is_filled_processed_into_stock_and_undone()
    {
        var admin = await api.LoginAsync();
        await DayBook.OpenDayAsync(admin);
        var name = DayBook.Unique("K");
        var material = await DayBook.MaterialAsync(admin, name + "flour");
        var (product, _) = await DayBook.ProductAsync(admin, name + "cola", 20m);
        // Type 10 is the entry receipt. Its id comes back as a string and is used in every later
        // route.
        var receipt = (string)(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Stock/receipt", new { tran_date = DateTime.Now, description = name, stock_receipt_type = 10 }))["data"]!["id"]!;
        // Once processed, 5 kg at 20 gives the flour a stock value of 5 × 20 = 100.
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/add?id={receipt}",
            new { material_id = material, stock_measure_unit_id = await DayBook.UnitAsync(admin, "Kilogram"), unit_price = 20m, quantity = 5m });
        // Once processed, 10 pieces at 3 give the cola a stock value of 10 × 3 = 30.
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/add?id={receipt}",
            new { product_id = product, stock_measure_unit_id = await DayBook.UnitAsync(admin, "Adet"), unit_price = 3m, quantity = 10m });
        // The searches below look for the new description name-1, so they also prove that the
        // update was stored.
        await ApiHost.Send(admin, HttpMethod.Put, "/api/v1/Stock/receipt", new { id = receipt, tran_date = DateTime.Now, description = name + "-1" });
        Assert.Equal(2, (await DayBook.Get(admin, $"Stock/receipt/{receipt}/items")).AsArray().Count);
        // Among unprocessed receipts with that description, only this one must match.
        Assert.Equal(receipt, (string)Assert.Single((await DayBook.Get(admin, $"Stock/receipt/search?description={name}-1&isProcessed=false")).AsArray())!["id"]!);

        // Processing returns the receipt with is_processed set.
        var processed = await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/process?id={receipt}");
        Assert.True((bool)processed["data"]!["is_processed"]!);
        Assert.Equal((5m, 100m), await Stock(admin, $"material/by-name?name={name}flour"));
        Assert.Equal((10m, 30m), await Stock(admin, $"product/by-name?name={name}cola"));
        // The filters on this test's name, on entry receipts and on today leave only the receipt's
        // two items.
        var summary = await DayBook.Get(admin, $"Report/stock/summary?search={name}&receiptType=10&startDate={DateTime.Today:yyyy-MM-dd}");
        // The rows are expected cola first and then flour, each with its own quantity and value.
        Assert.Equal([(name + "cola", 10m, 30m), (name + "flour", 5m, 100m)], summary["data"]!.AsArray().Select(r => ((string)r!["name"]!, (decimal)r["quantity"]!, (decimal)r["stock_price"]!)));
        // The summary's sum is 30 + 100 = 130.
        Assert.Equal(130m, (decimal)summary["sum"]!["stock_price"]!);
        var receipts = await DayBook.Get(admin, $"Report/stock/receipt?search={name}-1&startDate={DateTime.Today:yyyy-MM-dd}");
        var row = Assert.Single(receipts["data"]!.AsArray())!;
        // The receipt row counts both lines, worth 130 in all.
        Assert.Equal((2, 130m, true), ((int)row["item_count"]!, (decimal)row["stock_price"]!, (bool)row["is_processed"]!));
        // The flour's reported unit price is 20, the unit price of its line.
        Assert.Equal(20m, (decimal)(await DayBook.Get(admin, "Report/stock/material-unit-prices")).AsArray().Single(p => (int)p!["material_id"]! == material)!["unit_price"]!);

        // Undoing brings the flour back to 0 quantity and 0 value and removes its unit price row.
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/process/undo?id={receipt}");
        Assert.Equal((0m, 0m), await Stock(admin, $"material/by-name?name={name}flour"));
        Assert.DoesNotContain((await DayBook.Get(admin, "Report/stock/material-unit-prices")).AsArray(), p => (int)p!["material_id"]! == material);
        // Lines can be deleted only because the receipt is unprocessed again.
        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Stock/receipt/{receipt}/items");
        Assert.Empty((await DayBook.Get(admin, $"Stock/receipt/{receipt}/items")).AsArray());
        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Stock/receipt/{receipt}");
        Assert.Empty((await DayBook.Get(admin, $"Stock/receipt/search?description={name}-1")).AsArray());
    }

    /// <summary>
    /// Quantity is the line's quantity and current is its current_quantity; moved is the material's
    /// stock after processing. For a count, 8 counted against a current 10 books 8 − 10 = −2.
    /// </summary>
    [Theory]
    [InlineData(10, 5, 0, 5)]   // entry: adds what is entered
    [InlineData(30, 5, 0, -5)]  // loss: takes it away
    [InlineData(20, 8, 10, -2)] // count: books the difference between the counted and the current quantity
    public async Task A_processed_receipt_moves_stock_by_its_type(int type, decimal quantity, decimal current, decimal moved)
    {
        var admin = await api.LoginAsync();
        await DayBook.OpenDayAsync(admin);
        var name = DayBook.Unique("T");
        var material = await DayBook.MaterialAsync(admin, name);
        var receipt = await ReceiptAsync(admin, type, (material, quantity, current));
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/process?id={receipt}");
        // The material is new, so its stock after processing equals the movement.
        Assert.Equal(moved, (await Stock(admin, $"material/by-name?name={name}")).Quantity);
    }

    [Fact]
    public async Task A_processed_receipt_cannot_be_changed_and_a_count_or_a_foreign_unit_line_is_refused()
    {
        var admin = await api.LoginAsync();
        await DayBook.OpenDayAsync(admin);
        var material = await DayBook.MaterialAsync(admin, DayBook.Unique("P"));
        var receipt = await ReceiptAsync(admin, 10, (material, 2m, 0m));
        // The line id is read before processing because the single-line delete is tried
        // afterwards.
        var line = (string)(await DayBook.Get(admin, $"Stock/receipt/{receipt}/items"))[0]!["id"]!;
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/process?id={receipt}");
        var item = new { material_id = material, stock_measure_unit_id = await DayBook.UnitAsync(admin, "Kilogram"), unit_price = 1m, quantity = 1m };
        // Once the receipt is processed, editing its header, adding a line, clearing its lines and
        // processing it again each give 400 StockReceiptAlreadyProcessed.
        Assert.Equal((400, "StockReceiptAlreadyProcessed"), await DayBook.ErrorAsync(admin, HttpMethod.Put, "Stock/receipt", new { id = receipt, tran_date = DateTime.Now, description = "x" }));
        Assert.Equal((400, "StockReceiptAlreadyProcessed"), await DayBook.ErrorAsync(admin, HttpMethod.Post, $"Stock/receipt/add?id={receipt}", item));
        Assert.Equal((400, "StockReceiptAlreadyProcessed"), await DayBook.ErrorAsync(admin, HttpMethod.Delete, $"Stock/receipt/{receipt}/items"));
        Assert.Equal((400, "StockReceiptAlreadyProcessed"), await DayBook.ErrorAsync(admin, HttpMethod.Post, $"Stock/receipt/process?id={receipt}"));
        // Deleting one line or deleting the whole receipt gives NotSuitable instead.
        Assert.Equal("NotSuitable", (await DayBook.ErrorAsync(admin, HttpMethod.Delete, $"Stock/receipt/item/{line}")).Item2);
        Assert.Equal("NotSuitable", (await DayBook.ErrorAsync(admin, HttpMethod.Delete, $"Stock/receipt/{receipt}")).Item2);
        // After one undo the receipt is unprocessed, so a second undo is refused.
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/process/undo?id={receipt}");
        Assert.Equal("StockReceiptNotProcessed", (await DayBook.ErrorAsync(admin, HttpMethod.Post, $"Stock/receipt/process/undo?id={receipt}")).Item2);

        // This count receipt already holds the material, so a second line for the same material is
        // refused.
        var count = await ReceiptAsync(admin, 20, (material, 3m, 2m));
        Assert.Equal("DuplicateItemNotAllowedOnAdjustmentStockReceipt", (await DayBook.ErrorAsync(admin, HttpMethod.Post, $"Stock/receipt/add?id={count}", item)).Item2);
        // The first receipt is unprocessed again and holds the material in kilograms; it refuses a
        // line in grams. The with expression changes only the unit.
        Assert.Equal("NotSuitable", (await DayBook.ErrorAsync(admin, HttpMethod.Post, $"Stock/receipt/add?id={receipt}",
            item with { stock_measure_unit_id = await DayBook.UnitAsync(admin, "Gram") })).Item2);
    }

    /// <summary>A new receipt of the type (10 entry, 20 count, 30 loss) with one line (material, quantity, current quantity).</summary>
    static async Task<string> ReceiptAsync(HttpClient admin, int type, (int Material, decimal Quantity, decimal Current) line)
    {
        // Every line is in kilograms at unit price 2. current_quantity is sent for every type, not
        // only for counts.
        var receipt = (string)(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Stock/receipt", new { tran_date = DateTime.Now, description = "test", stock_receipt_type = type }))["data"]!["id"]!;
        await ApiHost.Send(admin, HttpMethod.Post, $"/api/v1/Stock/receipt/add?id={receipt}", new
        {
            material_id = line.Material, stock_measure_unit_id = await DayBook.UnitAsync(admin, "Kilogram"), unit_price = 2m, quantity = line.Quantity, current_quantity = line.Current
        });
        return receipt!;
    }

    /// <summary>Stock on hand and its value from a material or product search that finds one item.</summary>
    static async Task<(decimal Quantity, decimal Price)> Stock(HttpClient admin, string search)
    {
        // Assert.Single fails the test unless the search finds exactly one row.
        var row = Assert.Single((await DayBook.Get(admin, "Stock/" + search)).AsArray())!;
        return ((decimal)row["quantity"]!, (decimal)row["stock_price"]!);
    }
}
