/*
 * Builds one fresh day of orders (served at a table, picked up at the counter, delivered by
 * courier, self-service) and then checks every report sum against totals worked out by hand from
 * those orders. DayBook supplies the day, products, orders and payments; the Order routes free,
 * cancel, close and hand over deliveries; and the Report routes are read with day, status, type
 * and method filters. Because a new day inherits earlier open orders, most reads filter on closed
 * orders, and a few compare a snapshot taken before and after the test's own orders. It also
 * checks that reports refuse a caller who is not logged in or not in the requested organization.
 */
using System.Text.Json.Nodes;

// Job A38: the sales, payment, table, employee, courier, product, report-group and income-expense reports of a day,
// read with real filters over orders taken and paid through the Order and Payment routes (the stock reports are read
// in StockTests).
[Collection("api")]
public class ReportTests(ApiHost api)
{
    // A new day also holds the orders still open from earlier days (StartDay carries them over): the tests close all
    // their orders and read the closed ones (status 7), or compare a total before and after their own orders.
    [Fact]
    public async Task A38_the_reports_of_a_day_total_its_orders_payments_and_cash()
    {
        var admin = await api.LoginAsync();
        // Both ids are later matched against the employee_id and courier_id keys of the report
        // rows.
        var (me, courier) = (await DayBook.UserIdAsync(api), await DayBook.UserIdAsync(api, "kurye"));
        var day = await DayBook.NewDayAsync(admin);
        var name = DayBook.Unique("R");
        var (a, servingA) = await DayBook.ProductAsync(admin, name + "a", 100m);
        var (b, servingB) = await DayBook.ProductAsync(admin, name + "b", 40m);
        var tableGroup = await DayBook.Post(admin, "TableGroup", new { name, active = true });
        var table = await DayBook.Post(admin, "Table", new { name, chair_count = 4, table_group_id = tableGroup, active = true });
        // Snapshot of the free and cancelled totals already in the day from carried-over orders,
        // subtracted further down so that only this test's lines count.
        var carried = await DayBook.Get(admin, $"Report/order-product/sum?endOfDayId={day}");

        var (served, _) = await DayBook.OrderAsync(admin, me, day, "serve", new { table_id = table, chair_count = 2 }, (a, servingA, []));
        await DayBook.PayAsync(admin, me, served, (2, 100m));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/{served}/close");
        // The counter order has three lines: product a, and product b twice; lines holds their
        // order-product ids in that order.
        var (counter, lines) = await DayBook.OrderAsync(admin, me, day, "comeget", null, (a, servingA, []), (b, servingB, []), (b, servingB, []));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/product/{lines[0]}/free", new { status_note = "treat" });
        // With a freed and the second b cancelled, only one b at 40 is left to charge, so 40 paid
        // closes the order.
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/product/{lines[2]}/cancel", new { status_note = "wrong" });
        await DayBook.PayAsync(admin, me, counter, (1, 40m));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/{counter}/close");
        var (packet, _) = await DayBook.OrderAsync(admin, me, day, "packet", new { customer_name = "Ali", general_address = "Cadde 1", payment_preference_id = 1 }, (b, servingB, []));
        // The packet is handed to the courier before payment, and the repayment call then settles
        // it against that courier.
        await ApiHost.Send(admin, HttpMethod.Patch, "/api/v1/Order/packet/delivery", new { courier_id = courier, take_over = true, order_ids = new[] { packet } });
        await DayBook.PayAsync(admin, me, packet, (1, 40m));
        await ApiHost.Send(admin, HttpMethod.Patch, "/api/v1/Order/courier/repayment", new { courier_id = courier, order_ids = new[] { packet } });
        await DayBook.Post(admin, "IncomeExpense", new { amount = 25m, multiplier = 1, description = "tips", trans_date = DateTime.Now, employee_id = me });

        // The orderStatusId=7 filter limits the sums to closed orders, so orders carried into the
        // day stay out of them.
        var closed = $"endOfDayId={day}&orderStatusId=7";
        async Task<JsonArray> Rows(string route) => (await DayBook.Get(admin, $"Report/{route}")).AsArray();
        // Projects each row to a (key, total) tuple and sorts it, so the comparisons do not depend
        // on the order in which the server returns rows.
        IEnumerable<(int, decimal)> Pick(JsonArray rows, string key, string total) => rows.Select(r => ((int)r![key]!, (decimal)r[total]!)).Order();
        var orders = Assert.Single(await Rows($"order/sum?{closed}"))!;
        // Worked total: served 100, plus counter 40 (the free a and the cancelled b excluded),
        // plus packet 40, gives 180, all paid; only the table order sent a chair count, 2.
        Assert.Equal((3, 180m, 180m, 2), ((int)orders["total_order_count"]!, (decimal)orders["total_price"]!, (decimal)orders["total_paid_price"]!, (int)orders["total_chair_count"]!));
        // Adding a type filter narrows the closed orders down to a single order of 40.
        Assert.Equal([(1, 40m)], Pick(await Rows($"order/sum?{closed}&orderTypeId=3"), "total_order_count", "total_price"));
        // Order-type sums return one row per order status; the closed row holds one order of each
        // of the three types.
        var byType = (await Rows($"order-type/sum?endOfDayId={day}")).Single(r => (int)r!["order_status_id"]! == 7)!;
        Assert.Equal([(1, 100m), (1, 40m), (1, 40m)], new[] { "serve", "come_get_it", "packet" }.Select(t => ((int)byType[t + "_order_count"]!, (decimal)byType[t + "_total_price"]!)));
        Assert.Equal([(table, 100m)], Pick(await Rows($"table/sum?{closed}"), "table_id", "total_price"));
        Assert.Equal([(tableGroup, 100m)], Pick(await Rows($"table-group/sum?{closed}"), "table_group_id", "total_price"));
        Assert.Equal([(me, 180m)], Pick(await Rows($"employee/sum?{closed}"), "employee_id", "total_price"));
        // The courier report is filtered by the open day flag instead of an explicit endOfDayId.
        Assert.Equal([(courier, 40m)], Pick(await Rows("courier/sum?queryOpenEndOfDay=true&orderStatusId=7"), "courier_id", "total_price"));

        // Product rows are split by line status: a appears once charged and once as the freed
        // line, and b as two charged lines totalling 80 plus the cancelled line at 40; the filter
        // drops products of other tests.
        Assert.Equal([(a, 1, 1, 100m), (a, 4, 1, 100m), (b, 1, 2, 80m), (b, 3, 1, 40m)], (await Rows($"product/sum?endOfDayId={day}"))
            .Select(r => ((int)r!["product_id"]!, (int)r["order_product_status_id"]!, (int)r["product_count"]!, (decimal)r["total_price"]!)).Where(r => r.Item1 == a || r.Item1 == b).Order());
        // Report-group rows count charged products apart from the freed and cancelled ones, so a
        // has 1 product with 1 free and b has 2 with 1 cancelled.
        Assert.Equal([(7, name + "a", 1, 100m, 1, 0), (7, name + "b", 2, 80m, 0, 1)], (await Rows($"report-group/sum?endOfDayId={day}"))
            .Select(r => ((int)r!["order_status_id"]!, (string)r["report_group_name"]!, (int)r["total_product_count"]!, (decimal)r["total_price"]!, (int)r["free_product_count"]!, (int)r["cancelled_product_count"]!))
            .Where(r => r.Item2.StartsWith(name)));
        var products = await DayBook.Get(admin, $"Report/order-product/sum?endOfDayId={day}");
        // Subtracting the snapshot leaves exactly this test's one free line at 100 and one
        // cancelled line at 40.
        Assert.Equal([1m, 100m, 1m, 40m], new[] { "total_free_product_count", "total_free_product_price", "total_cancelled_product_count", "total_cancelled_product_price" }
            .Select(k => (decimal)products[k]! - (decimal)carried[k]!));

        // Per-method sums: method 1 took 40 from the counter and 40 from the packet, which makes
        // 80, and method 2 took the 100 for the table.
        Assert.Equal([(1, 80m), (2, 100m)], Pick(await Rows($"payment/sum?{closed}"), "payment_method_id", "price"));
        var methods = await DayBook.Get(admin, $"Report/payment-method/sum?endOfDayId={day}");
        Assert.Equal((80m, 100m), ((decimal)methods["total_cash"]!, (decimal)methods["total_credit_card"]!));
        Assert.Equal([(day, 25m)], Pick(await Rows($"income-expense/sum?endOfDayId={day}"), "end_of_day_id", "income_total"));
        Assert.Equal([(me, 25m)], Pick(await Rows($"income-expense/sum-by-employee?endOfDayId={day}"), "employee_id", "total"));

        // The reports want a login, and one of the organization asked for.
        Assert.Equal(401, (await ApiHost.Try(api.Client(), HttpMethod.Get, $"/api/v1/Report/order/sum?{closed}")).Status);
        // A valid login for organization 2 still gets 403, because reports are answered only for
        // an organization the caller belongs to.
        Assert.Equal(403, (await ApiHost.Try(await api.LoginAsync(organizationId: 2), HttpMethod.Get, $"/api/v1/Report/order/sum?{closed}")).Status);
    }

    [Fact]
    public async Task Report_sums_split_payments_by_method_and_orders_by_type_and_status()
    {
        var admin = await api.LoginAsync();
        var me = await DayBook.UserIdAsync(api);
        var day = await DayBook.NewDayAsync(admin);
        var (product, serving) = await DayBook.ProductAsync(admin, DayBook.Unique("S"), 50m);
        var (self, _) = await DayBook.OrderAsync(admin, me, day, "selfservice", null, (product, serving, []));
        // A 50 order paid in two parts, 30 and 20, by two different methods, so each should land
        // in its own column.
        await DayBook.PayAsync(admin, me, self, (3, 30m), (4, 20m));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/{self}/close");

        async Task<decimal[]> Methods(string filter)
        {
            var sums = await DayBook.Get(admin, $"Report/payment-method/sum?endOfDayId={day}{filter}");
            return new[] { "total_cash", "total_credit_card", "total_food_card", "total_other" }.Select(k => (decimal)sums[k]!).ToArray();
        }
        // The unfiltered call and the closed-status, type-filtered call agree, while a filter on
        // another order type yields all zeros.
        Assert.Equal([0m, 0m, 30m, 20m], await Methods(""));
        Assert.Equal([0m, 0m, 30m, 20m], await Methods("&orderStatusIds=7&orderTypeId=4"));
        Assert.Equal([0m, 0m, 0m, 0m], await Methods("&orderTypeId=3"));
        // Baseline taken before any open order of this test; with createdOnly the sum covers
        // unclosed orders, which may include ones carried in from earlier days.
        var open = await Methods("&createdOnly=true");
        var (counter, _) = await DayBook.OrderAsync(admin, me, day, "comeget", null, (product, serving, []), (product, serving, []));
        await DayBook.PayAsync(admin, me, counter, (1, 10m));
        // The 10 paid on the still open counter order shows in the createdOnly sums but not in the
        // default sums, which stay at the closed self-service payments.
        Assert.Equal([open[0] + 10m, open[1], open[2], open[3]], await Methods("&createdOnly=true"));
        Assert.Equal([0m, 0m, 30m, 20m], await Methods(""));
        await DayBook.PayAsync(admin, me, counter, (1, 90m));
        await ApiHost.Send(admin, HttpMethod.Patch, $"/api/v1/Order/{counter}/close");
        // After the order closes, its two cash payments, 10 and 90, appear in the default sums as
        // 100.
        Assert.Equal([10m + 90m, 0m, 30m, 20m], await Methods(""));

        var byType = (await DayBook.Get(admin, $"Report/order-type/sum?endOfDayId={day}")).AsArray().Single(r => (int)r!["order_status_id"]! == 7)!;
        Assert.Equal([(1, 50m), (1, 100m), (0, 0m)], new[] { "self_service", "come_get_it", "packet" }.Select(t => ((int)byType[t + "_order_count"]!, (decimal)byType[t + "_total_price"]!)));
        // With selfService=true the closed sum holds a single order of 100, the two-product
        // counter order, and not the 50 self-service one.
        Assert.Equal([(1, 100m)], (await DayBook.Get(admin, $"Report/order/sum?endOfDayId={day}&orderStatusId=7&selfService=true")).AsArray()
            .Select(r => ((int)r!["total_order_count"]!, (decimal)r["total_price"]!)));
    }
}
