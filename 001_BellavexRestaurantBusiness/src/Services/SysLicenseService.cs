/*
 * Wraps a remote licensing API whose operations all share one endpoint and are chosen by the evnt
 * query parameter. GetSysLicenceServiceTokenAsync first exchanges an activation key for a token.
 * The other POST methods send that token in a "VENDOR" Authorization header and the key in a JSON
 * body, and GetLicence chains token, detail and client list in that order. Each request goes
 * through CallAsync, which turns transport failures and time-outs into the operation's error type.
 * After that, a non-200 status or an empty or unsuccessful reply body is passed to
 * ProcessCheckManager with the same error type. Replies are read with a snake-case contract
 * resolver, so a JSON field such as user_handler binds to a property named UserHandler.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services
{
    public class SysLicenseService
    {
        /// <summary>
        /// The factory is the only state. Each method asks it for a new HttpClient, so an
        /// Authorization header set for one call is never seen by another.
        /// </summary>
        private readonly IHttpClientFactory _clientFactory;

        public SysLicenseService(IHttpClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
        }

        /// <summary>
        /// The token has to come first because both follow-up calls authenticate with it. The three
        /// awaits run one after another, so an exception raised by any step leaves the later steps
        /// unrun and returns no partial result.
        /// </summary>
        public async Task<SysLicenceServiceResultDto> GetLicence(string activationKey)
        {
            var result = new SysLicenceServiceResultDto();
            var licToken = await GetSysLicenceServiceTokenAsync(activationKey);
            var licDetail = await GetAppLicenseDetailForKey(licToken.Token, activationKey);
            var licClient = await GetAllAppLicenseClientForKey(licToken.Token, activationKey);

            // The activation key is not copied onto the result; only the token object, the detail
            // and the client list are.
            result.Token = licToken;
            result.Details = licDetail;
            result.Clients = licClient;
            return result;
        }

        /// <summary>
        /// The key is interpolated into the URL as it stands. With the default null key the query
        /// ends in "code=" with nothing after it.
        /// </summary>
        public async Task<SysApplicationDto> GetApplicationForKey(string key = null)
        {
            // This lookup is a GET with the key in the query string and no authorization header.
            // A non-success status or an unreachable server reports the detail service error.
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=getLicenceDetail&code={key}";
            var client = _clientFactory.CreateClient();
            var response = await CallAsync(client.GetStringAsync(baseUrl), Entity.Enums.ErrorTypeEnum.LicenseServiceLicenseDetailNotFound);

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            // No null check follows, so a reply that deserializes to null reaches the caller as
            // null.
            return JsonConvert.DeserializeObject<SysApplicationDto>(response, settings);
        }

        /// <summary>
        /// Uses the same event name as the GET in GetApplicationForKey, but authenticates with the
        /// token and sends the key in the body rather than the query string.
        /// </summary>
        public async Task<SysAppLicenseDto> GetAppLicenseDetailForKey(string token, string key)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=getLicenceDetail";
            using var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("VENDOR", token);

            // StringContent built from a plain string is sent as text/plain UTF-8. The anonymous
            // object serializes with its member name, so a key "ABC" becomes {"key":"ABC"}.
            var content = new StringContent(JsonConvert.SerializeObject(new { key }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceLicenseDetailNotFound);
            // Only an exact 200 passes. A 201 or 204 from the server is treated as a failed lookup
            // as well.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceLicenseDetailNotFound);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            // ProcessDictionaryKeys also puts dictionary keys through the snake-case strategy, not
            // just property names.
            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            var result = JsonConvert.DeserializeObject<SysAppLicenseDto>(stringContent, settings);
            // A body of "null" deserializes to null and is reported as detail not found, so a
            // returned value is never null here.
            if (result == null)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceLicenseDetailNotFound);
            }

            return result;
        }

        public async Task<SysResultDto> EditAppLicenseDetail(string token, string key, bool status, string hardwareId, string organizationKey)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=editLicenceDetail";
            using var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("VENDOR", token);

            // Unlike the other bodies, the field names are spelled out in snake case here
            // (hardware_id, organization_key). The flag is sent as a number, so status true
            // becomes "status":1 and false becomes "status":0.
            var content = new StringContent(JsonConvert.SerializeObject(new { key, hardware_id = hardwareId, organization_key = organizationKey, status = status ? 1 : 0 }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseUpdateFailed);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseUpdateFailed);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            var result = JsonConvert.DeserializeObject<SysResultDto>(stringContent, settings);
            // A 200 reply whose status is false still counts as a failed update, so only a
            // confirmed change returns normally.
            if (!result.Status)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseUpdateFailed);
            }

            return result;
        }

        public async Task<List<SysAppLicenseClientDto>> GetAllAppLicenseClientForKey(string token, string key)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=getLicenceClient";
            using var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("VENDOR", token);

            var content = new StringContent(JsonConvert.SerializeObject(new { key }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientNotFound);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientNotFound);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            var result = JsonConvert.DeserializeObject<List<SysAppLicenseClientDto>>(stringContent, settings);
            // When HasItems reports false for the list, the lookup is treated as client not found
            // instead of returning an empty list.
            if (!result.HasItems())
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientNotFound);
            }

            return result;
        }

        public async Task<SysAppLicenseClientDto> AddAppLicenseClient(string token, string key, int appId, string userHandler)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=addLicenceClient";
            using var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("VENDOR", token);

            // Here appId and userHandler go out in camelCase exactly as written, not in the snake
            // case used by EditAppLicenseDetail.
            var content = new StringContent(JsonConvert.SerializeObject(new { key, appId, userHandler }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientAddFailed);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientAddFailed);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            // The reply is read as a single client entry. A reply that deserializes to null is
            // reported as an add failure.
            var result = JsonConvert.DeserializeObject<SysAppLicenseClientDto>(stringContent, settings);
            if (result == null)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientAddFailed);
            }

            return result;
        }

        public async Task<SysResultDto> ClearAppLicenseClient(string token, string key, int sysId)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=clearLicenceClient";
            using var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("VENDOR", token);

            // The body carries key and sysId under exactly those names.
            var content = new StringContent(JsonConvert.SerializeObject(new { key, sysId }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientDeleteFailed);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientDeleteFailed);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            var result = JsonConvert.DeserializeObject<SysResultDto>(stringContent, settings);
            // As with the detail edit, the call counts as done only when the reply's Status is
            // true.
            if (!result.Status)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientDeleteFailed);
            }

            return result;
        }

        public async Task<SysResultDto> EditAppLicenseClientAsync(string token, string key, int sysId, bool sysStatus, string userHandler)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=editLicenceClient";
            using var client = _clientFactory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("VENDOR", token);

            // sysStatus is sent as JSON true or false, whereas EditAppLicenseDetail turns its flag
            // into 1 or 0.
            var content = new StringContent(JsonConvert.SerializeObject(new { key, sysId, sysStatus, userHandler }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientUpdateFailed);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientUpdateFailed);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };

            var result = JsonConvert.DeserializeObject<SysResultDto>(stringContent, settings);
            // This check is null-safe: a reply that deserializes to null is rejected the same way
            // as one with Status false.
            if (!(result?.Status ?? false))
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceAppLicenseClientUpdateFailed);
            }

            return result;
        }

        /// <summary>
        /// No Authorization header is set, because this call is how the token is obtained in the
        /// first place. Only the activation key is sent.
        /// </summary>
        public async Task<SysLicenseServiceTokenDto> GetSysLicenceServiceTokenAsync(string key)
        {
            var baseUrl = $"https://licensing.example/v2/smr_api.php?evnt=getTokenLic";
            using var client = _clientFactory.CreateClient();

            var content = new StringContent(JsonConvert.SerializeObject(new { key }));

            var response = await CallAsync(client.PostAsync(baseUrl, content), Entity.Enums.ErrorTypeEnum.LicenseServiceTokenNotFound);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceTokenNotFound);
            }

            var stringContent = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy { ProcessDictionaryKeys = true } },
            };


            var result = JsonConvert.DeserializeObject<SysLicenseServiceTokenDto>(stringContent, settings);
            // A missing, empty or whitespace-only token, for example "  ", is treated as not
            // found. Callers that get a result back can rely on Token holding visible text.
            if (string.IsNullOrWhiteSpace(result?.Token))
            {
                ProcessCheckManager.ThrowCustomException(Entity.Enums.ErrorTypeEnum.LicenseServiceTokenNotFound);
            }

            return result;
        }

        /// <summary>
        /// An unreachable licence server (no name, no connection, time-out) fails the call with the
        /// same error as a refused answer; the cause is logged.
        /// </summary>
        private static async Task<T> CallAsync<T>(Task<T> call, Entity.Enums.ErrorTypeEnum error)
        {
            try
            {
                // The task is awaited inside the try so its exceptions surface here. HttpClient
                // reports a time-out as a TaskCanceledException, which the filter below catches
                // along with HttpRequestException.
                return await call;
            }
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
            {
                // The failure is logged before the new exception replaces it, so the network cause
                // stays visible. The error type is recorded as the structured property Error.
                Serilog.Log.Error(ex, "Licence server call failed: {Error}", error);
                // Other exception types pass the filter by unchanged. For the two caught types,
                // the caller receives whatever ExceptionBuilder.Build produces for the given error
                // type.
                throw ExceptionBuilder.Build(error);
            }
        }

    }
}
