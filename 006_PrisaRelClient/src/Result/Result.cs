/*
 * Returned by every ClientService call. Success starts as true, so a new Result reads as a success
 * until it is set.
 */
namespace PrisaRel.Client.Result;

public class Result<T>
{
    public T Data { get; set; }

    public string Message { get; set; }

    public bool Success { get; set; } = true;
}
