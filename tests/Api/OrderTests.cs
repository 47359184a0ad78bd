/*
 * Exercises the order routes end to end with waiter, cashier, courier and admin logins, asserting
 * totals, stock, table status, status history, refusal error codes and posted web-hook events.
 * Each test first builds its own Shop: a freshly named product with two servings, a feature, a
 * table group of three tables and the open day. Tests sharing the host therefore do not see each
 * other's catalogue records. Shop's helpers fill in the fields every order call needs (employee id
 * from the token, order source, day id) and read orders back through GET, so most assertions
 * compare the JSON the API returns.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

// Jobs A25 (take and run orders) and B1 (order events posted to the configured web hooks), as a waiter and a cashier
// would run them; the catalogue, tables and the open day are made through the API by Shop.
[Collection("api")]
public class OrderTests(ApiHost api)
{
    [Fact]
    public async Task A25_a_table_order_is_taken_moved_paid_and_closed()
    {
        var shop = await Shop.CreateAsync(api);
        var (waiter, cashier) = (await api.LoginAsync("garson", "garson"), await api.LoginAsync("kasiyer", "kasiyer"));
        var order = await shop.OpenAsync(waiter, "serve", new { table_id = shop.Tables[0], chair_count = 2 });
        Assert.Equal("Dolu", await Shop.TableStatusAsync(waiter, shop.Tables[0]));
        // A client without a login is refused with 401 on the order list.
        Assert.Equal(401, (await ApiHost.Try(api.Client(), HttpMethod.Get, "/api/v1/Order?serve=true")).Status);

        // Four lines: 100 with the 2.50 feature, 150, 100 and 100, so the total is 102.5 + 150 +
        // 100 + 100 = 452.5. The expected tax adds up as 7.41 for each 100 line and 11.11 for the
        // 150 line (3 × 7.41 + 11.11 = 33.34), with nothing for the feature.
        var lines = await shop.AddAsync(waiter, order, (shop.Serving100, [shop.Feature]), (shop.Serving150, []), (shop.Serving100, []), (shop.Serving100, []));
        Assert.Equal((452.5m, 33.34m), Shop.Totals(await Shop.GetAsync(waiter, order)));
        // The new product has had no stock entered, so four tracked lines take it to -4.
        Assert.Equal(-4m, await shop.StockAsync(api));

        await ApiHost.Send(waiter, HttpMethod.Patch, $"/api/v1/Order/product/{lines[2]}/cancel", new { status_note = "wrong" });
        await ApiHost.Send(waiter, HttpMethod.Patch, $"/api/v1/Order/product/{lines[1]}/free", new { status_note = "treat" });
        Assert.Equal((202.5m, 14.82m), Shop.Totals(await Shop.GetAsync(waiter, order)));
        // Only the cancelled line returns its stock, so -4 becomes -3.
        Assert.Equal(-3m, await shop.StockAsync(api)); // the cancelled line gives its stock back, the free one does not

        // Moves the last 100 line to the third table as a new table order. The response is that
        // new order, numbered one above the source, and the source keeps 102.5 with tax 7.41.
        var moved = (await ApiHost.Send(waiter, HttpMethod.Patch, "/api/v1/Order/product/move", new
        {
            order_product_ids = new[] { lines[3] }, target_order_type = 1, table_id = shop.Tables[2],
            employee_id = Shop.UserId(waiter), order_source_id = 1, end_of_day_id = shop.Day
        }))["data"]!;
        Assert.Equal((100m, 7.41m), Shop.Totals(moved));
        Assert.Equal((int)(await Shop.GetAsync(waiter, order))["order_no"]! + 1, (int)moved["order_no"]!);
        Assert.Equal((102.5m, 7.41m), Shop.Totals(await Shop.GetAsync(waiter, order)));

        // The order is paid in full before the table move, since the rules test shows a move with
        // money still owed is refused.
        await Shop.PayAsync(cashier, order, (1, 1, null, 102.5m));
        await ApiHost.Send(waiter, HttpMethod.Patch, $"/api/v1/Order/{order}/move", new { table_id = shop.Tables[1] });
        Assert.Equal(("Boş", "Dolu"), (await Shop.TableStatusAsync(waiter, shop.Tables[0]), await Shop.TableStatusAsync(waiter, shop.Tables[1])));

        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{order}/close");
        // Recalculating after the close must leave the totals read below unchanged.
        await ApiHost.Send(cashier, HttpMethod.Get, $"/api/v1/Order/{order}/recalculate");
        var closed = await Shop.GetAsync(cashier, order);
        // After close and recalculate the order has status id 7, total and paid both 102.5, and
        // exactly the two history entries. The second table reads free again, and stock stays at
        // -3 because closing does not touch it.
        Assert.Equal((7, 102.5m, 102.5m), ((int)closed["order_status"]!["id"]!, (decimal)closed["total_price"]!, (decimal)closed["total_paid_price"]!));
        Assert.Equal(["Açık Sipariş", "Sipariş Kapandı"], closed["order_status_history"]!.AsArray().Select(h => (string)h!["status"]!));
        Assert.Equal("Boş", await Shop.TableStatusAsync(waiter, shop.Tables[1]));
        Assert.Equal(-3m, await shop.StockAsync(api));
    }

    [Fact]
    public async Task A25_packet_orders_are_delivered_and_the_courier_repays()
    {
        var shop = await Shop.CreateAsync(api);
        var (admin, cashier, courier) = (await api.LoginAsync(), await api.LoginAsync("kasiyer", "kasiyer"), await api.LoginAsync("kurye", "kurye"));
        // The courier's id comes from its own token and is sent as courier_id for delivery and
        // repayment.
        var courierId = Shop.UserId(courier);
        // The address lies in a new takeaway area with minimum price 120, which the single 150
        // line clears.
        var address = await shop.AddressAsync(admin, minimumPrice: 120m);

        var saved = await shop.OpenAsync(cashier, "packet", new { address_id = address, customer_id = Shop.UserId(admin), payment_preference_id = 1 });
        await shop.AddAsync(cashier, saved, (shop.Serving150, []));
        // Handing the order over with take_over true gives status id 5 and records the courier on
        // the order.
        await ApiHost.Send(cashier, HttpMethod.Patch, "/api/v1/Order/packet/delivery", new { courier_id = courierId, take_over = true, order_ids = new[] { saved } });
        var taken = await Shop.GetAsync(cashier, saved);
        Assert.Equal((5, courierId), ((int)taken["order_status"]!["id"]!, (int)taken["courier_id"]!));
        // The order is paid 150, then the courier repayment closes it with status id 7. The area's
        // 120 minimum appears as take_away_area_amount, and the courier log lists 150 against this
        // order.
        await Shop.PayAsync(cashier, saved, (1, 2, null, 150m));
        await ApiHost.Send(cashier, HttpMethod.Patch, "/api/v1/Order/courier/repayment", new { courier_id = courierId, order_ids = new[] { saved } });
        var repaid = await Shop.GetAsync(cashier, saved);
        Assert.Equal((7, 120m), ((int)repaid["order_status"]!["id"]!, (decimal)repaid["take_away_area_amount"]!));
        Assert.Equal(["Açık Sipariş", "Yolda", "Sipariş Kapandı"], repaid["order_status_history"]!.AsArray().Select(h => (string)h!["status"]!));
        var log = await ApiHost.Send(cashier, HttpMethod.Get, $"/api/v1/User/courier/{courierId}/log?isordertransaction=true");
        Assert.Contains(log["data"]!.AsArray(), l => (int)l!["order_id"]! == saved && (decimal)l["payment_amount"]! == 150m);

        // again reuses the saved address without a payment preference. typed gives the customer
        // and address fields inline instead of an address id, and they are read back unchanged.
        var again = await shop.OpenAsync(cashier, "packet", new { address_id = address, customer_id = Shop.UserId(admin) });
        var typed = await shop.OpenAsync(cashier, "packet", new
        {
            customer_name = "Veli", customer_last_name = "Kaya", customer_phone_number = "5551112233", district = "Kadıköy",
            general_address = "Cadde 2", latitude = 40.99m, longitude = 29.02m, payment_preference_id = 1
        });
        var typedIn = await Shop.GetAsync(cashier, typed);
        Assert.Equal(("Veli", "Kaya", "5551112233", "Kadıköy", "Cadde 2", 40.99m, 29.02m), ((string)typedIn["customer_name"]!, (string)typedIn["customer_last_name"]!,
            (string)typedIn["customer_phone_number"]!, (string)typedIn["district"]!, (string)typedIn["general_address"]!, (decimal)typedIn["latitude"]!, (decimal)typedIn["longitude"]!));
        await shop.AddAsync(cashier, again, (shop.Serving150, []));
        await shop.AddAsync(cashier, typed, (shop.Serving100, []));
        await ApiHost.Send(cashier, HttpMethod.Patch, "/api/v1/Order/packet/delivery", new { courier_id = courierId, take_over = true, order_ids = new[] { again, typed } });
        // Builds one delivered entry: the courier's position at the door and a single cash payment
        // of the given amount.
        object AtDoor(int order, decimal cash) => new
        {
            order_id = order, delivery_date = DateTime.Now, latitude = 41.01m, longitude = 28.97m,
            payments = new[] { new { payment_type_id = 1, payment_method_id = 1, price = cash } }
        };
        // Once the courier reports both delivered, typed has status id 6, paid 100 and the door
        // latitude. The saved address used by again also takes latitude 41.01.
        await ApiHost.Send(courier, HttpMethod.Patch, "/api/v1/Order/packet/delivered", new { courier_id = courierId, orders = new[] { AtDoor(again, 150m), AtDoor(typed, 100m) } });
        var delivered = await Shop.GetAsync(cashier, typed);
        Assert.Equal((6, 100m, 41.01m), ((int)delivered["order_status"]!["id"]!, (decimal)delivered["total_paid_price"]!, (decimal)delivered["latitude"]!));
        Assert.Equal(41.01m, (decimal)(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Address/{address}"))["data"]!["latitude"]!);
        // Closing a delivered order takes it to status id 7.
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{typed}/close");
        Assert.Equal(7, (int)(await Shop.GetAsync(cashier, typed))["order_status"]!["id"]!);
    }

    [Fact]
    public async Task A25_counter_orders_are_numbered_per_kind_listed_noted_and_cancelled()
    {
        var shop = await Shop.CreateAsync(api);
        var cashier = await api.LoginAsync("kasiyer", "kasiyer");
        // Each lookup list behind the order screens must be non-empty.
        foreach (var lookup in new[] { "orderstatus", "orderitemstatus", "ordertype", "ordersource" })
            Assert.NotEmpty((await ApiHost.Send(cashier, HttpMethod.Get, $"/api/v1/Order/{lookup}"))["data"]!.AsArray());

        // Two comeget orders opened in a row get consecutive order numbers.
        var first = await shop.OpenAsync(cashier, "comeget", new { customer_name = "Ali" });
        var second = await shop.OpenAsync(cashier, "comeget", new { customer_name = "Ayşe" });
        var self = await shop.OpenAsync(cashier, "selfservice", new { });
        var named = await shop.OpenAsync(cashier, "namedservice", new { table_group_id = shop.TableGroup });
        Assert.Equal((int)(await Shop.GetAsync(cashier, first))["order_no"]! + 1, (int)(await Shop.GetAsync(cashier, second))["order_no"]!);
        // The list query names differ from the open routes (comegetit for comeget). Each order
        // must carry its expected order type id and appear in the list of its kind.
        foreach (var (id, kind, type) in new[] { (first, "comegetit", 3), (self, "selfservice", 4), (named, "namedservice", 5) })
        {
            Assert.Equal(type, (int)(await Shop.GetAsync(cashier, id))["order_type"]!["id"]!);
            Assert.Contains((await ApiHost.Send(cashier, HttpMethod.Get, $"/api/v1/Order?{kind}=true"))["data"]!.AsArray(), o => (int)o!["id"]! == id);
        }

        // The note goes through the detail route and the payment preference through the order
        // update. The preference is read back by its name.
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/detail/{self}", new { note = "no onions" });
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{self}", new { employee_id = Shop.UserId(cashier), payment_preference_id = 2 });
        var noted = await Shop.GetAsync(cashier, self);
        Assert.Equal(("no onions", "Kredi Kartı"), ((string)noted["note"]!, (string)noted["payment_method_preference"]!));

        // Moving the named-service order onto a table with target_type 1 gives the table the
        // status text asserted here, not the one a served order gives.
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{named}/move", new { target_type = 1, table_id = shop.Tables[0] });
        Assert.Equal("Sipariş Alındı", await Shop.TableStatusAsync(cashier, shop.Tables[0]));

        // Cancelling adds a last history entry with the asserted status text.
        await ApiHost.Send(cashier, HttpMethod.Patch, "/api/v1/Order/cancel", new { id = first, note = "left" });
        Assert.Equal("İptal Edildi", (string)(await Shop.GetAsync(cashier, first))["order_status_history"]!.AsArray().Last()!["status"]!);
    }

    [Fact]
    public async Task Order_rules_refuse_a_closed_day_cancelling_twice_moves_to_the_same_table_or_unpaid_and_small_packets()
    {
        var shop = await Shop.CreateAsync(api);
        var (admin, waiter) = (await api.LoginAsync(), await api.LoginAsync("garson", "garson"));
        // int.MaxValue serves as a day id no open day can have, so opening the order is refused
        // with NotStartDay.
        var noDay = await ApiHost.Try(waiter, HttpMethod.Post, "/api/v1/Order/serve",
            new { employee_id = Shop.UserId(waiter), table_id = shop.Tables[0], order_source_id = 1, end_of_day_id = int.MaxValue });
        Assert.Equal("NotStartDay", (string)noDay.Body!["error"]!);

        var order = await shop.OpenAsync(waiter, "serve", new { table_id = shop.Tables[0] });
        var lines = await shop.AddAsync(waiter, order, (shop.Serving100, []), (shop.Serving100, []));
        // The first cancel succeeds, so the same line cannot be cancelled twice.
        await ApiHost.Send(waiter, HttpMethod.Patch, $"/api/v1/Order/product/{lines[0]}/cancel", new { status_note = "x" });
        Assert.Equal("OrderProductCancelStatusProcessed", await Error(waiter, HttpMethod.Patch, $"/api/v1/Order/product/{lines[0]}/cancel", new { status_note = "x" }));
        // Moving a line to the table its order already sits on is refused.
        Assert.Equal("CanNotMoveProductSourceAndTargetTablesAreSame", await Error(waiter, HttpMethod.Patch, "/api/v1/Order/product/move", new
        {
            order_product_ids = new[] { lines[1] }, target_order_type = 1, table_id = shop.Tables[0],
            employee_id = Shop.UserId(waiter), order_source_id = 1, end_of_day_id = shop.Day
        }));
        // The order still owes for its remaining 100 line, so moving it to another table is
        // refused.
        Assert.Equal("MoveOrderOnlyRemainingPriceIsZero", await Error(waiter, HttpMethod.Patch, $"/api/v1/Order/{order}/move", new { table_id = shop.Tables[1] }));

        var counter = await shop.OpenAsync(waiter, "comeget", new { });
        // A counter order cancelled once cannot be cancelled again.
        await ApiHost.Send(waiter, HttpMethod.Patch, "/api/v1/Order/cancel", new { id = counter, note = "x" });
        Assert.Equal("CancelOrderNotUpdate", await Error(waiter, HttpMethod.Patch, "/api/v1/Order/cancel", new { id = counter, note = "x" }));

        // A single 100 line is below the area minimum of 120. The add is refused and the order
        // total stays 0.
        var packet = await shop.OpenAsync(waiter, "packet", new { address_id = await shop.AddressAsync(admin, minimumPrice: 120m), customer_id = Shop.UserId(admin) });
        Assert.Equal("LesThanMinPrice", await Error(waiter, HttpMethod.Post, "/api/v1/Order/product",
            new { order_id = packet, products = new[] { new { product_id = shop.Product, serving_id = shop.Serving100, feature_ids = Array.Empty<int>() } } }));
        Assert.Equal(0m, (decimal)(await Shop.GetAsync(waiter, packet))["total_price"]!);
    }

    [Fact]
    public async Task B1_order_events_are_posted_to_the_configured_web_hooks()
    {
        var shop = await Shop.CreateAsync(api);
        // Port 0 makes the system pick a free port. The TcpListener releases it at once so
        // HttpListener can take the same port for the hook URL.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/hook/";
        listener.Stop();
        using var receiver = new HttpListener { Prefixes = { url } };
        receiver.Start();
        var events = new ConcurrentQueue<JsonNode>();
        // Background receiver: each request body is parsed and queued, then the response closed.
        // The loop ends through the caught exceptions once the listener is stopped or disposed at
        // the end of the test.
        _ = Task.Run(async () =>
        {
            try
            {
                while (receiver.IsListening)
                {
                    var context = await receiver.GetContextAsync();
                    using (var reader = new StreamReader(context.Request.InputStream)) events.Enqueue(JsonNode.Parse(await reader.ReadToEndAsync())!);
                    context.Response.Close();
                }
            }
            catch (HttpListenerException) { } // stopped
            catch (ObjectDisposedException) { }
        });
        // ClientWith gives a client whose host has web hooks enabled and pointed at the receiver.
        // The cashier's bearer token is copied from a normal login and the OrganizationId header
        // set by hand.
        var cashier = api.ClientWith(("AppConfig:WebHooks:Enabled", "true"), ("AppConfig:WebHooks:Urls:0", url));
        cashier.DefaultRequestHeaders.Authorization = (await api.LoginAsync("kasiyer", "kasiyer")).DefaultRequestHeaders.Authorization;
        cashier.DefaultRequestHeaders.Add("OrganizationId", "1");

        var order = await shop.OpenAsync(cashier, "selfservice", new { });
        await shop.AddAsync(cashier, order, (shop.Serving100, []));
        await Shop.PayAsync(cashier, order, (1, 1, null, 100m));
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{order}/close");

        // Hooks may arrive after the calls return, so the test polls up to 50 × 100 ms = 5 s until
        // all four names are seen. It then checks their order with any other event types filtered
        // out.
        string[] expected = ["OrderCreated", "OrderProductAdded", "PaymentReceived", "OrderClosed"];
        string[] Seen() => events.Select(e => (string)e["EventTypeName"]!).ToArray();
        for (var i = 0; i < 50 && !expected.All(Seen().Contains); i++) await Task.Delay(100);
        Assert.Equal(expected, Seen().Where(expected.Contains));
        // The close event's Data.Id ties the hook to this order.
        Assert.Equal(order, (int)events.First(e => (string)e["EventTypeName"]! == "OrderClosed")["Data"]!["Id"]!);
    }

    /// <summary>
    /// Returns the error code from the body of a call expected to be refused.
    /// </summary>
    static async Task<string> Error(HttpClient client, HttpMethod method, string url, object body) =>
        (string)(await ApiHost.Try(client, method, url, body)).Body!["error"]!;
}

/// <summary>
/// A product with two servings (100 and 150, 8 % tax, stock tracked), a feature (2.50), a table group with three
/// tables and the open day, made through the catalogue routes for the order and payment tests.
/// </summary>
public sealed record Shop(string Name, int Product, int Serving100, int Serving150, int Feature, int TableGroup, int[] Tables, int Day)
{
    /// <summary>
    /// Logs in as admin and creates everything under one name: "O" plus eight hex digits of a new
    /// GUID. The stock search and list lookups therefore find only this shop's records. Post
    /// returns the new record's data.id and List returns the data array.
    /// </summary>
    public static async Task<Shop> CreateAsync(ApiHost api)
    {
        var admin = await api.LoginAsync();
        var name = "O" + Guid.NewGuid().ToString("N")[..8];
        async Task<int> Post(string route, object body) => (int)(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/" + route, body))["data"]!["id"]!;
        async Task<JsonArray> List(string route) => (await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/" + route))["data"]!.AsArray();

        // Picks the tax definition whose rate is 8.
        var tax = (int)(await List("TaxDefinition")).First(t => (int)t!["tax"]! == 8)!["id"]!;
        var servingTypes = await List("ServingType");
        var menu = await Post("Menu", new { name, active = true, menu_group_ids = Array.Empty<int>() });
        var menuGroup = await Post("MenuGroup", new { name, active = true, menu_id = menu, product_ids = Array.Empty<int>() });
        // The product's default serving uses the first serving type at price 100. The 150 serving
        // is added separately with the second type.
        var product = await Post("Product", new
        {
            name, active = true, tax_definition_id = tax, report_group_id = await Post("ReportGroup", new { name }),
            stock_measure_unit_id = (int)(await List("MeasureUnit"))[0]!["id"]!, track_stock = true,
            menu_group_ids = new[] { menuGroup }, feature_group_ids = Array.Empty<int>(), printer_ids = Array.Empty<int>(),
            default_serving = new { serving_type_id = (int)servingTypes[0]!["id"]!, value = 1m, price = 100m }
        });
        var serving150 = await Post("Serving", new { serving_type_id = (int)servingTypes[1]!["id"]!, value = 1m, product_id = product, price = 150m, active = true, @default = false });
        // Post reads only the product's id, so the 100 serving is found as the product's serving
        // that is not the 150 one.
        var serving100 = (int)(await List($"Serving?productid={product}")).First(s => (int)s!["id"]! != serving150)!["id"]!;
        var feature = await Post("Feature", new { name, additional_price = 2.5m, active = true, feature_group_ids = Array.Empty<int>() });
        var group = await Post("TableGroup", new { name, active = true });
        var tables = new int[3];
        for (var i = 0; i < tables.Length; i++) tables[i] = await Post("Table", new { name = $"{name}-{i + 1}", chair_count = 4, table_group_id = group, active = true });

        // Tests share one day: the open day is reused when the open route returns a data object,
        // and a new day is started only when there is none.
        var open = await ApiHost.Try(admin, HttpMethod.Get, "/api/v1/EndOfDay/open");
        var day = open.Body?["data"] is JsonObject d ? (int)d["id"]! : await Post("EndOfDay/start", new { start_date_note = name });
        return new Shop(name, product, serving100, serving150, feature, group, tables, day);
    }

    /// <summary>A saved address of the admin user in a new takeaway area with the given minimum price.</summary>
    public async Task<int> AddressAsync(HttpClient admin, decimal minimumPrice)
    {
        // Each call makes a new area named after the shop, so minimum prices from different calls
        // do not mix.
        var area = (int)(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/TakeawayArea", new { name = Name, minimum_price = minimumPrice }))["data"]!["id"]!;
        var address = await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Address/user", new
        {
            name = Name, country_id = 1, province_id = 1, district = "Merkez", general_address = "Cadde 1",
            user_id = UserId(admin), takeaway_area_id = area, phone_number = "5551112233"
        });
        return (int)address["data"]!["id"]!;
    }

    /// <summary>The product's stock on hand, from the stock search.</summary>
    public async Task<decimal> StockAsync(ApiHost api) =>
        (decimal)(await ApiHost.Send(await api.LoginAsync(), HttpMethod.Get, $"/api/v1/Stock/product/by-name?name={Name}"))["data"]![0]!["quantity"]!;

    /// <summary>Opens an order of the kind (serve, packet, comeget, selfservice, namedservice) on the open day.</summary>
    public async Task<int> OpenAsync(HttpClient client, string kind, object fields)
    {
        // Fields are serialized with the API's JSON options into an object so shared fields can be
        // set. These are the caller's user id, order source 1 for serve and 2 for every other
        // kind, and the shop's day. Any of these given by the caller are overwritten.
        var body = JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(fields, ApiHost.Json))!.AsObject();
        body["employee_id"] = UserId(client);
        body["order_source_id"] = kind == "serve" ? 1 : 2;
        body["end_of_day_id"] = Day;
        return (int)(await ApiHost.Send(client, HttpMethod.Post, $"/api/v1/Order/{kind}", body))["data"]!["id"]!;
    }

    /// <summary>Adds one line of the product per serving (with its features); returns the new lines' ids in order.</summary>
    public async Task<int[]> AddAsync(HttpClient client, int order, params (int Serving, int[] Features)[] lines)
    {
        // One request adds all lines. The ids are sorted ascending before returning, and tests
        // index them by the position of each serving passed.
        var added = await ApiHost.Send(client, HttpMethod.Post, "/api/v1/Order/product", new
        {
            order_id = order, products = lines.Select(l => new { product_id = Product, serving_id = l.Serving, feature_ids = l.Features })
        });
        return added["data"]!.AsArray().Select(p => (int)p!["id"]!).OrderBy(id => id).ToArray();
    }

    /// <summary>
    /// One payment request covers the whole order, with no product ids and one entry per (type,
    /// method, tool, price) tuple.
    /// </summary>
    public static Task<JsonNode> PayAsync(HttpClient cashier, int order, params (int Type, int Method, int? Tool, decimal Price)[] payments) =>
        ApiHost.Send(cashier, HttpMethod.Post, "/api/v1/Payment", new
        {
            order_id = order, employee_id = UserId(cashier), order_product_ids = Array.Empty<int>(),
            payments = payments.Select(p => new { payment_type_id = p.Type, payment_method_id = p.Method, payment_tool_id = p.Tool, price = p.Price })
        });

    public static async Task<JsonNode> GetAsync(HttpClient client, int order) =>
        (await ApiHost.Send(client, HttpMethod.Get, $"/api/v1/Order/{order}"))["data"]!;

    public static (decimal Total, decimal Tax) Totals(JsonNode order) => ((decimal)order["total_price"]!, (decimal)order["total_tax_amount"]!);

    public static async Task<string> TableStatusAsync(HttpClient client, int table) =>
        (string)(await ApiHost.Send(client, HttpMethod.Get, $"/api/v1/Table/{table}"))["data"]!["status"]!["status"]!;

    /// <summary>The user id from the client's token ("Id" claim).</summary>
    public static int UserId(HttpClient client)
    {
        // The token's middle part is base64url, so '-' and '_' are mapped back to '+' and '/'. It
        // is then padded with '=' to a multiple of 4: length 10 gets (4 - 2) % 4 = 2, length 12
        // gets none. The decoded JSON holds Id as a string, which is parsed to int.
        var payload = client.DefaultRequestHeaders.Authorization!.Parameter!.Split('.')[1].Replace('-', '+').Replace('_', '/');
        payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
        return int.Parse((string)JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)))!["Id"]!);
    }
}
