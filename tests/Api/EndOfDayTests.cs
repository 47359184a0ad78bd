/*
 * Exercises the business-day cycle through the HTTP API. A test opens a fresh day, builds
 * catalogue data, an order and payments through the DayBook helpers, then closes the day and
 * checks what the end-of-day, ERP integration and income-expense routes report for it. The helpers
 * send through ApiHost and mostly unwrap the response's data member. A test depends on the one
 * open day the server holds, so NewDayAsync closes whatever day is open before starting another,
 * which keeps each test's sums to what it booked.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

// Jobs A10 (open and close the business day), A11 (the ERP export the ERP tool reads) and A16 (cash income and
// expense), with orders and payments taken through the Order and Payment routes; the catalogue is made by DayBook.
[Collection("api")]
public class EndOfDayTests(ApiHost api)
{
    [Fact]
    public async Task A10_a_day_is_closed_and_its_open_order_and_payment_carried_to_the_next_day()
    {
        var admin = await api.LoginAsync();
        // The seeded admin's id, taken from a separate login, is booked as the employee on orders,
        // payments and cash entries.
        var me = await DayBook.UserIdAsync(api);
        var day = await DayBook.NewDayAsync(admin);
        // The day just started must be the one the open route reports.
        Assert.Equal(day, (int)(await DayBook.Get(admin, "EndOfDay/open"))["id"]!);
        // One product at 100 with no recipe; the unique name keeps it apart from products made by
        // other tests.
        var (product, serving) = await DayBook.ProductAsync(admin, DayBook.Unique("E"), 100m);
        // A comeget order (order source 2 in OrderAsync) of one line with no extra fields and no
        // features, so the order is worth 100.
        var (order, _) = await DayBook.OrderAsync(admin, me, day, "comeget", null, (product, serving, []));
        // Pays only 30 of the 100 with method 1, so the order is still open when the day is
        // closed.
        await DayBook.PayAsync(admin, me, order, (1, 30m));

        var closed = await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/EndOfDay/end", new { end_date_note = "closed" });
        // Closing reports the day as no longer open, keeps the note, and counts the 30 already
        // paid on the still-open order as the payments carried over.
        Assert.Equal((false, "closed", 30m), ((bool)closed["data"]!["open"]!, (string)closed["data"]!["end_date_note"]!, (decimal)closed["data"]!["open_order_transfer_payments_total"]!));
        Assert.NotNull(closed["data"]!["end_date"]);
        // The closed day now appears in the list filtered by open=false.
        Assert.Contains((await DayBook.Get(admin, "EndOfDay?open=false")).AsArray(), d => (int)d!["id"]! == day);

        var next = await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/EndOfDay/start", new { start_date_note = "next" });
        // The next day starts open and shows the same 30 carried in.
        Assert.Equal((true, 30m), ((bool)next["data"]!["open"]!, (decimal)next["data"]!["open_order_transfer_payments_total"]!));
        // The open order has moved to the new day's id, while the old day stays closed.
        Assert.Equal(DayBook.Id(next), (int)(await DayBook.Get(admin, $"Order/{order}"))["end_of_day_id"]!);
        Assert.False((bool)(await DayBook.Get(admin, $"EndOfDay/{day}"))["open"]!);
        // Paying the remaining 70 brings the payments to 30 + 70 = 100, after which the order is
        // closed, so no open order is left to be carried at the next close.
        await DayBook.PayAsync(admin, me, order, (1, 70m));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/{order}/close");
    }

    [Fact]
    public async Task A11_the_erp_tool_reads_the_closed_day_with_its_sales_payment_material_and_income_expense()
    {
        var admin = await api.LoginAsync();
        var me = await DayBook.UserIdAsync(api);
        var day = await DayBook.NewDayAsync(admin);
        var name = DayBook.Unique("X");
        // Both materials share the test's unique name as a prefix, and MaterialAsync stocks each
        // in kilograms.
        var (flour, cheese) = (await DayBook.MaterialAsync(admin, name + "flour"), await DayBook.MaterialAsync(admin, name + "cheese"));
        // The product's serving recipe uses 0.25 of flour per serving.
        var (product, serving) = await DayBook.ProductAsync(admin, name, 100m, (flour, 0.25m));
        // The extra-cheese option costs 10 and, on this serving, adds 0.1 cheese and 0.05 flour.
        var extraCheese = await DayBook.FeatureAsync(admin, name, 10m, serving, (cheese, 0.1m), (flour, 0.05m));
        // Two lines of the same product and serving, only the first with the option: product price
        // 2 x 100 = 200, option 10, order total 210.
        var (order, _) = await DayBook.OrderAsync(admin, me, day, "comeget", null, (product, serving, [extraCheese]), (product, serving, []));
        // Payments of 150 by method 1 and 60 by method 2 cover the 210 in full, so the order can
        // be closed.
        await DayBook.PayAsync(admin, me, order, (1, 150m), (2, 60m));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/{order}/close");
        // Cash entries on the open day: 40 income and 15 expense, the expense marked by multiplier
        // -1.
        await DayBook.Post(admin, "IncomeExpense", new { amount = 40m, multiplier = 1, description = "tips", trans_date = DateTime.Now, employee_id = me });
        await DayBook.Post(admin, "IncomeExpense", new { amount = 15m, multiplier = -1, description = "ice", trans_date = DateTime.Now, employee_id = me });
        // The day is closed so the ERP routes read it as finished, and a new day is started
        // straight after so that a day is open again.
        await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/EndOfDay/end", new { end_date_note = "erp" });
        await DayBook.NewDayAsync(admin);

        // the ERP tool's requests (PrisaRelTransactionService): dates as it formats them, the day id in the query
        var today = DateTime.Today;
        // The range runs from midnight today to 23:59:59, with the time joined to the date by a
        // space; the closed day must fall inside it with open false.
        Assert.Contains((await DayBook.Get(admin, $"ErpIntegration/endofday?startDate={today:yyyy-MM-dd}&endDate={today:yyyy-MM-dd} 23:59:59")).AsArray(),
            d => (int)d!["id"]! == day && !(bool)d["open"]!);
        // The two order lines of one product fold into a single sales row: count 2, product price
        // 200, feature price 10 and total 210, under the status name Order.
        var sale = Assert.Single((await DayBook.Get(admin, $"ErpIntegration/sales-transaction?endOfDayId={day}")).AsArray());
        Assert.Equal((product, 2, 200m, 10m, 210m, "Order"), ((int)sale!["product_id"]!, (int)sale["product_count"]!, (decimal)sale["total_product_price"]!,
            (decimal)sale["total_feature_price"]!, (decimal)sale["total_price"]!, (string)sale["order_product_status_name"]!));
        var payments = (await DayBook.Get(admin, $"ErpIntegration/payment-transaction?endOfDayId={day}")).AsArray();
        // One payment row per method, sorted by method id so the response order does not matter;
        // here the source id is expected to equal the method id.
        Assert.Equal([(1, 1, 150m), (2, 2, 60m)], payments.Select(p => ((int)p!["payment_method_id"]!, (int)p["payment_source_id"]!, (decimal)p["total_price"]!)).OrderBy(p => p.Item1));
        var materials = (await DayBook.Get(admin, $"ErpIntegration/material-transaction?endOfDayId={day}")).AsArray();
        // Flour totals 0.25 x 2 from the serving recipe plus 0.05 from the option, giving 0.55;
        // cheese is only the option's 0.1. The expected item counts, 2 and 1, match the number of
        // order lines using each material. The expected order assumes flour, created first, has
        // the lower id.
        Assert.Equal([(flour, 0.55m, 2), (cheese, 0.1m, 1)], materials.Select(m => ((int)m!["material_id"]!, (decimal)m["total_quantity"]!, (int)m["item_count"]!)).OrderBy(m => m.Item1));
        var cash = Assert.Single((await DayBook.Get(admin, $"ErpIntegration/income-expense?endOfDayId={day}")).AsArray());
        // One income-expense row for the day: income 40, expense kept signed as -15, and total 40
        // - 15 = 25.
        Assert.Equal((40m, -15m, 25m), ((decimal)cash!["income_total"]!, (decimal)cash["expense_total"]!, (decimal)cash["total"]!));
    }

    [Fact]
    public async Task A16_income_and_expense_are_recorded_summed_per_day_and_employee_and_deleted()
    {
        var admin = await api.LoginAsync();
        // The cashier's id comes from logging in as the seeded user kasiyer, whose password
        // UserIdAsync takes to be the user name.
        var (me, cashier) = (await DayBook.UserIdAsync(api), await DayBook.UserIdAsync(api, "kasiyer"));
        var day = await DayBook.NewDayAsync(admin);
        var income = await DayBook.Post(admin, "IncomeExpense", new { amount = 40m, multiplier = 1, description = "tips", trans_date = DateTime.Now, employee_id = me });
        // The expense is booked for the other employee, so the per-employee sums below have one
        // row each.
        var expense = await DayBook.Post(admin, "IncomeExpense", new { amount = 15m, multiplier = -1, description = "ice", trans_date = DateTime.Now, employee_id = cashier });
        var recorded = await DayBook.Get(admin, $"IncomeExpense/{expense}");
        // The stored entry keeps multiplier -1 and is attached to the open day, although the
        // request names no day.
        Assert.Equal((-1, day, cashier), ((int)recorded["multiplier"]!, (int)recorded["end_of_day_id"]!, (int)recorded["employee_id"]!));
        Assert.Equal(2, (await DayBook.Get(admin, $"IncomeExpense?endOfDayId={day}")).AsArray().Count);

        // The day's sum comes back as an array whose first element holds the totals: 40 income,
        // -15 expense, total 25 over 2 entries.
        var sum = (await DayBook.Get(admin, $"IncomeExpense/sum?endOfDayId={day}"))[0]!;
        Assert.Equal((40m, -15m, 25m, 2), ((decimal)sum["income_total"]!, (decimal)sum["expense_total"]!, (decimal)sum["total"]!, (int)sum["total_count"]!));
        var byEmployee = (await DayBook.Get(admin, $"IncomeExpense/sum/emplyee?endOfDayId={day}")).AsArray();
        // Per employee the expense is reported as a positive 15, unlike the day's signed -15, and
        // each employee has zero on the side they did not book.
        Assert.Equal([(me, 40m, 0m), (cashier, 0m, 15m)], byEmployee.Select(e => ((int)e!["employee_id"]!, (decimal)e["income_total"]!, (decimal)e["expense_total"]!)).OrderBy(e => e.Item1));

        // PATCH with the id marks the expense deleted. The sum then reports it as deleted_total 15
        // in 1 entry, and the day's total rises from 25 to 40 because only the income still
        // counts.
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/IncomeExpense?id={expense}");
        sum = (await DayBook.Get(admin, $"IncomeExpense/sum?endOfDayId={day}"))[0]!;
        Assert.Equal((15m, 1, 40m), ((decimal)sum["deleted_total"]!, (int)sum["deleted_count"]!, (decimal)sum["total"]!));
        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/IncomeExpense?id={income}");
        // DELETE removes the income from the day's list entirely, while the entry marked deleted
        // by PATCH is still listed.
        Assert.Equal([expense], (await DayBook.Get(admin, $"IncomeExpense?endOfDayId={day}")).AsArray().Select(e => (int)e!["id"]!));
        // An employee's total is income less expense, as the day's.
        await DayBook.Post(admin, "IncomeExpense", new { amount = 30m, multiplier = 1, description = "tips", trans_date = DateTime.Now, employee_id = me });
        // The employee's total is 30 - 10 = 20; the earlier 40 income was removed by DELETE and
        // does not add to it.
        await DayBook.Post(admin, "IncomeExpense", new { amount = 10m, multiplier = -1, description = "ice", trans_date = DateTime.Now, employee_id = me });
        Assert.Equal(20m, (decimal)(await DayBook.Get(admin, $"IncomeExpense/sum/emplyee?endOfDayId={day}")).AsArray().Single(e => (int)e!["employee_id"]! == me)!["total"]!);
    }

    [Fact]
    public async Task A_second_day_cannot_start_while_one_is_open_and_without_an_open_day_nothing_is_closed_or_booked()
    {
        var admin = await api.LoginAsync();
        await DayBook.NewDayAsync(admin);
        // While a day is open, a second start is refused with status 400.
        Assert.Equal((400, "AvailableOpenDay"), await DayBook.ErrorAsync(admin, HttpMethod.Post, "EndOfDay/start", new { start_date_note = "again" }));

        await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/EndOfDay/end", new { end_date_note = "x" });
        // With no day open, each of these refusals comes back with status 200 and an error name:
        // reading or closing the open day, booking cash and creating a stock receipt.
        Assert.Equal((200, "EndOfDayNotFound"), await DayBook.ErrorAsync(admin, HttpMethod.Get, "EndOfDay/open"));
        Assert.Equal((200, "EndOfDayNotFound"), await DayBook.ErrorAsync(admin, HttpMethod.Post, "EndOfDay/end", new { end_date_note = "x" }));
        Assert.Equal((200, "EndOfDayNotOpen"), await DayBook.ErrorAsync(admin, HttpMethod.Post, "IncomeExpense",
            new { amount = 5m, multiplier = 1, description = "x", trans_date = DateTime.Now, employee_id = await DayBook.UserIdAsync(api) }));
        Assert.Equal((200, "EndOfDayNotFound"), await DayBook.ErrorAsync(admin, HttpMethod.Post, "Stock/receipt", new { tran_date = DateTime.Now, description = "x", stock_receipt_type = 10 }));
        // Leaves a new day open once the checks are done.
        await DayBook.NewDayAsync(admin);
    }
}

/// <summary>
/// Catalogue data, days and orders for the end-of-day, report and stock tests, made through the routes as a user would.
/// </summary>
public static class DayBook
{
    /// <summary>
    /// Appends the first 8 hex digits of a new GUID (the N format has no dashes), so "E" becomes a
    /// 9-character name that runs are unlikely to repeat.
    /// </summary>
    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Reads data.id of a response envelope; it is used on create and login responses, which answer
    /// the row under data.
    /// </summary>
    public static int Id(JsonNode node) => (int)node["data"]!["id"]!;

    public static async Task<int> Post(HttpClient client, string route, object body) => Id(await ApiHost.Send(client, HttpMethod.Post, "/api/v1/" + route, body));

    /// <summary>
    /// The route is relative to /api/v1/; the result is the data member, an object or an array
    /// depending on the route.
    /// </summary>
    public static async Task<JsonNode> Get(HttpClient client, string route) => (await ApiHost.Send(client, HttpMethod.Get, "/api/v1/" + route))["data"]!;

    /// <summary>The status and error name of a refused request.</summary>
    public static async Task<(int, string)> ErrorAsync(HttpClient client, HttpMethod method, string route, object? body = null)
    {
        // Try hands back the status together with the parsed body, so the caller can compare both;
        // the body is expected to carry an error name.
        var (status, json) = await ApiHost.Try(client, method, "/api/v1/" + route, body);
        return (status, (string)json!["error"]!);
    }

    /// <summary>The seeded user's id, as the login answers it.</summary>
    public static async Task<int> UserIdAsync(ApiHost api, string user = "admin") =>
        Id(await ApiHost.Send(api.Client(), HttpMethod.Post, "/api/v1/Login", new { user_name_or_mail = user, password = user }));

    /// <summary>Closes the open day, if there is one, and starts a new one, so that the day holds only what the test makes.</summary>
    public static async Task<int> NewDayAsync(HttpClient client)
    {
        // The open route answers an object under data only when a day is open; otherwise the close
        // is skipped, since closing with no open day is refused.
        if ((await ApiHost.Try(client, HttpMethod.Get, "/api/v1/EndOfDay/open")).Body?["data"] is JsonObject)
            await ApiHost.Send(client, HttpMethod.Post, "/api/v1/EndOfDay/end", new { end_date_note = "test" });
        return await Post(client, "EndOfDay/start", new { start_date_note = "test" });
    }

    /// <summary>The open day, started when there is none.</summary>
    public static async Task<int> OpenDayAsync(HttpClient client) =>
        (await ApiHost.Try(client, HttpMethod.Get, "/api/v1/EndOfDay/open")).Body?["data"] is JsonObject day
            ? (int)day["id"]! : await Post(client, "EndOfDay/start", new { start_date_note = "test" });

    /// <summary>
    /// Looks a unit up by its exact name in the unit list; First throws when no unit has that name.
    /// </summary>
    public static async Task<int> UnitAsync(HttpClient client, string name) =>
        (int)(await Get(client, "MeasureUnit")).AsArray().First(u => (string)u!["name"]! == name)!["id"]!;

    /// <summary>A material stocked in kilograms.</summary>
    public static async Task<int> MaterialAsync(HttpClient client, string name) =>
        await Post(client, "Material", new { name, erp_integration_key = name, stock_measure_unit_id = await UnitAsync(client, "Kilogram") });

    /// <summary>A stock-tracked product (in pieces) in a report group of its own, with one serving at the price whose
    /// recipe uses the given materials.</summary>
    public static async Task<(int Product, int Serving)> ProductAsync(HttpClient client, string name, decimal price, params (int Material, decimal Quantity)[] recipe)
    {
        // Each product gets a new report group of the same name, the first tax definition and the
        // first serving type, and its default serving of value 1 carries the price.
        var product = await Post(client, "Product", new
        {
            name, active = true, erp_integration_key = name, tax_definition_id = (int)(await Get(client, "TaxDefinition"))[0]!["id"]!,
            report_group_id = await Post(client, "ReportGroup", new { name }), stock_measure_unit_id = await UnitAsync(client, "Adet"), track_stock = true,
            feature_group_ids = Array.Empty<int>(), menu_group_ids = Array.Empty<int>(), printer_ids = Array.Empty<int>(),
            default_serving = new { serving_type_id = (int)(await Get(client, "ServingType"))[0]!["id"]!, value = 1m, price }
        });
        // The serving made with the product is read back as the first serving listed for it.
        var serving = (int)(await Get(client, $"Serving?productId={product}"))[0]!["id"]!;
        // A recipe is posted only when materials are given, so a call with just a name and price
        // makes a product with no recipe.
        if (recipe.Length > 0)
            await Post(client, "ServingRecipe", new { name, serving_id = serving, items = recipe.Select(r => new { material_id = r.Material, quantity = r.Quantity }) });
        return (product, serving);
    }

    /// <summary>An option at the price whose recipe on the serving uses the given materials.</summary>
    public static async Task<int> FeatureAsync(HttpClient client, string name, decimal price, int serving, params (int Material, decimal Quantity)[] recipe)
    {
        var feature = await Post(client, "Feature", new { name, additional_price = price, active = true, feature_group_ids = Array.Empty<int>() });
        // Unlike ProductAsync, the recipe is always posted, tied to this feature on the given
        // serving.
        await Post(client, "FeatureRecipe", new { name, feature_id = feature, serving_id = serving, items = recipe.Select(r => new { material_id = r.Material, quantity = r.Quantity }) });
        return feature;
    }

    /// <summary>Opens an order of the kind (serve, packet, comeget, selfservice) on the day with the lines; returns the
    /// order and its lines' ids.</summary>
    public static async Task<(int Order, int[] Lines)> OrderAsync(HttpClient client, int employee, int day, string kind, object? fields,
        params (int Product, int Serving, int[] Features)[] lines)
    {
        // Any extra fields are serialized with the API's JSON options into an object. The
        // employee, order source and day are then set on it, overwriting same-named fields; source
        // 1 is used for serve orders and 2 for every other kind.
        var body = JsonNode.Parse(JsonSerializer.Serialize(fields ?? new { }, ApiHost.Json))!.AsObject();
        (body["employee_id"], body["order_source_id"], body["end_of_day_id"]) = (employee, kind == "serve" ? 1 : 2, day);
        // The kind is the last segment of the route, so it must be one the Order routes accept.
        var order = Id(await ApiHost.Send(client, HttpMethod.Post, $"/api/v1/Order/{kind}", body));
        // All lines are added in one request, each with its feature ids as given.
        var added = await ApiHost.Send(client, HttpMethod.Post, "/api/v1/Order/product", new
        {
            order_id = order, products = lines.Select(l => new { product_id = l.Product, serving_id = l.Serving, feature_ids = l.Features })
        });
        // The line ids are returned in the order the response lists them.
        return (order, added["data"]!.AsArray().Select(l => (int)l!["id"]!).ToArray());
    }

    /// <summary>Takes payments (payment method, price) for the whole order.</summary>
    public static async Task PayAsync(HttpClient client, int employee, int order, params (int Method, decimal Price)[] payments) =>
        await ApiHost.Send(client, HttpMethod.Post, "/api/v1/Payment", new
        {
            order_id = order, employee_id = employee, order_product_ids = Array.Empty<int>(),
            payments = payments.Select(p => new { payment_type_id = 1, payment_method_id = p.Method, price = p.Price })
        });
}
