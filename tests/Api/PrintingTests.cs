/*
 * Drives printing end to end through the API. A test registers a client device's printers on a
 * licensed client, defines printers and a serve order through the admin client, asks the report
 * routes to render tickets, bills or the Z report, and reads the queue the way the printer service
 * does. OrderWithPrintersAsync builds that setup with names unique per test, so jobs are found by
 * device and printer name. FetchAsync marks what it returns as processed, so a later fetch sees
 * only newer jobs, and Text decodes a job's content into lines for the text checks.
 */
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using Bellavex.Restaurant.Business;
using Microsoft.Extensions.DependencyInjection;

// Jobs A33 (printer client devices), A34 (printers and their products), A31 (report templates), A32 (printing an
// order ticket, a bill and the Z report into the print queue), A35 (the print queue: fetched once by the printer
// service, re-queued on request) and B3 (purge of processed print jobs).
[Collection("api")]
public class PrintingTests(ApiHost api)
{
    /// <summary>
    /// Short aliases for the HTTP methods the tests send.
    /// </summary>
    private static readonly HttpMethod Get = HttpMethod.Get, Post = HttpMethod.Post, Patch = HttpMethod.Patch;
    /// <summary>
    /// Same scheme as DayBook.Unique: 8 hex digits of a new GUID after the name.
    /// </summary>
    private static string Unique(string name) => name + Guid.NewGuid().ToString("N")[..8];
    private static int Id(JsonNode json) => (int)json["data"]!["id"]!;
    /// <summary>
    /// Null when the body is null or has no error member, so it also works on successful responses.
    /// </summary>
    private static string? Error(JsonNode? json) => (string?)json?["error"];

    /// <summary>The printer devices, printers, table and order that a print needs (names unique to one test).</summary>
    public record Setup(HttpClient Admin, string Uuid, string Kitchen, string Cashier, int KitchenId, int BillId,
        string Product, string Table, int OrderId, int EndOfDayId);

    /// <summary>
    /// Registers the client device <paramref name="uuid"/> with a kitchen and a cashier printer, adds a kitchen
    /// printer for a new product and a bill printer, and takes a serve order of that product at a new table
    /// (adding the product queues its kitchen ticket).
    /// </summary>
    public static async Task<Setup> OrderWithPrintersAsync(ApiHost api, string uuid)
    {
        var admin = await api.LoginAsync();
        // Every name gets a random suffix, so devices, printers and tables from earlier tests or
        // runs are not picked up.
        var (kitchen, cashier, product, table) = (Unique("Mutfak"), Unique("Kasa"), Unique("Adana"), Unique("Masa"));
        // The device registers itself with two printer names on the licensed client, as the
        // printer service does.
        await ApiHost.Send(api.LicensedClient(), Post, "/api/v1/PrinterClientDevice/addorupdate",
            new { client_uuid = uuid, printer_name_list = new[] { new { printer_name = kitchen }, new { printer_name = cashier } } });
        // The device's printers keyed by printer name; ToDictionary would throw on two equal
        // names, which the unique suffixes rule out.
        var devices = (await ApiHost.Send(admin, Get, "/api/v1/PrinterClientDevice/get", new { client_uuid = uuid }))["data"]!.AsArray()
            .ToDictionary(d => (string)d!["printer_name"]!, d => (int)d!["id"]!);
        var created = await ProductAsync(admin, product, 150.5m);
        // The kitchen printer, type 10, serves the new product, so adding that product to an order
        // queues a ticket on it.
        var kitchenId = Id(await ApiHost.Send(admin, Post, "/api/v1/Printer", new { name = kitchen, printer_client_device_id = devices[kitchen],
            product_ids = new[] { (int)created["id"]! }, printer_type_id = 10, serve_writer = true, is_active = true }));
        // The bill printer, type 20, has no products; bills and the Z report are sent to it in
        // these tests.
        var billId = Id(await ApiHost.Send(admin, Post, "/api/v1/Printer", new { name = cashier, printer_client_device_id = devices[cashier],
            product_ids = Array.Empty<int>(), printer_type_id = 20, serve_writer = true, is_active = true }));
        var group = Id(await ApiHost.Send(admin, Post, "/api/v1/TableGroup", new { name = Unique("Bahçe"), active = true }));
        var tableId = Id(await ApiHost.Send(admin, Post, "/api/v1/Table", new { name = table, chair_count = 4, table_group_id = group, active = true }));
        var day = await ApiHost.Send(admin, Get, "/api/v1/EndOfDay/open");
        // Reuses the open day when there is one and otherwise starts one; data is null when no day
        // is open.
        if (day["data"] is null) day = await ApiHost.Send(admin, Post, "/api/v1/EndOfDay/start", new { start_date_note = "printing" });
        // The admin's employee id comes from a login on a separate client, as in
        // DayBook.UserIdAsync.
        var employee = (int)(await ApiHost.Send(api.Client(), Post, "/api/v1/Login", new { user_name_or_mail = "admin", password = "admin" }))["data"]!["id"]!;
        // A serve order at the new table with order source 1, on the open day.
        var order = Id(await ApiHost.Send(admin, Post, "/api/v1/Order/serve", new { employee_id = employee, table_id = tableId, order_source_id = 1, end_of_day_id = Id(day) }));
        // One line of the product's first serving with the note acılı, which the kitchen tickets
        // are later checked for.
        await ApiHost.Send(admin, Post, "/api/v1/Order/product", new { order_id = order, products = new[] {
            new { product_id = (int)created["id"]!, serving_id = (int)created["servings"]![0]!["id"]!, note = "acılı", feature_ids = Array.Empty<int>() } } });
        return new Setup(admin, uuid, kitchen, cashier, kitchenId, billId, product, table, order, Id(day));
    }

    /// <summary>A product of the seeded 8 % tax, report group and unit, with one serving at the given price.</summary>
    private static async Task<JsonNode> ProductAsync(HttpClient admin, string name, decimal price)
    {
        var servingType = (int)(await ApiHost.Send(admin, Get, "/api/v1/ServingType"))["data"]![0]!["id"]!;
        // Uses the first serving type and the tax definition whose rate is 8; First throws when no
        // such tax exists.
        var tax = (int)(await ApiHost.Send(admin, Get, "/api/v1/TaxDefinition"))["data"]!.AsArray().First(t => (int)t!["tax"]! == 8)!["id"]!;
        // Report group 1 and unit 1 are used as existing ids; the product comes back with its
        // servings, from which the setup takes the serving id.
        return (await ApiHost.Send(admin, Post, "/api/v1/Product", new { name, active = true, tax_definition_id = tax, report_group_id = 1,
            stock_measure_unit_id = 1, feature_group_ids = Array.Empty<int>(), menu_group_ids = Array.Empty<int>(),
            printer_ids = Array.Empty<int>(), default_serving = new { serving_type_id = servingType, value = 1, price } }))["data"]!;
    }

    /// <summary>The printer service's request: this device's pending jobs, which the API marks processed.</summary>
    private async Task<JsonArray> FetchAsync(string uuid) =>
        (await ApiHost.Send(api.LicensedClient(), Post, "/api/v1/PrinterReportLog/getwinservice", new { client_uuid = uuid }))["data"]!.AsArray();

    /// <summary>The lines of a queued document (the report stand-in packs them as gzipped JSON).</summary>
    private static string Text(JsonNode job)
    {
        // mrt_content is base64 text of a gzip stream holding JSON with a Lines array; the lines
        // are joined with newlines so a test can search the whole document with Contains.
        using var zip = new GZipStream(new MemoryStream(Convert.FromBase64String((string)job["mrt_content"]!)), CompressionMode.Decompress);
        return string.Join("\n", JsonNode.Parse(zip)!["Lines"]!.AsArray().Select(l => (string)l!));
    }

    [Fact]
    public async Task A33_a_client_device_registers_its_printers_and_retires_those_it_no_longer_reports()
    {
        var admin = await api.LoginAsync();
        var uuid = Unique("PC-");
        // Reports the given names for the device, then returns the names the API now lists for it,
        // sorted so the check ignores response order.
        async Task<string[]> Register(params string[] names)
        {
            await ApiHost.Send(api.LicensedClient(), Post, "/api/v1/PrinterClientDevice/addorupdate",
                new { client_uuid = uuid, printer_name_list = names.Select(n => new { printer_name = n }) });
            return (await ApiHost.Send(admin, Get, "/api/v1/PrinterClientDevice/get", new { client_uuid = uuid }))["data"]!.AsArray()
                .Select(d => (string)d!["printer_name"]!).Order().ToArray();
        }

        // The first report creates both printers.
        Assert.Equal(new[] { "Bar", "Mutfak" }, await Register("Mutfak", "Bar"));
        // The second report keeps Mutfak although it is sent as MUTFAK, so names match without
        // regard to case and keep their first spelling; Bar, no longer reported, drops out and
        // Kasa is added.
        Assert.Equal(new[] { "Kasa", "Mutfak" }, await Register("MUTFAK", "Kasa"));
        Assert.Contains((await ApiHost.Send(admin, Get, "/api/v1/PrinterClientDevice/getall"))["data"]!.AsArray(), d => (string)d!["client_uuid"]! == uuid);
        // An unknown uuid gives an empty list rather than an error.
        Assert.Empty((await ApiHost.Send(admin, Get, "/api/v1/PrinterClientDevice/get", new { client_uuid = Unique("none") }))["data"]!.AsArray());
        var noId = await ApiHost.Try(api.LicensedClient(), Post, "/api/v1/PrinterClientDevice/addorupdate", new { printer_name_list = new[] { new { printer_name = "X" } } });
        // Without client_uuid the registration is refused with 400 IncorrectId.
        Assert.Equal((400, "IncorrectId"), (noId.Status, Error(noId.Body)));
    }

    [Fact]
    public async Task A34_printers_are_added_for_a_device_assigned_to_products_updated_deactivated_and_deleted()
    {
        var s = await OrderWithPrintersAsync(api, Unique("PC-"));
        var other = (int)(await ProductAsync(s.Admin, Unique("Ayran"), 20))["id"]!;
        // The printer's device id is read back because the update has to send it again.
        var device = (int)(await ApiHost.Send(s.Admin, Get, $"/api/v1/Printer/{s.KitchenId}"))["data"]!["printer_client_device_id"]!;

        var updated = (await ApiHost.Send(s.Admin, HttpMethod.Put, $"/api/v1/Printer/{s.KitchenId}", new { name = s.Kitchen + "2",
            printer_client_device_id = device, product_ids = new[] { other }, printer_type_id = 10, packet_writer = true, is_active = true }))["data"]!;
        // After the update the printer's own name has changed, while printer_name, the device
        // printer, stays as registered; its products are replaced by the other product alone.
        Assert.Equal((s.Kitchen + "2", s.Kitchen, other), ((string)updated["name"]!, (string)updated["printer_name"]!, (int)Assert.Single(updated["products"]!.AsArray())!["id"]!));
        await ApiHost.Send(s.Admin, Patch, $"/api/v1/Printer/{s.KitchenId}", new { is_active = false });
        // PATCH with is_active false deactivates the printer, which then shows among inactive
        // printers.
        Assert.Contains((await ApiHost.Send(s.Admin, Get, "/api/v1/Printer?isActive=false&keyValue=true"))["data"]!.AsArray(), p => (int)p!["id"]! == s.KitchenId);
        // The update set packet_writer, so filtering for packetWriter=false leaves the printer
        // out; a data member that is not an array counts as an empty list.
        var notPacket = (await ApiHost.Send(s.Admin, Get, "/api/v1/Printer?isActive=false&packetWriter=false&keyValue=true"))["data"] as JsonArray ?? [];
        Assert.DoesNotContain(notPacket, p => (int)p!["id"]! == s.KitchenId);

        await ApiHost.Send(s.Admin, HttpMethod.Delete, $"/api/v1/Printer/{s.KitchenId}");
        // After DELETE, reading the printer answers DataNotFound, read through Send.
        Assert.Equal("DataNotFound", Error(await ApiHost.Send(s.Admin, Get, $"/api/v1/Printer/{s.KitchenId}")));
        var unknownDevice = await ApiHost.Try(s.Admin, Post, "/api/v1/Printer", new { name = "Yok", printer_client_device_id = int.MaxValue,
            product_ids = Array.Empty<int>(), printer_type_id = 10, is_active = true });
        // A printer whose device id does not exist is refused with PrinterClientDeviceNotFound.
        Assert.Equal("PrinterClientDeviceNotFound", Error(unknownDevice.Body));
    }

    [Fact]
    public async Task A32_an_order_ticket_and_a_bill_are_rendered_into_the_print_queue_of_their_printers()
    {
        var s = await OrderWithPrintersAsync(api, Unique("PC-"));
        // A bill printer of another organization prints none of this one's bills.
        var (central, _) = await api.OtherOrganizationAsync();
        var elsewhere = Unique("PC-");
        // The other organization's device also registers a printer named Kasa and is read back
        // through that organization's client to find its id.
        await ApiHost.Send(api.LicensedClient(), Post, "/api/v1/PrinterClientDevice/addorupdate", new { client_uuid = elsewhere, printer_name_list = new[] { new { printer_name = "Kasa" } } });
        var device = (int)(await ApiHost.Send(central, Get, "/api/v1/PrinterClientDevice/get", new { client_uuid = elsewhere }))["data"]![0]!["id"]!;
        // A bill printer, type 20, for the other organization on that device.
        await ApiHost.Send(central, Post, "/api/v1/Printer", new { name = Unique("Kasa"), printer_client_device_id = device,
            product_ids = Array.Empty<int>(), printer_type_id = 20, serve_writer = true, is_active = true });

        // Requests a kitchen ticket and a bill for the order; the bill must land only on this
        // organization's cashier printer.
        await ApiHost.Send(s.Admin, Post, $"/api/v1/PelvetroReports/print/order?id={s.OrderId}");
        await ApiHost.Send(s.Admin, Post, $"/api/v1/PelvetroReports/print/bill?id={s.OrderId}");
        // Fetching for the other device gets nothing.
        Assert.Empty(await FetchAsync(elsewhere));

        var jobs = await FetchAsync(s.Uuid);
        // One fetch takes every pending job of the device, and the kitchen jobs among them are
        // decoded to text.
        var tickets = jobs.Where(j => (string)j!["printer_name"]! == s.Kitchen).Select(j => Text(j!)).ToList();
        Assert.Equal(2, tickets.Count); // one when the product was added, one on request
        // Each ticket names the table, shows the line as 1 x product and carries the line's note.
        Assert.All(tickets, t => Assert.Contains($"Masa: {s.Table}", t));
        Assert.All(tickets, t => Assert.Contains($"1 x {s.Product}", t));
        Assert.All(tickets, t => Assert.Contains("acılı", t));
        // The bill is the single job on the cashier printer; it is tied to the order and rendered
        // from the report named Hesap Fişi.
        var bill = Assert.Single(jobs, j => (string)j!["printer_name"]! == s.Cashier)!;
        Assert.Equal((s.OrderId, "Hesap Fişi"), ((int)bill["order_id"]!, (string)bill["mrt_name"]!));
        // The price 150.5 is written with two decimals and the currency, and the one-line total
        // matches it.
        Assert.Contains("150.50 TRY", Text(bill));
        Assert.Contains("Toplam: 150.50", Text(bill));
        var tax = (decimal)(await ApiHost.Send(s.Admin, Get, $"/api/v1/Order/{s.OrderId}"))["data"]!["total_tax_amount"]!;
        Assert.True(tax > 0);
        // The tax line shows the order's total_tax_amount formatted with the invariant culture, so
        // it uses a dot for decimals; the tax must be above zero, since the product uses the rate
        // of 8.
        Assert.Contains($"KDV: {tax.ToString(System.Globalization.CultureInfo.InvariantCulture)}", Text(bill));
    }

    [Fact]
    public async Task A32_the_z_report_of_the_day_is_printed_on_the_chosen_printer()
    {
        var s = await OrderWithPrintersAsync(api, Unique("PC-"));
        // The first non-template report of type 20 is used as the Z report.
        var zReport = (int)(await ApiHost.Send(s.Admin, Get, "/api/v1/PelvetroReports?isTemplate=false&reportType=20"))["data"]![0]!["id"]!;

        // Printed for the setup's day on the bill printer chosen by printer_id.
        await ApiHost.Send(s.Admin, Post, "/api/v1/PelvetroReports/print/zreport", new { report_id = zReport, end_of_day_id = s.EndOfDayId, printer_id = s.BillId });

        // The setup's kitchen ticket is queued too, so the job is picked out by the cashier
        // printer's name.
        var job = Assert.Single(await FetchAsync(s.Uuid), j => (string)j!["printer_name"]! == s.Cashier)!;
        Assert.Equal("Z Raporu Fiş", (string)job["mrt_name"]!);
        Assert.StartsWith("Z Raporu", Text(job));
    }

    [Fact]
    public async Task A35_a_job_is_fetched_once_and_a_processed_job_can_be_queued_again()
    {
        var s = await OrderWithPrintersAsync(api, Unique("PC-"));

        // Right after the setup only the kitchen ticket is queued; once fetched, a second fetch
        // returns nothing.
        var ticket = Assert.Single(await FetchAsync(s.Uuid))!;
        Assert.Empty(await FetchAsync(s.Uuid));
        // The job is still listed by the get route, now with is_process true.
        Assert.True((bool)Assert.Single((await ApiHost.Send(s.Admin, Post, "/api/v1/PrinterReportLog/get", new { client_uuid = s.Uuid }))["data"]!.AsArray())!["is_process"]!);

        // Cloning the processed job queues a new one, marked re_print, pointing back to the
        // original through main_id and with the same rendered text.
        await ApiHost.Send(s.Admin, Post, "/api/v1/PrinterReportLog/clonereportlog", new { id = (int)ticket["id"]! });
        var again = Assert.Single(await FetchAsync(s.Uuid))!;
        Assert.Equal((true, (int)ticket["id"]!, Text(ticket)), ((bool)again["re_print"]!, (int)again["main_id"]!, Text(again)));
        // Cloning an id that does not exist answers PrinterReportLogNotFound.
        Assert.Equal("PrinterReportLogNotFound", Error(await ApiHost.Send(s.Admin, Post, "/api/v1/PrinterReportLog/clonereportlog", new { id = int.MaxValue })));
    }

    [Fact]
    public async Task A31_report_templates_are_listed_read_created_updated_synced_and_deleted()
    {
        var admin = await api.LoginAsync();
        var reports = (await ApiHost.Send(admin, Get, "/api/v1/PelvetroReports?isTemplate=false"))["data"]!.AsArray();
        // Among the organization's reports, system_defined_key 5 is the Z report copy and 1 the
        // receipt; the single template with key 5 is the source for cloning and syncing.
        var zCopy = reports.First(r => (int?)r!["system_defined_key"] == 5)!;
        var receipt = reports.First(r => (int?)r!["system_defined_key"] == 1)!;
        var template = Assert.Single((await ApiHost.Send(admin, Get, "/api/v1/PelvetroReports?isTemplate=true&systemDefinedKey=5"))["data"]!.AsArray())!;
        // Decodes content_base64 of a content response as UTF-8 text.
        string Content(JsonNode r) => Encoding.UTF8.GetString(Convert.FromBase64String((string)r["data"]!["content_base64"]!));
        Assert.Equal("Z Raporu Fiş", (string)(await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports/{zCopy["id"]}"))["data"]!["name"]!);

        var name = Unique("Rapor");
        var created = Id(await ApiHost.Send(admin, Post, "/api/v1/PelvetroReports", new { name, clone_from_report_id = (int)template["id"]! }));
        var templateContent = Content(await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports/content/{template["id"]}"));
        // A report cloned from the template starts with the template's content.
        Assert.Equal(templateContent, Content(await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports/content/{created}")));
        const string mine = "{\"ReportName\":\"Benim\",\"Bands\":[{\"Text\":\"Merhaba\"}]}";
        await ApiHost.Send(admin, Patch, "/api/v1/PelvetroReports/content", new { id = created, content_base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(mine)) });
        // Patching the content replaces it with the given JSON, which reads back unchanged.
        Assert.Equal(mine, Content(await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports/content/{created}")));
        // Renames the report and clears print_end_of_day in one PATCH.
        await ApiHost.Send(admin, Patch, "/api/v1/PelvetroReports", new { id = created, name = name + "2", print_end_of_day = false });
        Assert.Equal(name + "2", (string)(await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports/{created}"))["data"]!["name"]!);

        // Sync takes the system template's content again: the organization's copy has one, a clone has none.
        Assert.True((bool)(await ApiHost.Send(admin, Patch, $"/api/v1/PelvetroReports/content/sync?id={zCopy["id"]}"))["status"]!);
        // After sync, the Z report copy holds the template's content.
        Assert.Equal(templateContent, Content(await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports/content/{zCopy["id"]}")));
        // Sync on the clone fails with DataSaveFailed under error_type_name, and the body is still
        // read through Send.
        Assert.Equal("DataSaveFailed", (string?)(await ApiHost.Send(admin, Patch, $"/api/v1/PelvetroReports/content/sync?id={created}"))["error_type_name"]);

        // The receipt report cannot be deleted.
        Assert.Equal("CanNotDeleteReceiptReport", Error((await ApiHost.Try(admin, HttpMethod.Delete, $"/api/v1/PelvetroReports?id={receipt["id"]}")).Body));
        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/PelvetroReports?id={created}");
        // After DELETE the clone no longer appears among reports that are not deleted.
        Assert.Empty((await ApiHost.Send(admin, Get, $"/api/v1/PelvetroReports?isTemplate=false&deleted=false&name={name}"))["data"]!.AsArray());
    }

    [Fact]
    public async Task B3_the_purge_removes_processed_print_jobs_and_keeps_pending_ones()
    {
        var s = await OrderWithPrintersAsync(api, Unique("PC-"));
        // The fetch marks the setup's kitchen ticket processed, while the bill printed afterwards
        // on the bill printer stays pending.
        await FetchAsync(s.Uuid);
        await ApiHost.Send(s.Admin, Post, $"/api/v1/PelvetroReports/print/bill?id={s.OrderId}&specificPrinterId={s.BillId}");

        // The purge is called on the API's own service resolved from a new DI scope, with no route
        // in between.
        using (var scope = api.Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<PrinterReportLogService>().PurgeProcessedRecords();

        var left = (await ApiHost.Send(s.Admin, Post, "/api/v1/PrinterReportLog/get", new { client_uuid = s.Uuid }))["data"]!.AsArray();
        // Only the pending bill is left, on the cashier printer and still unprocessed.
        Assert.Equal((s.Cashier, false), ((string)Assert.Single(left)!["printer_name"]!, (bool)left[0]!["is_process"]!));
    }
}
