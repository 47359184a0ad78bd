// Jobs A27 (take and cancel payments, payment types), A28 (payment methods), A29 (payment tools) and A30 (payment
// sources), as a cashier would; orders are made with Shop (OrderTests.cs).
[Collection("api")]
public class PaymentTests(ApiHost api)
{
    [Fact]
    public async Task A27_an_order_is_paid_with_each_method_a_payment_is_cancelled_and_the_order_closes()
    {
        var shop = await Shop.CreateAsync(api);
        var cashier = await api.LoginAsync("kasiyer", "kasiyer");
        var order = await shop.OpenAsync(cashier, "selfservice", new { });
        await shop.AddAsync(cashier, order, (shop.Serving150, [shop.Feature]), (shop.Serving100, []));
        // The payment types route must return at least one type.
        Assert.NotEmpty((await ApiHost.Send(cashier, HttpMethod.Get, "/api/v1/Payment/type"))["data"]!.AsArray());

        // 252.50: a 2.50 discount, 100 by card on the Akbank terminal, 50 by meal card, 50 cash, then the meal card is undone
        await Shop.PayAsync(cashier, order, (2, 1, null, -2.5m), (1, 2, 1, 100m), (1, 3, null, 50m));
        // The assertion below expects payments in the order they were taken, so this cash payment,
        // made in a call of its own, comes last.
        await Shop.PayAsync(cashier, order, (1, 1, null, 50m));
        var payments = (await ApiHost.Send(cashier, HttpMethod.Get, $"/api/v1/Payment/order/{order}"))["data"]!.AsArray();
        Assert.Equal(["İndirim/Nakit/", "Ödeme/Kredi Kartı/Akbank Kredi Kartı", "Ödeme/Yemek Kartı/", "Ödeme/Nakit/"],
            payments.Select(p => $"{p!["payment_type_name"]}/{p["payment_method_name"]}/{p["payment_tool_name"]}"));
        // By the order checked just above, index 2 is the meal card.
        var mealCard = (int)payments[2]!["id"]!;
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Payment/cancel/{mealCard}");
        var order1 = await Shop.GetAsync(cashier, order);
        // The cancelled 50 no longer counts: 100 by card + 50 cash = 150 paid. The 250 total and
        // the −2.5 discount stay as they were.
        Assert.Equal((250m, 150m, -2.5m), ((decimal)order1["total_price"]!, (decimal)order1["total_paid_price"]!, (decimal)order1["sub_discount_price"]!));
        // A cancelled payment is still listed: filtering the order's payments by type 6 returns
        // the meal card's id.
        Assert.Contains((await ApiHost.Send(cashier, HttpMethod.Get, $"/api/v1/Payment/order/{order}?paymenttypeid=6"))["data"]!.AsArray(), p => (int)p!["id"]! == mealCard);

        await Shop.PayAsync(cashier, order, (1, 1, null, 120m)); // cash may exceed the rest: 20 change
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{order}/close");
        var closed = await Shop.GetAsync(cashier, order);
        // Status id 7 is what the close leaves. The paid total keeps the whole 120, so it reaches
        // 150 + 120 = 270 and is not capped at the 250 total.
        Assert.Equal((7, 270m), ((int)closed["order_status"]!["id"]!, (decimal)closed["total_paid_price"]!));
    }

    [Fact]
    public async Task A28_A29_A30_payment_methods_and_tools_are_managed_and_sources_listed()
    {
        var admin = await api.LoginAsync();
        // Six hex digits of a new Guid keep this run's method and tool names apart from rows left
        // by earlier runs.
        var name = "PM" + Guid.NewGuid().ToString("N")[..6];
        var sources = (await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/PaymentSource"))["data"]!.AsArray();
        // Only the first two sources are checked, by position, and the update below to source id 2
        // is expected to read back as "Banka".
        Assert.Equal(["Kasa", "Banka"], sources.Select(s => (string)s!["name"]!).Take(2));

        var method = (int)(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Payment/method", new { name, use_payment = true, payment_source_id = 1 }))["data"]!["id"]!;
        // The update changes the name, moves the source from 1 to 2 and turns on use_takeaway; all
        // three are read back next.
        await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/Payment/method/{method}", new { name = name + "x", use_payment = true, use_takeaway = true, payment_source_id = 2 });
        var updated = (await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Payment/method/{method}"))["data"]!;
        Assert.Equal((name + "x", "Banka", true), ((string)updated["name"]!, (string)updated["payment_source"]!["name"]!, (bool)updated["use_takeaway"]!));
        // The new method must also appear in the listing that uses keyvalue=true.
        Assert.Contains((await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Payment/method?keyvalue=true"))["data"]!.AsArray(), m => (int)m!["id"]! == method);

        var tool = (int)(await ApiHost.Send(admin, HttpMethod.Post, "/api/v1/Payment/tool", new { name, payment_method_id = method }))["data"]!["id"]!;
        await ApiHost.Send(admin, HttpMethod.Put, $"/api/v1/Payment/tool/{tool}", new { name = name + "t", payment_method_id = method });
        Assert.Equal(name + "t", (string)(await ApiHost.Send(admin, HttpMethod.Get, $"/api/v1/Payment/tool/{tool}"))["data"]!["name"]!);
        Assert.Contains((await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Payment/tool"))["data"]!.AsArray(), t => (int)t!["id"]! == tool);

        // The tool refers to the method through payment_method_id, so it is deleted before the
        // method.
        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Payment/tool/{tool}");
        await ApiHost.Send(admin, HttpMethod.Delete, $"/api/v1/Payment/method/{method}");
        Assert.DoesNotContain((await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Payment/method"))["data"]!.AsArray(), m => (int)m!["id"]! == method);
    }

    [Fact]
    public async Task Payment_rules_refuse_more_than_the_rest_by_card_closing_underpaid_and_paying_a_closed_order()
    {
        var shop = await Shop.CreateAsync(api);
        var cashier = await api.LoginAsync("kasiyer", "kasiyer");
        // The order holds only Serving100, which leaves 100 to pay.
        var order = await shop.OpenAsync(cashier, "comeget", new { });
        await shop.AddAsync(cashier, order, (shop.Serving100, []));

        // Paying 100.01 with method 2, one cent above the rest, is refused.
        Assert.Equal("PaidMoreThanRemaining", await Error(cashier, "/api/v1/Payment", Pay(order, cashier, 2, 100.01m)));
        await Shop.PayAsync(cashier, order, (1, 2, null, 60m));
        // With 60 of the 100 paid the close is refused. Try returns the error body rather than
        // failing on the error status.
        Assert.Equal("UnderpaidOrderClosed", (string)(await ApiHost.Try(cashier, HttpMethod.Patch, $"/api/v1/Order/{order}/close")).Body!["error"]!);
        await Shop.PayAsync(cashier, order, (1, 2, null, 40m));
        // 60 + 40 covers the 100, so this close goes through.
        await ApiHost.Send(cashier, HttpMethod.Patch, $"/api/v1/Order/{order}/close");
        // Once the order is closed, even a payment of 1 is refused.
        Assert.Equal("CloseOrderNotUpdate", await Error(cashier, "/api/v1/Payment", Pay(order, cashier, 1, 1m)));
    }

    /// <summary>
    /// Builds a body for one payment of type 1 by the given method, made under the cashier's own
    /// user id and tied to no particular order lines.
    /// </summary>
    static object Pay(int order, HttpClient cashier, int method, decimal price) => new
    {
        order_id = order, employee_id = Shop.UserId(cashier), order_product_ids = Array.Empty<int>(),
        payments = new[] { new { payment_type_id = 1, payment_method_id = method, price } }
    };

    /// <summary>
    /// Posts through Try, which does not stop on an error status, and returns only the error code
    /// from the response body.
    /// </summary>
    static async Task<string> Error(HttpClient client, string url, object body) =>
        (string)(await ApiHost.Try(client, HttpMethod.Post, url, body)).Body!["error"]!;
}
