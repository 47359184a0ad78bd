namespace PrisaRel.ErpIntg.Business.Results
{
    /// <summary>
    /// What the services return; Message is set on failure. Success starts true, so a result that
    /// nothing marked as failed reports success.
    /// </summary>
    public class Result<T>
    {
        public T Data { get; set; }

        public string Message { get; set; }

        public bool Success { get; set; } = true;
    }
}
