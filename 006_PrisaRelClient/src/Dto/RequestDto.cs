/*
 * Carries the inputs for one ClientService call. Each method reads only some of these properties.
 */
namespace PrisaRel.Client.Dto;

public class RequestDto
{
    public string Url { get; set; }
    public string Endpoint { get; set; }
    public string Token { get; set; }
    public object Header { get; set; }
    public object Query { get; set; }
    public object JsonBody { get; set; }
    public int OrganizationId { get; set; }
}
