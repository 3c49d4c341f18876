/*
 * Posts an object as a Newtonsoft-serialized UTF-8 JSON body and returns the response text,
 * reusing the single HttpClient that each helper instance creates.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ElraRex.Utils
{
    public class HttpClientHelper
    {
        private readonly HttpClient _httpClient;

        public HttpClientHelper()
        {
            _httpClient = new HttpClient();
        }

        public async Task<string> PostRequest(string url, object postData)
        {
            var jsonContent = new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(url, jsonContent);
            // A non-success status code throws HttpRequestException, so error bodies never reach
            // the caller.
            response.EnsureSuccessStatusCode(); // 确保请求成功
            return await response.Content.ReadAsStringAsync();
        }
    }
}
