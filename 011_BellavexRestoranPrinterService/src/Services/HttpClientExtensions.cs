/*
 * Sends JSON requests carrying a fixed application header and folds every outcome into a Result
 * instead of throwing. The private overload returns the raw body; the public generic one calls it
 * and deserializes that body into T with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Bellavex.Restoran.PrinterService.Results;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace Bellavex.Restoran.PrinterService.Services
{
    public static class HttpClientExtensions
    {
        private const string CONTENT_TYPE = Application.Json;

        private static async Task<Result<string>> SendApiRequest(this HttpClient httpClient, HttpMethod method, Uri uri, string content)
        {
            var result = new Result<string>();

            try
            {
                var request = PrepareRequestMessage(method, uri, content);
                var response = await httpClient.SendAsync(request);

                // 200 returns the body; 404 is treated as success with null Data, meaning nothing
                // to return; any other status fails with the response body as Message.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    result.Data = await response.Content.ReadAsStringAsync();
                    result.Success = true;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Message = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                result.Success = false;
                result.Message = e.Message;
            }

            return result;
        }

        public static async Task<Result<T>> SendApiRequest<T>(this HttpClient httpClient, HttpMethod method, Uri uri, string content) where T : class
        {
            var result = new Result<T>();

            var apiResult = await SendApiRequest(httpClient, method, uri, content);
            if (!apiResult.Success)
            {
                result.Success = false;
                result.Message = apiResult.Message;
                return result;
            }

            // After a 404 Data is null, so no deserialization runs and the caller gets a
            // successful Result with null Data.
            if (apiResult.Data != null)
            {
                result.Data = JsonConvert.DeserializeObject<T>(apiResult.Data);
            }

            return result;
        }

        private static HttpRequestMessage PrepareRequestMessage(HttpMethod method, Uri uri, string content)
        {
            // The body is always sent as UTF-8 application/json, whatever the HTTP method.
            return new HttpRequestMessage
            {
                Method = method,
                RequestUri = uri,
                Content = new StringContent(content, Encoding.UTF8, CONTENT_TYPE),
                Headers =
                {
                    {"X-Licence-ApplicationId", "8011" } // Yazıcı Servisi (005 ApplicationDataSet)
                }
            };
        }
    }
}
