/*
 * Matches the API's reply envelope. ClientService copies Data and does not read Status.
 */
namespace PrisaRel.Client.Result;

public class ApiResult<T>
{
    public bool Status { get; set; }
    public T Data { get; set; }
}
