/*
 * Wraps one shared HttpClient in synchronous GET, JSON POST, form POST and retrying POST helpers.
 * Each public method builds a request and hands it to Send. Send adds an optional token header,
 * limits the call with a cancellation token, treats non-2xx statuses as failures and reads the
 * body as UTF-8. Every error is logged and turned into null, so callers test for null rather than
 * catching.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace ElraRex.Utils
{
    /// <summary>
    /// HTTP请求：返回应答内容，请求失败返回null
    /// </summary>
    public class HttpUtils
    {
        /// <summary>
        /// One client serves the whole process; its default Timeout is passed as the per-call limit
        /// by the methods that do not retry.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public static string HttpGet(string url, string token)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, url), token, client.Timeout);
        }

        public static string HttpPost(string url, string body, string token)
        {
            return Send(Post(url, body), token, client.Timeout);
        }

        public static string HttpFormPost(string url, Dictionary<string, string> form)
        {
            // The empty token means no token header is added.
            return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) }, "", client.Timeout);
        }

        /// <summary>
        /// 失败时重试，共 tries 次，每次超时 timeout 毫秒
        /// </summary>
        public static string ReHttpPost(string url, string body, int tries, int timeout)
        {
            string result = null;
            // Stops at the first non-null result; with tries of 0 no request is sent and null is
            // returned. Post is called again on each pass because a request message that has been
            // sent cannot be sent a second time.
            for (int i = 0; i < tries && result == null; i++)
            {
                result = Send(Post(url, body), "", TimeSpan.FromMilliseconds(timeout));
            }
            return result;
        }

        private static HttpRequestMessage Post(string url, string body)
        {
            return new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
        }

        private static string Send(HttpRequestMessage request, string token, TimeSpan timeout)
        {
            try
            {
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Add("token", token);
                }
                // When the timeout passes the token is cancelled, Send throws inside the try, and
                // the call returns null.
                using var cts = new System.Threading.CancellationTokenSource(timeout);
                using HttpResponseMessage response = client.Send(request, cts.Token);
                response.EnsureSuccessStatusCode();
                using var reader = new System.IO.StreamReader(response.Content.ReadAsStream(), Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception e)
            {
                log.Error("请求" + request.RequestUri + "失败：" + e.Message);
                return null;
            }
        }
    }
}
