/*
 * Generic outcome wrapper; Success starts true, so callers only mark failures.
 */
namespace Bellavex.Restoran.PrinterService.Results
{
    public class Result<T>
    {
        public T Data { get; set; }
        public string Message { get; set; }
        public bool Success { get; set; } = true;
    }
}
