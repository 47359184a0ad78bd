/*
 * Runs the ERP integration services in process against the API test host. CloseADayWithAnOrder
 * uses the API to create payment methods and a product, take a paid order, close it and end the
 * day. ErpTool wires the transaction and ERP services over a freshly migrated local database and a
 * fresh ERP database in a temporary folder, and the test server handles their HTTP calls in
 * memory. The first test fetches the closed day into the local database, looks up ERP cards and
 * posts the day, then reads the written ERP rows back through SQLite. The second test posts a day
 * the local database lacks and expects the post to fail with no vouchers written. ErpTool changes
 * Flurl's process-wide settings and puts the serializer back on dispose.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using ErpDatabase;
using Flurl.Http;
using Flurl.Http.Configuration;
using GalvaTia.Data;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using PrisaRel.Client;
using PrisaRel.Data;
using PrisaRel.Data.Domain;
using PrisaRel.ErpIntg.Business;
using PrisaRel.ErpIntg.Business.Dto;
using PrisaRel.ErpIntg.Business.Params;
using PrisaRel.ErpIntg.Business.Utils;

// Job P4 (the ERP integration, 013 with 006/007/PrisaRel.Data, as 003 wires it): a closed day with its sales, material
// and payment lines is fetched from the API into the local database, ERP cards are looked up by code, the day is posted
// into the ERP (voucher, cash/bank/account lines, stock receipt) and marked processed; a failing post writes nothing.
[Collection("api")]
public sealed class ErpIntegrationTests(ApiHost api)
{
    [Fact]
    public async Task A_closed_day_is_fetched_looked_up_and_posted_into_the_ERP()
    {
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("tr-TR");
        // The new day holds one order of two servings, paid 60 in cash and 40 by card.
        var day = await CloseADayWithAnOrder(api);
        // Disposing the tool deletes its temporary databases and restores Flurl's JSON serializer.
        using var tool = new ErpTool(api);

        // Fetch (frmMain "Entegrasyon Verilerini Getir"): token, organizations, closed days, their lines -> local database.
        var token = (await tool.Transactions.GetToken()).Data.Token;
        var organization = (await tool.Transactions.GetOrganizations(token)).Data.Single(o => o.Id == 1);
        // The range starts at the day's own start date, so the closed day falls inside it.
        var days = await tool.Transactions.GetEndOfDays(new GetEndOfDayParams { StartDate = day.Start, EndDate = DateTime.Today, Token = token, OrganizationId = 1 });
        var closed = days.Data.Single(d => d.Id == day.Id);
        var prm = new GetTransactionsParams { EndOfDayId = day.Id, OrganizationId = 1, Token = token };
        // This batch holds the day together with its sales, material and payment lines.
        var fetched = new AddRangeEndOfDayDto
        {
            EndOfDay = [closed],
            salesTransactionsDtos = (await tool.Transactions.GetSalesTransactions(prm)).Data,
            materialTransactionsDtos = (await tool.Transactions.GetMaterialTransactions(prm)).Data,
            paymentTransactionsDtos = (await tool.Transactions.GetPaymentTransactions(prm)).Data,
        };
        // AddRangeEndOfDay writes the batch into the local database for organization 1.
        Assert.True((await tool.Transactions.AddRangeEndOfDay(1, fetched)).Success);

        Assert.Contains((await tool.Transactions.GetAllEndOfDayFromDb(1)).Data, d => d.Id == day.Id && d.EndDate == closed.EndDate);
        var sale = Assert.Single((await tool.Transactions.GetSalesTransactionsFromDb(1, day.Id)).Data, s => s.ProductName == day.Product);
        // Two servings at 50 each give 2 × 50 = 100.
        Assert.Equal((2, 100m), (sale.ProductCount, sale.TotalPrice));
        var materials = (await tool.Transactions.GetMaterialTransactionsFromDb(1, day.Id)).Data;
        // The product is its own stock card with 2 units a serving, so two servings use 2 × 2 = 4.
        Assert.Equal(4m, Assert.Single(materials, m => m.MaterialName == day.Product).TotalQuantity);
        var payments = (await tool.Transactions.GetPaymentTransactionsFromDb(1, day.Id)).Data;
        // Payments are summed per method: 60 in cash and 40 by card.
        Assert.Equal(60m, Assert.Single(payments, p => p.PaymentMethodName == day.Cash).TotalPrice);
        Assert.Equal(40m, Assert.Single(payments, p => p.PaymentMethodName == day.Bank).TotalPrice);

        // ERP cards by code, within the configured company; an unknown code gives 0.
        Assert.Equal([1, 1, 2, 1, 0], new[] { ("STOCK", "STK-001"), ("CASH", "KASA-01"), ("BANK", "BANKA-02"), ("DEPOT", "DEPO-01"), ("STOCK", "YOK") }
            .Select(c => tool.Erp.GetID(c.Item1, c.Item2)).Select(r => r.Success ? r.Data : -1));

        // Post (frmMain "Entegrasyon Verilerini Aktar"); the seeded organization has no warehouse code, the ERP depot is given.
        var endOfDay = (await tool.Transactions.GetEndOfDayFromDb(day.Id)).Data;
        // The depot code is passed in, and the currency code comes from the organization read
        // earlier.
        var posted = await tool.Erp.CommitEndOfDayDataToBellavex(endOfDay, materials, payments, "DEPO-01", organization.DefaultCurrencyUnit.Code);
        Assert.True(posted.Success, posted.Message);

        var date = endOfDay.EndDate.Date;
        // The total is 60 + 40 = 100, cast to double because SQLite returns the amounts as
        // doubles.
        var total = (double)payments.Sum(p => p.TotalPrice);
        // One voucher is written, numbered with the day id, and its debit and its credit both
        // equal the total.
        Assert.Equal([1L, day.Id.ToString(), total, total, "TRY", date], tool.Row("SELECT RECEIPTID, DOCUMENTNO, DEBIT, CREDIT, CURRCODE, TRANSDATE FROM PUBLICRECEIPT"));
        var lines = tool.Rows("SELECT ITEMNO, TRANSCODE, CARDID, DEBIT, CREDIT, DESCRIPTION FROM PUBLICRECEIPTITEM WHERE RECEIPTID = 1 ORDER BY ITEMNO");
        // The voucher has one line per payment method plus a closing account line.
        Assert.Equal(payments.Count + 1, lines.Count);
        var cashItem = lines.Single(l => (string)l[5] == day.Cash);
        var bankItem = lines.Single(l => (string)l[5] == day.Bank);
        // The cash line sits on cash card 1 and the card line on bank card 1, each credited with
        // its own amount.
        Assert.Equal(["CASH", 1L, 0.0, 60.0, "BANK", 1L, 0.0, 40.0], cashItem[1..5].Concat(bankItem[1..5]));
        // The last line is an ACT line on card 837, debited with the whole total so that it
        // balances the two credits.
        Assert.Equal([(long)lines.Count, "ACT", 837L, total, 0.0], lines[^1][..5]);
        // The cash transaction refers back to the voucher, to the day id as receipt number and to
        // the cash line's item number.
        Assert.Equal([1L, 60.0, 852L, 1L, day.Id.ToString(), cashItem[0], 1L, date],
            tool.Row("SELECT CASHID, CREDIT, ROOT, ROOTID, ROOTRECEIPTNO, ROOTRECEIPTITEMNO, ITEMNO, TRANSDATE FROM CASHTRANS WHERE CASHID = 1"));
        // The bank transaction refers to the bank line in the same way.
        Assert.Equal([1L, 40.0, 852L, 1L, bankItem[0], 1L], tool.Row("SELECT BANKID, CREDIT, ROOT, ROOTID, ROOTRECEIPTITEMNO, ITEMNO FROM BANKTRANS WHERE BANKID = 1"));
        // The account transaction carries the whole total and refers to the last voucher line.
        Assert.Equal([837L, total, 852L, 1L, 1L, lines[^1][0]], tool.Row("SELECT ACTID, DEBIT, ROOT, ROOTID, ITEMNO, ROOTRECEIPTITEMNO FROM ACTTRANS"));

        // Stock receipt: the product (its own stock card, no recipe) issued at the last purchase price 12.5 with VAT 10%.
        var item = tool.Row("SELECT ITEMNO, UNITID, DEPOTID, PRICE, QUANTITY, TOTAL, VAT FROM STOCKRECEIPTITEM WHERE RECEIPTID = 1 AND STOCKID = 1");
        // The stock item is on unit 1 and depot 1: 4 units at 12.5 for a total of 4 × 12.5 = 50,
        // at a VAT rate of 10.
        Assert.Equal([1L, 1L, 12.5, 4.0, 50.0, 10.0], item.Skip(1));
        // The stock leaves as an exit of 4 at 12.5, linked to the receipt item and to the day.
        Assert.Equal([item[0], 4.0, 12.5, 303L, 1L, day.Id.ToString(), 1L, 1L, date],
            tool.Row("SELECT ROOTRECEIPTITEMNO, QEXIT, PRICE, ROOT, ROOTID, ROOTRECEIPTNO, ITEMNO, DEPOTID, TRANSDATE FROM STOCKTRANS WHERE STOCKID = 1 AND QEXIT > 0"));
        // The receipt header sums to 50 for the products, 50 × 10% = 5 in VAT and 55 in all.
        Assert.Equal([1L, 1L, 50.0, 5.0, 55.0], tool.Row("SELECT RECEIPTID, DEPOTID, PRODUCTSUM, VATSUM, TOTAL FROM STOCKRECEIPT"));

        // The day is processed: it leaves the local lists and cannot be posted again.
        Assert.Null((await tool.Transactions.GetEndOfDayFromDb(day.Id)).Data);
        Assert.DoesNotContain((await tool.Transactions.GetAllEndOfDayFromDb(1)).Data, d => d.Id == day.Id);
    }

    [Fact]
    public async Task A_failing_post_writes_nothing_to_the_ERP()
    {
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("tr-TR");
        using var tool = new ErpTool(api);
        // A day that the local database does not hold: the voucher and receipt are written, then marking it fails.
        var endOfDay = new EndOfDay { Id = 7, OrganizationId = 1, StartDate = DateTime.Today, EndDate = DateTime.Now, EndDateNote = "yok" };
        // The payment and the material line both use codes that the ERP lookups above resolve.
        var payments = new List<PaymentTransactions> { new() { Id = 1, OrganizationId = 1, EndOfDayId = 7, PaymentSourceId = 1, PaymentMethodErpIntegrationKey = "KASA-01", PaymentMethodName = "Nakit", TotalPrice = 10 } };
        var materials = new List<MaterialTransactions> { new() { Id = 1, OrganizationId = 1, EndOfDayId = 7, MaterialErpIntegrationKey = "STK-001", TotalQuantity = 1 } };

        var posted = await tool.Erp.CommitEndOfDayDataToBellavex(endOfDay, materials, payments, "DEPO-01", "TRY");

        // The post reports failure with this message.
        Assert.Equal((false, "EndOfDay Process İşleminde Hata!"), (posted.Success, posted.Message));
        // No voucher, voucher line, cash, bank or account transaction, stock receipt or stock
        // receipt item is left behind. The stock transaction count is expected to be 4.
        Assert.Equal([0L, 0L, 0L, 0L, 0L, 0L, 0L, 4L], tool.Row("SELECT (SELECT COUNT(*) FROM PUBLICRECEIPT), (SELECT COUNT(*) FROM PUBLICRECEIPTITEM), " +
            "(SELECT COUNT(*) FROM CASHTRANS), (SELECT COUNT(*) FROM BANKTRANS), (SELECT COUNT(*) FROM ACTTRANS), (SELECT COUNT(*) FROM STOCKRECEIPT), " +
            "(SELECT COUNT(*) FROM STOCKRECEIPTITEM), (SELECT COUNT(*) FROM STOCKTRANS)"));
    }

    /// <summary>
    /// Start sets the beginning of the fetch range. Product, Cash and Bank are the created names
    /// used to pick out the day's lines.
    /// </summary>
    internal sealed record ClosedDay(int Id, DateTime Start, string Product, string Cash, string Bank);

    // Through the API's routes: payment methods with the ERP's cash and bank codes, a product that is its own stock card
    // (STK-001 unless told, 2 units a serving), an order of two servings paid 60 cash + 40 card and closed, and the day closed.
    internal static async Task<ClosedDay> CloseADayWithAnOrder(ApiHost api, string stockCode = "STK-001")
    {
        var client = await api.LoginAsync();
        // Eight hex digits of a new Guid make this call's names distinct, so its lines can be
        // matched by name.
        var n = Guid.NewGuid().ToString("N")[..8];
        async Task<JsonNode> Post(string url, object body) => (await ApiHost.Send(client, HttpMethod.Post, url, body))["data"]!;
        // Creates a payment method usable for payments and takeaway, then finds its id by name in
        // the method listing.
        async Task<int> Method(string name, int source, string key)
        {
            await Post("/api/v1/Payment/method", new { name, payment_source_id = source, erp_integration_key = key, use_payment = true, use_takeaway = true });
            var methods = (await ApiHost.Send(client, HttpMethod.Get, "/api/v1/Payment/method"))["data"]!.AsArray();
            return (int)methods.Single(m => (string)m!["name"]! == name)!["id"]!;
        }
        // The cash method uses source 1 and code KASA-01; the card method uses source 2 and code
        // BANKA-01.
        var (cash, bank) = (await Method("ERP Nakit " + n, 1, "KASA-01"), await Method("ERP Kart " + n, 2, "BANKA-01"));
        // The product gets the first tax definition listed.
        var tax = (int)(await ApiHost.Send(client, HttpMethod.Get, "/api/v1/TaxDefinition"))["data"]!.AsArray()[0]!["id"]!;
        // The default serving has value 2 at price 50, which gives the 2 units a serving and the
        // 50 a serving seen in the tests.
        var product = await Post("/api/v1/Product", new
        {
            name = "ERP Ürün " + n, active = true, report_group_id = 1, tax_definition_id = tax, erp_integration_key = stockCode, stock_measure_unit_id = 1,
            default_serving = new { serving_type_id = 18, value = 2m, price = 50m },
        });

        // Try lets the call go on when no day is open. An open day that is found is reused;
        // otherwise a new day is started.
        var (status, open) = await ApiHost.Try(client, HttpMethod.Get, "/api/v1/EndOfDay/open");
        var day = status < 300 && open?["data"] is JsonObject o ? o : (JsonObject)await Post("/api/v1/EndOfDay/start", new { start_date_note = "ERP " + n });
        var order = await Post("/api/v1/Order/selfservice", new { employee_id = 1, order_source_id = 6, end_of_day_id = (int)day["id"]! });
        var orderId = (int)order["id"]!;
        // Listing the same item twice orders two servings, 100 in all.
        var item = new { product_id = (int)product["id"]!, serving_id = (int)product["servings"]![0]!["id"]!, feature_ids = Array.Empty<int>() };
        await ApiHost.Send(client, HttpMethod.Post, "/api/v1/Order/product", new { order_id = orderId, products = new[] { item, item } });
        // 60 + 40 pays the 100 in full, so the order can be closed.
        await ApiHost.Send(client, HttpMethod.Post, "/api/v1/Payment", new
        {
            order_id = orderId, employee_id = 1, order_product_ids = Array.Empty<int>(),
            payments = new[] { new { payment_type_id = 1, payment_method_id = cash, price = 60m }, new { payment_type_id = 1, payment_method_id = bank, price = 40m } },
        });
        await ApiHost.Send(client, HttpMethod.Patch, $"/api/v1/Order/{orderId}/close");
        // Ending the day turns it into a closed day that the ERP fetch can find.
        await Post("/api/v1/EndOfDay/end", new { end_date_note = "ERP " + n });
        return new ClosedDay((int)day["id"]!, (DateTime)day["start_date"]!, "ERP Ürün " + n, "ERP Nakit " + n, "ERP Kart " + n);
    }

    // The ERP tool's services wired as 003's Program does, on a fresh local database (migrated) and a fresh ERP stand-in,
    // its HTTP calls sent to the API test host. The settings password is stored encrypted, as in appsettings.json.
    private sealed class ErpTool : IDisposable
    {
        /// <summary>
        /// The folder holds both databases and is deleted on dispose.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly ServiceProvider _services;
        // ClientService sets Flurl's process-wide serializer; the API's web hooks in this test process use Flurl too.
        private readonly ISerializer _serializer = FlurlHttp.GlobalSettings.JsonSerializer;

        public ErpTool(ApiHost api)
        {
            // The test server's handler lets calls reach the API in memory, without a network.
            var handler = ((TestServer)api.Services.GetRequiredService<IServer>()).CreateHandler();
            // Flurl clients for the localhost base used in API_URL below are built with that
            // handler.
            FlurlHttp.ConfigureClient("http://localhost", c => c.Settings.HttpClientFactory = new TestHostClientFactory(handler));
            // The password is stored encrypted with the transaction service's secretKey.
            var config = new UserConfigParams
            {
                Username = "admin", Password = EncryptionDecryption.EncryptString(PrisaRelTransactionService.secretKey, "admin"), API_URL = "http://localhost/api/v1",
                ClientId = "erp-test", Ip = "127.0.0.1", CompanyID = 1, CPeriodID = 1,
                GalvaTiaCon = $"Server=.;Database={_folder}/GalvaTia;Trusted_Connection=True", PrisaRelCon = $"Server=.;Database={_folder}/PrisaRel;Trusted_Connection=True",
            };
            // The ERP database is created before any service that uses it is resolved.
            GalvaTiaDatabase.Create(config.GalvaTiaCon);
            // ERP contexts come from a transient factory. Local contexts are transient with scoped
            // options and take their migrations from the local data assembly.
            _services = new ServiceCollection()
                .AddSingleton(config)
                .AddDbContextFactory<GalvaTiaContext>(x => x.UseSqlServer(config.GalvaTiaCon), ServiceLifetime.Transient)
                .AddDbContext<PrisarelContext>(x => x.UseSqlServer(config.PrisaRelCon, b => b.MigrationsAssembly("PrisaRel.Data")), ServiceLifetime.Transient, ServiceLifetime.Scoped)
                .AddScoped<PrisaRelTransactionService>().AddScoped<GalvaTiaService>().AddScoped<ClientService>().AddTransient<PrisaRelDbContextFactory>()
                .BuildServiceProvider();
            // The local schema is built before the services are resolved and used.
            _services.GetRequiredService<PrisarelContext>().Database.Migrate();
            Transactions = _services.GetRequiredService<PrisaRelTransactionService>();
            Erp = _services.GetRequiredService<GalvaTiaService>();
        }

        public PrisaRelTransactionService Transactions { get; }
        public GalvaTiaService Erp { get; }

        /// <summary>
        /// Datetime columns are read as DateTime and every other column as SQLite's raw value, such
        /// as long, double or string, which is why the assertions use values like 1L and 60.0.
        /// </summary>
        public List<object[]> Rows(string sql)
        {
            using var connection = new SqliteConnection($"Data Source={_folder}/GalvaTia.db");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            using var reader = command.ExecuteReader();
            var rows = new List<object[]>();
            while (reader.Read())
                rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetDataTypeName(i) == "datetime" ? reader.GetDateTime(i) : reader.GetValue(i)).ToArray());
            return rows;
        }

        /// <summary>
        /// Fails the test unless exactly one row comes back.
        /// </summary>
        public object[] Row(string sql) => Assert.Single(Rows(sql));

        /// <summary>
        /// The services are disposed first, and the pools are cleared before the folder is deleted
        /// so that no pooled connection keeps the database file open.
        /// </summary>
        public void Dispose()
        {
            _services.Dispose();
            FlurlHttp.GlobalSettings.JsonSerializer = _serializer;
            SqliteConnection.ClearAllPools();
            Directory.Delete(_folder, true);
        }

        private sealed class TestHostClientFactory(HttpMessageHandler handler) : DefaultHttpClientFactory
        {
            /// <summary>
            /// Every client this factory builds uses the test server's handler.
            /// </summary>
            public override HttpMessageHandler CreateMessageHandler() => handler;
        }
    }
}
