using System.Net;
using System.Reflection;
using System.Text;
using Bellavex.Restoran.PrinterService.Dto;
using Bellavex.Restoran.PrinterService.Results;
using Bellavex.Restoran.PrinterService.Services;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Stimulsoft.Report;

namespace Bellavex.Tests.PrinterService;

// Job P3: the printer service fetches this machine's pending jobs from the API and prints each on its printer.
public class PrintPendingJobsTests
{
    private static readonly PrintService Service = new ServiceCollection().AddHttpClient().AddScoped<PrintService>()
        .BuildServiceProvider().GetRequiredService<PrintService>();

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
        var port = new Random().Next(20000, 60000);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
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

    [Fact]
    public async Task Both_jobs_land_in_their_printers_folders()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PRINTERS_ROOT", root);
        var jobs = new { status = true, data = new[] {
            new { id = 1, printer_name = "Mutfak", mrt_content = Document("A1") },
            new { id = 2, printer_name = "Kasa", mrt_content = Document("B2") } } };
        var requests = new List<string>();
        var (listener, url) = Listen(200, JsonConvert.SerializeObject(jobs), requests);

        var result = await Service.PrintReports(url, "CPU-1");
        listener.Stop();

        Assert.True(result.Success);
        Assert.Equal("/api/v1/PrinterReportLog/getwinservice {\"client_uuid\":\"CPU-1\"}", Assert.Single(requests));
        Assert.Equal("Masa A1", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(root, "Mutfak")))).Trim());
        Assert.Equal("Masa B2", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(root, "Kasa")))).Trim());

        var printed = (Result<PrinterReportLogUpdateProcessDto>)typeof(PrintService)
            .GetMethod("PrintReportLog", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(Service, new object[] { JsonConvert.DeserializeObject<ApiResult>(JsonConvert.SerializeObject(jobs))!.Data, "CPU-1" })!;
        Assert.Equal(new[] { 1, 2 }, printed.Data.ProcessedIds.Select(x => x.ProcessedId));
    }

    [Theory]
    [InlineData(404, "", true)]
    [InlineData(500, "boom", false)]
    public async Task Nothing_is_printed_when_the_api_has_no_jobs_or_fails(int status, string body, bool success)
    {
        var (listener, url) = Listen(status, body, new List<string>());

        var result = await Service.PrintReports(url, "CPU-1");
        listener.Stop();

        Assert.Equal(success, result.Success);
        Assert.Equal(success ? null : "boom", result.Message);
    }
}
