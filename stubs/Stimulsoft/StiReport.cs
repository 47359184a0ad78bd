// Stand-in for the Stimulsoft report engine (not served here; shared/DESIGN.md), with only the members that 001 and
// 011 call. A template (.mrt) is plain JSON: {"ReportName": "...", "Bands": [{"DataSource": "Orders", "Text": "No: {Id}"}]}.
// Render writes each band once per row of its registered data source (once when it has none), filling {Property}
// placeholders, into a text document; the packed document is that document as gzipped JSON. Print writes the document
// into a folder named after the printer under PRINTERS_ROOT (default: <temp>/printers), the printer stand-in.
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        public static string? Key { get; set; }
    }
}

namespace Stimulsoft.Report
{
    public class StiPrinterSettings
    {
        public string? PrinterName { get; set; }
    }

    public class StiDictionary
    {
        internal Dictionary<string, object?> Data { get; } = new(StringComparer.OrdinalIgnoreCase);

        public void Clear() => Data.Clear();

        /// <summary>
        /// This does nothing here; in Stimulsoft it updates the dictionary's data sources and
        /// columns from the registered data.
        /// </summary>
        public Task SynchronizeAsync() => Task.CompletedTask;
    }

    public class StiReport
    {
        private static readonly JsonSerializerOptions DataOptions = new() { ReferenceHandler = ReferenceHandler.IgnoreCycles };
        private JsonObject _template = new();
        private List<string>? _document;

        public event EventHandler? Printed;

        public StiDictionary Dictionary { get; } = new();
        public StiPrinterSettings PrinterSettings { get; } = new();
        public string ReportName => (string?)_template["ReportName"] ?? "";

        /// <summary>
        /// This gives an ordinary empty report, while Stimulsoft creates a report holding a
        /// dashboard page.
        /// </summary>
        public static StiReport CreateNewDashboard() => new();

        public void LoadFromJson(string json)
        {
            _template = JsonNode.Parse(json)!.AsObject();
            _document = null;
        }

        public void RegData(string name, object? data) => Dictionary.Data[name] = data;

        /// <summary>
        /// The showProgress argument is ignored, so no progress window is ever shown.
        /// </summary>
        public StiReport Render(bool showProgress)
        {
            var lines = new List<string>();
            foreach (var band in _template["Bands"]?.AsArray() ?? new JsonArray())
            {
                var text = (string?)band!["Text"] ?? "";
                var source = (string?)band["DataSource"];
                if (source is null)
                {
                    lines.Add(text);
                    continue;
                }

                Dictionary.Data.TryGetValue(source, out var data);
                var rows = JsonSerializer.SerializeToElement(data, DataOptions);
                foreach (var row in rows.ValueKind == JsonValueKind.Array ? rows.EnumerateArray() : new[] { rows }.AsEnumerable())
                {
                    if (row.ValueKind != JsonValueKind.Null)
                    {
                        lines.Add(Regex.Replace(text, @"\{([\w.]+)\}", m => Field(row, m.Groups[1].Value)));
                    }
                }
            }

            _document = lines;
            return this;
        }

        public byte[] SavePackedDocumentToByteArray()
        {
            var json = JsonSerializer.SerializeToUtf8Bytes(new { ReportName, Lines = _document ?? Render(false)._document });
            using var packed = new MemoryStream();
            using (var zip = new GZipStream(packed, CompressionLevel.Optimal))
            {
                zip.Write(json);
            }

            return packed.ToArray();
        }

        public StiReport LoadDocument(byte[] packedDocument)
        {
            using var zip = new GZipStream(new MemoryStream(packedDocument), CompressionMode.Decompress);
            var document = JsonNode.Parse(zip)!;
            _template = new JsonObject { ["ReportName"] = (string?)document["ReportName"] };
            _document = document["Lines"]!.AsArray().Select(x => (string)x!).ToList();
            return this;
        }

        /// <summary>
        /// This writes the lines to a text file instead of sending them to a printer, and it
        /// ignores showPrintDialog, whereas Stimulsoft shows the print dialog when that argument is
        /// true.
        /// </summary>
        public void Print(bool showPrintDialog)
        {
            var root = Environment.GetEnvironmentVariable("PRINTERS_ROOT") ?? Path.Combine(Path.GetTempPath(), "printers");
            var printer = Directory.CreateDirectory(Path.Combine(root, PrinterSettings.PrinterName ?? "Default"));
            var file = Path.Combine(printer.FullName, $"{DateTime.Now:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.txt");
            File.WriteAllLines(file, _document ?? Render(false)._document!);
            Printed?.Invoke(this, EventArgs.Empty);
        }

        private static string Field(JsonElement row, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (row.ValueKind != JsonValueKind.Object)
                {
                    return "";
                }

                var property = row.EnumerateObject().FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (property.Value.ValueKind == JsonValueKind.Undefined)
                {
                    return "";
                }

                row = property.Value;
            }

            return row.ValueKind == JsonValueKind.String ? row.GetString()! : row.ValueKind == JsonValueKind.Null ? "" : row.GetRawText();
        }
    }
}
