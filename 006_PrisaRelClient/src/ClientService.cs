/*
 * Wraps calls to a remote JSON HTTP API: one sign-in call that posts a body and returns a token,
 * and five GET calls that send a bearer token and read lists. Each method builds its URL from
 * RequestDto.Url plus Endpoint and unwraps the Data field of the ApiResult envelope. Any
 * FlurlHttpException becomes a Result with Success false and the response text as Message. The
 * constructor changes Flurl's process-wide settings to snake_case JSON, so a ClientService must
 * exist before calls rely on that naming.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PrisaRel.Client.Dto;
using PrisaRel.Client.Result;

namespace PrisaRel.Client;

public class ClientService
{
    /// <summary>
    /// FlurlHttp.Configure changes global defaults, not this instance, so the snake_case setting
    /// reaches every Flurl call in the process, and each new ClientService applies it again.
    /// </summary>
    public ClientService()
    {
        FlurlHttp.Configure(settings =>
        {
            // Property names map to snake_case in both directions: RefreshToken is read from
            // refresh_token, and a JsonBody property UserName is sent as user_name.
            // ProcessExtensionDataNames applies the same rule to keys in extension-data
            // dictionaries.
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy { ProcessExtensionDataNames = true }
                }
            };

            settings.JsonSerializer = new NewtonsoftJsonSerializer(jsonSerializerSettings);
        });
    }

    /// <summary>
    /// Posts dto.JsonBody as JSON with only the application-id header. No bearer token or
    /// organization header is sent, and Query and Header are not used.
    /// </summary>
    public async Task<Result<AuthenticationDto>> GetToken(RequestDto dto)
    {
        var result = new Result<AuthenticationDto>();

        try
        {
            var token = await dto.Url
                .AppendPathSegment(dto.Endpoint)
                .WithClientAppIdHeader()
                .PostJsonAsync(dto.JsonBody)
                .ReceiveJson<ApiResult<AuthenticationDto>>();

            result.Data = token.Data;
            // Success means only that the HTTP call and parsing did not throw. The envelope's
            // Status flag is not read.
            result.Success = true;

            return result;
        }
        catch (FlurlHttpException e)
        {
            // If no response arrived, as on a timeout or connection failure, HttpResponseMessage
            // is null and the exception message is used. With a status code, Message is the body
            // the server sent.
            var responseMessage = e.Call.HttpResponseMessage?.StatusCode != null ? await e.GetResponseStringAsync() : e.Message;

            result.Success = false;
            result.Message = responseMessage;

            return result;
        }
    }

    /// <summary>
    /// Sends query parameters, the licence headers for dto.OrganizationId, extra headers from
    /// dto.Header and the bearer token, then reads a list of end-of-day records.
    /// </summary>
    public async Task<Result<List<EndOfDayDto>>> GetEndOfDay(RequestDto dto)
    {
        var result = new Result<List<EndOfDayDto>>();

        try
        {
            // The licence-header extensions are defined only on Url, so they must come after the
            // Url-building calls and before the IFlurlRequest methods. Query names come from
            // dto.Query's property names as written, so new { endOfDayId = 5 } adds ?endOfDayId=5.
            var eodData = await dto.Url
                .AppendPathSegment(dto.Endpoint)
                .SetQueryParams(dto.Query)
                .WithLicenceHeaders(dto.OrganizationId)
                .WithHeaders(dto.Header)
                .WithOAuthBearerToken(dto.Token)
                .GetJsonAsync<ApiResult<List<EndOfDayDto>>>();

            result.Data = eodData.Data;
            result.Success = true;

            return result;
        }
        catch (FlurlHttpException e)
        {
            var statusCode = e.Call.HttpResponseMessage?.StatusCode;
            var responseMessage = await e.GetResponseStringAsync();

            result.Success = false;
            // Message holds the raw response body, not a parsed error object.
            result.Message = responseMessage;

            return result;
        }
    }

    /// <summary>
    /// Uses the same request chain and error handling as GetEndOfDay. Only the element type of the
    /// list read from Data differs.
    /// </summary>
    public async Task<Result<List<SalesTransactionsDto>>> GetSalesTransactions(RequestDto dto)
    {
        var result = new Result<List<SalesTransactionsDto>>();

        try
        {
            var stData = await dto.Url
                .AppendPathSegment(dto.Endpoint)
                .SetQueryParams(dto.Query)
                .WithLicenceHeaders(dto.OrganizationId)
                .WithHeaders(dto.Header)
                .WithOAuthBearerToken(dto.Token)
                .GetJsonAsync<ApiResult<List<SalesTransactionsDto>>>();

            result.Data = stData.Data;
            result.Success = true;

            return result;
        }
        catch (FlurlHttpException e)
        {
            var statusCode = e.Call.HttpResponseMessage?.StatusCode;
            var responseMessage = await e.GetResponseStringAsync();

            result.Success = false;
            result.Message = responseMessage;

            return result;
        }
    }

    /// <summary>
    /// Uses the same request chain as GetEndOfDay and reads material lines instead.
    /// </summary>
    public async Task<Result<List<MaterialTransactionsDto>>> GetMaterialTransactions(RequestDto dto)
    {
        var result = new Result<List<MaterialTransactionsDto>>();

        try
        {
            var mtData = await dto.Url
                .AppendPathSegment(dto.Endpoint)
                .SetQueryParams(dto.Query)
                .WithLicenceHeaders(dto.OrganizationId)
                .WithHeaders(dto.Header)
                .WithOAuthBearerToken(dto.Token)
                .GetJsonAsync<ApiResult<List<MaterialTransactionsDto>>>();

            result.Data = mtData.Data;
            result.Success = true;

            return result;
        }
        catch (FlurlHttpException e)
        {
            var statusCode = e.Call.HttpResponseMessage?.StatusCode;
            var responseMessage = await e.GetResponseStringAsync();

            result.Success = false;
            result.Message = responseMessage;

            return result;
        }
    }

    /// <summary>
    /// Uses the same request chain as GetEndOfDay and reads payment lines instead.
    /// </summary>
    public async Task<Result<List<PaymentTransactionsDto>>> GetPaymentTransactions(RequestDto dto)
    {
        var result = new Result<List<PaymentTransactionsDto>>();

        try
        {
            var mtData = await dto.Url
                .AppendPathSegment(dto.Endpoint)
                .SetQueryParams(dto.Query)
                .WithLicenceHeaders(dto.OrganizationId)
                .WithHeaders(dto.Header)
                .WithOAuthBearerToken(dto.Token)
                .GetJsonAsync<ApiResult<List<PaymentTransactionsDto>>>();

            result.Data = mtData.Data;
            result.Success = true;

            return result;
        }
        catch (FlurlHttpException e)
        {
            var statusCode = e.Call.HttpResponseMessage?.StatusCode;
            var responseMessage = await e.GetResponseStringAsync();

            result.Success = false;
            result.Message = responseMessage;

            return result;
        }
    }

    /// <summary>
    /// Sends only the application-id header and bearer token. The OrganizationId, Query and Header
    /// values on dto are not used.
    /// </summary>
    public async Task<Result<List<OrganizationDto>>> GetOrganizations(RequestDto dto)
    {
        var result = new Result<List<OrganizationDto>>();

        try
        {
            var eodData = await dto.Url
                .AppendPathSegment(dto.Endpoint)
                .WithClientAppIdHeader()
                .WithOAuthBearerToken(dto.Token)
                .GetJsonAsync<ApiResult<List<OrganizationDto>>>();

            // If the reply's data field is missing or null, Data is null while Success is still
            // true.
            result.Data = eodData.Data;
            result.Success = true;

            return result;
        }
        catch (FlurlHttpException e)
        {
            var statusCode = e.Call.HttpResponseMessage?.StatusCode;
            var responseMessage = await e.GetResponseStringAsync();

            result.Success = false;
            result.Message = responseMessage;

            return result;
        }
    }
}
