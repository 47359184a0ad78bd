/*
 * Tests PrintService.PrintReports, which fetches a machine's pending jobs from an API base URL and
 * writes each job's output into a folder named after its printer under PRINTERS_ROOT. One test
 * drives the real API host through HostClients with a queued order. The others point the service
 * at a throwaway HttpListener that returns a canned status and body. Each test that prints sets
 * PRINTERS_ROOT to a fresh temp folder first, so output from other tests never lands in its
 * folders.
 */
using System.Net;
using System.Text;
using Bellavex.Restoran.PrinterService.Services;
using Bellavex.Restoran.PrinterService.Utils;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Stimulsoft.Report;

namespace Bellavex.Tests.PrinterService;

// Job P3: the printer service fetches this machine's pending jobs from the API and prints each on its printer.
// In the "api" collection: these tests and the API's share PRINTERS_ROOT, so they must not run side by side.
[Collection("api")]
public class PrintPendingJobsTests(ApiHost api)
{
    /// <summary>
    /// Shared instance built from a plain AddHttpClient container, so its clients make ordinary
    /// HTTP calls; the tests using it pass the listener's URL.
    /// </summary>
    private static readonly PrintService Service = new ServiceCollection().AddHttpClient().AddScoped<PrintService>()
        .BuildServiceProvider().GetRequiredService<PrintService>();

    /// <summary>
    /// Renders a one-band report whose text is "Masa {TableName}" and returns it packed and
    /// base64-encoded; for "B2" the printed text is "Masa B2".
    /// </summary>
    private static string Document(string text)
    {
        var report = StiReport.CreateNewDashboard();
        report.LoadFromJson("{\"ReportName\":\"siparis_fisi\",\"Bands\":[{\"DataSource\":\"Orders\",\"Text\":\"Masa {TableName}\"}]}");
        report.RegData("Orders", new { TableName = text });
        report.Render(false);
        return Convert.ToBase64String(report.SavePackedDocumentToByteArray());
    }

    private static (HttpListener Listener, string Url) Listen(int status, string body, List<string> requests)
    {
        // The port is drawn from 20000 to 59999, since Random.Next excludes its upper bound.
        var port = new Random().Next(20000, 60000);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // Every request is logged into requests as its path plus body and answered with the same
        // status and body.
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                requests.Add(context.Request.Url!.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.StatusCode = status;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        });
        return (listener, $"http://127.0.0.1:{port}/api/v1");
    }

    /// <summary>The test host's clients for the service, with the licence check in force.</summary>
    private sealed class HostClients(ApiHost api) : IHttpClientFactory
    {
        public HttpClient CreateClient(string name) => api.LicensedClient();
    }

    [Fact]
    public async Task P3_this_machines_queued_jobs_are_printed_once_into_their_printers_folders()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PRINTERS_ROOT", root);
        var cpu = HardwareInformation.Cpu();
        var s = await PrintingTests.OrderWithPrintersAsync(api, cpu);
        // Queues a bill job for the cashier printer alongside the kitchen ticket, so two printer
        // folders receive output.
        await ApiHost.Send(s.Admin, HttpMethod.Post, $"/api/v1/PelvetroReports/print/bill?id={s.OrderId}&specificPrinterId={s.BillId}");
        var service = new PrintService(new HostClients(api));

        Assert.True((await service.PrintReports("http://localhost/api/v1", cpu)).Success);
        // The second run must find nothing left to print: Assert.Single below fails if the kitchen
        // folder received a second file.
        Assert.True((await service.PrintReports("http://localhost/api/v1", cpu)).Success);

        var ticket = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(root, s.Kitchen))));
        Assert.Contains($"Masa: {s.Table}", ticket);
        Assert.Contains($"1 x {s.Product}", ticket);
        Assert.Contains("Toplam: 150.50", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(root, s.Cashier)))));
    }

    [Fact]
    public async Task A_malformed_job_is_reported_and_the_jobs_after_it_are_still_printed()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PRINTERS_ROOT", root);
        var jobs = new { status = true, data = new[] {
            new { id = 1, printer_name = "Mutfak", mrt_content = "not base64!" },
            new { id = 2, printer_name = "Kasa", mrt_content = Document("B2") } } };
        var (listener, url) = Listen(200, JsonConvert.SerializeObject(jobs), new List<string>());

        // Job 1 cannot be decoded, yet job 2 must still print; the failure surfaces as Success
        // false and a message prefixed with the job id.
        var result = await Service.PrintReports(url, "CPU-1");
        listener.Stop();

        Assert.False(result.Success);
        Assert.StartsWith("Job 1:", result.Message);
        Assert.False(Directory.Exists(Path.Combine(root, "Mutfak")));
        Assert.Equal("Masa B2", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(root, "Kasa")))).Trim());
    }

    [Theory]
    [InlineData(404, "", true)]
    [InlineData(500, "boom", false)]
    public async Task Nothing_is_printed_when_the_api_has_no_jobs_or_fails(int status, string body, bool success)
    {
        // A 404 with an empty body counts as no jobs and succeeds with a null message; a 500 fails
        // and carries the response body "boom" as its message.
        var (listener, url) = Listen(status, body, new List<string>());

        var result = await Service.PrintReports(url, "CPU-1");
        listener.Stop();

        Assert.Equal(success, result.Success);
        Assert.Equal(success ? null : "boom", result.Message);
    }
}
