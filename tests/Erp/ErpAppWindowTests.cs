using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json.Nodes;
using ErpDatabase;
using Microsoft.EntityFrameworkCore;
using PrisaRel.Data;

// Job P4 (the ERP integration desktop app, 003, as built for Mono): started under Xvfb against the API test host, it
// takes the login of its settings (admin/admin in its appsettings.json), opens its main window and, on "Entegrasyon
// Verilerini Getir", stores the closed days of the date range in its local database; a day whose lines lack an ERP card
// cannot be posted, a day with every card is posted on "Entegrasyon Verilerini Aktar", and a day closed after that is
// stored by the next fetch of the same range. Needs mono, xvfb-run and xdotool (.ci/run installs them).
[Collection("api")]
public sealed class ErpAppWindowTests(ApiHost api)
{
    // Types the login as a user would and prints a line once the main window is open; then runs every line read as a
    // command ($main is the main window). The app is stopped when the input ends.
    private const string Script = """
        mono "$1" & app=$!
        login=$(timeout 60 xdotool search --sync --name 'Entegrasyon Giri' | head -1) && xdotool windowfocus --sync "$login" &&
          xdotool type admin && xdotool key Tab && xdotool type admin && xdotool key Return &&
          main=$(timeout 60 xdotool search --sync --name 'BELLAVEX Restoran ERP Entegrasyon' | head -1) && echo 'main window open' &&
          while read command; do eval "$command"; done
        kill $app
        """;

    // Hands the app's requests to the API test host, which a Mono process cannot reach in memory.
    private static HttpListener Relay(HttpClient api, out string url)
    {
        var port = Random.Shared.Next(20000, 60000);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                using var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url!.PathAndQuery);
                if (context.Request.HasEntityBody)
                {
                    request.Content = new StreamContent(context.Request.InputStream);
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(context.Request.ContentType!);
                }
                foreach (var name in context.Request.Headers.AllKeys) request.Headers.TryAddWithoutValidation(name!, context.Request.Headers[name]);
                using var response = await api.SendAsync(request);
                context.Response.StatusCode = (int)response.StatusCode;
                await response.Content.CopyToAsync(context.Response.OutputStream);
                context.Response.Close();
            }
        });
        url = $"http://127.0.0.1:{port}/api/v1";
        return listener;
    }

    [Fact]
    public async Task The_app_posts_only_a_day_with_every_ERP_card_and_fetches_again_over_a_posted_day()
    {
        // The app asks for the organization's warehouse (its ERP depot) before it fetches.
        var admin = await api.LoginAsync();
        var organization = (await ApiHost.Send(admin, HttpMethod.Get, "/api/v1/Organization/1"))["data"]!.AsObject();
        organization["warehouse_code"] = "DEPO-01";
        organization["language_for_translate_ids"] = new JsonArray(1);
        await ApiHost.Send(admin, HttpMethod.Put, "/api/v1/Organization/1", organization);
        // Its product's stock code has no card in the ERP stand-in.
        var unknown = await ErpIntegrationTests.CloseADayWithAnOrder(api, "STK-404");
        var data = Directory.CreateTempSubdirectory().FullName;
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Bellavex.sln"))) root = Path.GetDirectoryName(root)!;
        var configuration = typeof(ErpAppWindowTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;
        var built = Path.Combine(root, "003_PrisaRelErpIntgUI", "bin", configuration, "net48");
        // The day's lines are shown once the ERP answers too; its stand-in database sits beside PrisaRel.
        GalvaTiaDatabase.Create($"Server=.;Database={data}/GalvaTia;Trusted_Connection=True");
        // A copy of the app whose settings name the relay; its local database PrisaRel is kept by the SQL Server
        // stand-in in SQLSERVER_DATA_DIR.
        var folder = Directory.CreateDirectory(Path.Combine(data, "app")).FullName;
        foreach (var file in Directory.GetFiles(built)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        using var relay = Relay(api.Client(), out var url);
        var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(built, "appsettings.json")))!;
        settings["UserConfig"]!["API_URL"] = url;
        File.WriteAllText(Path.Combine(folder, "appsettings.json"), settings.ToJsonString());

        var start = new ProcessStartInfo("xvfb-run", ["-a", "-s", "-screen 0 1280x800x24", "sh", "-c", Script, "sh", Path.Combine(folder, "PrisaRel.ErpIntg.UI.exe")])
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            Environment = { ["LANG"] = "tr_TR.UTF-8", ["SQLSERVER_DATA_DIR"] = data },
        };
        using var run = Process.Start(start)!;
        var errors = run.StandardError.ReadToEndAsync();
        // The app writes its own lines to the same output.
        async Task<string?> Line(string prefix)
        {
            string? line;
            while ((line = await run.StandardOutput.ReadLineAsync()) is not null && !line.StartsWith(prefix)) { }
            return line;
        }
        async Task Do(string command)
        {
            await run.StandardInput.WriteLineAsync(command);
            await run.StandardInput.FlushAsync();
            await Task.Delay(TimeSpan.FromSeconds(3));
        }
        // In window coordinates: the fetch and transfer buttons of the left panel, the closings grid below them.
        Task Click(int x, int y, int times = 1) => Do($"xdotool mousemove --window \"$main\" {x} {y} click --repeat {times} 1");
        var options = new DbContextOptionsBuilder<PrisarelContext>().UseSqlServer($"Server=.;Database={data}/PrisaRel;Trusted_Connection=True").Options;
        // The grid lists the unposted closings in the order the local database gives them.
        int RowY(int day)
        {
            using var local = new PrisarelContext(options);
            return 257 + 29 * local.EndOfDays.Where(d => d.OrganizationId == 1 && !d.IsProcessed).Select(d => d.Id).ToList().IndexOf(day);
        }
        // Shows the day's lines (a double-click), ticks it and presses "Entegrasyon Verilerini Aktar".
        async Task Transfer(int day)
        {
            await Click(100, RowY(day), 2);
            await Click(12, RowY(day));
            await Click(160, 185);
        }
        // Presses Return (the first button) on a message box of this caption if one opens within 10 s.
        async Task<bool> Answered(string caption)
        {
            await Do($"w=$(timeout 10 xdotool search --sync --name '^{caption}$' | head -1); [ -n \"$w\" ] && xdotool windowfocus --sync \"$w\" key Return; echo \"{caption}: $w\"");
            return (await Line(caption + ":"))?.Length > caption.Length + 2;
        }
        long Vouchers()
        {
            using var erp = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={data}/GalvaTia.db");
            erp.Open();
            using var count = erp.CreateCommand();
            count.CommandText = "SELECT COUNT(*) FROM PUBLICRECEIPT";
            return (long)count.ExecuteScalar()!;
        }
        // Clicks the fetch button until the day is stored locally (a click while the window still loads is ignored) or
        // a minute passes.
        async Task<bool> FetchUntilStored(int day)
        {
            for (var i = 0; i < 12; i++)
            {
                await Click(160, 145);
                await Task.Delay(TimeSpan.FromSeconds(2));
                using var local = new PrisarelContext(options);
                if (local.EndOfDays.Any(d => d.Id == day && d.OrganizationId == 1)) return true;
            }
            return false;
        }
        var (opened, fetched, refused, posted, refetched) = ((string?)null, false, false, false, false);
        try
        {
            opened = await Line("main window open").WaitAsync(TimeSpan.FromMinutes(2));
            fetched = opened is not null && await FetchUntilStored(unknown.Id);
            if (fetched)
            {
                await Transfer(unknown.Id);
                refused = !await Answered("Onay") && Vouchers() == 0;
            }
            var known = await ErpIntegrationTests.CloseADayWithAnOrder(api);
            if (refused && await FetchUntilStored(known.Id))
            {
                await Transfer(known.Id);
                using var local = new PrisarelContext(options);
                posted = await Answered("Onay") && await Answered("Bilgi") && Vouchers() == 1 && local.EndOfDays.Single(d => d.Id == known.Id).IsProcessed;
            }
            refetched = posted && await FetchUntilStored((await ErpIntegrationTests.CloseADayWithAnOrder(api)).Id);
        }
        finally
        {
            run.StandardInput.Close();
            using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(1));
            try { await run.WaitForExitAsync(timeout.Token); } catch (OperationCanceledException) { run.Kill(entireProcessTree: true); }
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(data, true);
        }

        Assert.True(opened is not null, await errors);
        Assert.True(fetched, "the first fetch stored no closed day");
        Assert.True(refused, "a day whose stock line has no ERP card was offered for transfer");
        Assert.True(posted, "the day with every ERP card was not posted");
        Assert.True(refetched, "a fetch over the posted day did not store the day closed since");
    }
}
