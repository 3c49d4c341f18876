/*
 * Runs a small HTTP server on port 18888 that answers two GET endpoints, /api/hasIn and
 * /api/hasOut. It passes the parsed query parameters to a ParkRecordController and returns that
 * result as indented JSON. StartServer opens an HttpListener and starts one background thread
 * whose loop in HandleRequests blocks for each request and hands it to ProcessRequest, so requests
 * are served one at a time. StopServer clears the shared _isRunning flag and stops the listener,
 * which ends that loop. Any other path or method gets a 500 JSON reply, and helpers write
 * raw-stream responses and fill {{key}} placeholders in HTML templates read from disk.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using ElraRex;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.WebServer.Controller;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

class SimpleWebServer
{

    private const int Port = 18888;
    private HttpListener _httpListener;
    private Thread _serverThread;
    /// <summary>
    /// Read by the request loop on each pass and cleared by StopServer; while it is false, errors
    /// thrown by GetContext are not logged.
    /// </summary>
    private bool _isRunning;

    /// <summary>
    /// Resolved once from App._host's service provider when this object is constructed, so the host
    /// must already be built; GetService returns null when no ParkRecordController is registered.
    /// </summary>
    private ParkRecordController parkRecordController = App._host.Services.GetService<ParkRecordController>();
    public void StartServer()
    {
        try
        {
            _httpListener = new HttpListener();
            // The * host part accepts requests addressed to any host name on this port.
            _httpListener.Prefixes.Add($"http://*:{Port}/");
            _httpListener.Start();

            // Set before the thread starts so the loop condition in HandleRequests is true on its
            // first check.
            _isRunning = true;
            _serverThread = new Thread(HandleRequests);
            _serverThread.Start();

            log.Info($"服务器已启动，监听地址: http://localhost:{Port}/");
        }
        catch (Exception ex)
        {
            // When the listener fails to start, the error is only logged and no request thread is
            // started.
            log.Info($"启动服务器时出错: {ex.Message}");
        }
    }

    private void StopServer()
    {
        _isRunning = false;
        // Stopping the listener makes the blocked GetContext call throw, which lets the loop see
        // the cleared flag and exit; Join then waits for that thread to finish.
        _httpListener?.Stop();
        _serverThread?.Join();
        log.Info("服务器已停止");
    }

    private void HandleRequests()
    {
        while (_isRunning)
        {
            try
            {
                // Blocks until a request arrives; that request is fully processed on this same
                // thread before the next one is accepted.
                HttpListenerContext context = _httpListener.GetContext();
                ProcessRequest(context);
            }
            catch (Exception ex)
            {
                // Exceptions raised after StopServer has cleared the flag come from the shutdown
                // and are not logged.
                if (_isRunning)
                {
                    log.Info($"处理请求时出错: {ex.Message}");
                }
            }
        }
    }

    private void ProcessRequest(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;

        try
        {
            // 记录请求方法和路径
            log.Info($"收到 {request.HttpMethod} 请求: {request.Url}  请求uri  {request.Url.AbsolutePath}");

            string httpMethod = request.HttpMethod;
            string path = request.Url.AbsolutePath;
            if (httpMethod == "GET")
            {
                // The whole URL is passed, not only its query part; ParseQueryString finds the
                // query after the '?'.
                Dictionary<String, String> getDic = ParseQueryString (request.Url.ToString());
				if (path == "/api/hasIn")  //获取请求参数
                {
                    // The indexer throws when car_no is missing from the query, and the catch
                    // below then answers with a 500 error JSON.
                    string carNo = getDic["car_no"];
					log.Info("----------car_no:" + carNo);
					string resultStr = JsonConvert.SerializeObject(parkRecordController.HasIn(getDic), Newtonsoft.Json.Formatting.Indented);
                    log.Info(carNo + "请求返回：" + resultStr);
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(resultStr);
                    // 写入 JSON 响应
                    response.ContentType = "application/json";
                    response.ContentEncoding = System.Text.Encoding.UTF8;
                    response.ContentLength64 = buffer.Length;
                    response.OutputStream.Write(buffer, 0, buffer.Length);

                    // 设置响应状态码
                    response.StatusCode = 200; // OK
                    log.Info("/api/hasIn 请求已返回JSON响应");
                    // The finally block still runs on return and closes the output stream, which
                    // completes the response.
                    return; // 确保在这一行之后关闭输出流
                }
                else if (path == "/api/hasOut")  //获取请求参数
                {
                    string carNo = getDic["car_no"];
                    log.Info("----------car_no:" + carNo);
                    string resultStr = JsonConvert.SerializeObject(parkRecordController.HasOut(getDic), Newtonsoft.Json.Formatting.Indented);
                    log.Info(carNo + "请求返回：" + resultStr);
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(resultStr);
                    // 写入 JSON 响应
                    response.ContentType = "application/json";
                    response.ContentEncoding = System.Text.Encoding.UTF8;
                    response.ContentLength64 = buffer.Length;
                    response.OutputStream.Write(buffer, 0, buffer.Length);

                    // 设置响应状态码
                    response.StatusCode = 200; // OK
                    log.Info("/api/hasOut 请求已返回JSON响应");
                    return; // 确保在这一行之后关闭输出流
                }
                // Any GET path other than the two above falls through to here and gets code "0"
                // with status 500.
                string jsonResponse = JsonConvert.SerializeObject(new ResultBean()
                {
                    code = "0",
                    msg = "非法请求"
                });

                // 将 JSON 字符串转换为字节数组
                byte[] errorBuffer = System.Text.Encoding.UTF8.GetBytes(jsonResponse);

                // 写入 JSON 响应
                response.ContentType = "application/json";
                response.ContentEncoding = System.Text.Encoding.UTF8;
                response.ContentLength64 = errorBuffer.Length;

                // 设置响应状态码
                response.StatusCode = 500;

                response.OutputStream.Write(errorBuffer, 0, errorBuffer.Length);
            }
            else
            {
                // Every non-GET method is answered the same way as an unknown GET path.
                string errorResponse = JsonConvert.SerializeObject(new ResultBean()
                {
                    code = "0",
                    msg = "非法请求"
                });

                // 将 JSON 字符串转换为字节数组
                byte[] errorBuffer = System.Text.Encoding.UTF8.GetBytes(errorResponse);

                // 写入 JSON 响应
                response.ContentType = "application/json";
                response.ContentEncoding = System.Text.Encoding.UTF8;
                response.ContentLength64 = errorBuffer.Length;

                // 设置响应状态码
                response.StatusCode = 500;

                response.OutputStream.Write(errorBuffer, 0, errorBuffer.Length);
            }

        }
        catch (Exception ex)
        {
            // 发送错误响应（500 Internal Server Error）
            string errorResponse = JsonConvert.SerializeObject(new { Error = "处理请求时出错", Message = ex.Message });

            // 将 JSON 字符串转换为字节数组
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(errorResponse);
            // 写入 JSON 响应
            response.ContentType = "application/json";
            response.ContentEncoding = System.Text.Encoding.UTF8;
            response.ContentLength64 = buffer.Length;

            // 设置响应状态码
            response.StatusCode = 500;

            response.OutputStream.Write(buffer, 0, buffer.Length);

           log.Info($"处理请求时出错: {ex.Message}");
        }
        finally
        {
            // Closing the stream sends the response on every path, including the early returns and
            // the catch.
            response.OutputStream.Close();
        }
    }



    private Dictionary<string, string> ParseQueryString(string query)
    {
        Dictionary<string, string> queryParams = new Dictionary<string, string>();

        //空处理 - 当此类调用接口时或许是null 造成出异常
        if (query == null || query== "") {
            return queryParams;
        }
		string[] strs = query.Split('?');
		if (strs.Length < 2)
		{
			return queryParams;
		}
		query = strs[1];
		if (string.IsNullOrEmpty(query) || query == "?")
        {
            return queryParams;
        }

        if (query.StartsWith("?"))
        {
            query = query.Substring(1);
        }

        string[] pairs = query.Split('&');
        foreach (string pair in pairs)
        {
            // Pairs without '=' are skipped, and "a=b=c" keeps only "b" as the value of a. Keys
            // and values are used as written, without URL decoding, and a repeated key keeps its
            // last value.
            string[] keyValue = pair.Split('=');
            if (keyValue.Length >= 2)
            {
                string key = keyValue[0];
                string value = keyValue[1];
                queryParams[key] = value;
            }
        }

        return queryParams;
    }

    static void SendResponse(StreamWriter writer, int statusCode, string statusMessage, string content)
    {
        // Writes a raw HTTP/1.1 status line and header to the writer itself, so this suits a plain
        // stream rather than an HttpListenerResponse, whose headers the listener writes.
        writer.WriteLine($"HTTP/1.1 {statusCode} {statusMessage}");
        writer.WriteLine("Content-Type: text/html; charset=UTF-8");
        writer.WriteLine();
        writer.Write(content);
    }

    private async Task SendResponseJson(StreamWriter writer, int statusCode, string statusMessage, string content)
    {
        // Same layout as SendResponse but with a JSON content type; only the body is written
        // asynchronously.
        writer.WriteLine($"HTTP/1.1 {statusCode} {statusMessage}");
        writer.WriteLine("Content-Type: application/json; charset=UTF-8");
        writer.WriteLine();
        await writer.WriteAsync(content);
    }

    static void SendErrorResponse(StreamWriter writer, int statusCode, string statusMessage)
    {
        // Wraps the status code and message in a minimal HTML page and sends it through
        // SendResponse.
        string content = $"<html><body><h1>{statusCode} {statusMessage}</h1></body></html>";
        SendResponse(writer, statusCode, statusMessage, content);
    }


    static private String readHtml(string htmlName)
    {
        string projectDirectory = SystemUtil.BaseDir();
        // The path is built with backslash separators under SystemUtil.BaseDir, e.g. the name
        // "index.html" gives BaseDir + "\WebServer\Html\index.html".
        string htmlPath = projectDirectory + "\\WebServer\\Html\\" + htmlName;
        log.Info("读取html模板：" + htmlPath);

        string htmlText = "";
        try
        {
            // 读取文件的全部行到字符串数组
            string[] lines = File.ReadAllLines(htmlPath);

            // 遍历每一行并处理
            foreach (string line in lines)
            {
                // Each line, the last one included, is followed by CRLF.
                htmlText= htmlText+line + "\r\n";
                Console.WriteLine(line); // 打印每一行到控制台
            }
        }
        catch (IOException e)
        {
            // ReadAllLines throws before any line is appended, so a missing or unreadable file
            // yields an empty string; exception types outside IOException are not caught here.
            log.Info("读取html模板异常：" + e.ToString());
            log.Error("读取html模板异常：" + e.ToString());
            // 处理读取文件时的异常
        }

        return htmlText;

    }

    static private string temp2view(string htmlTemp, Dictionary<String, Object> dictionary)
    {
        // 检查字典是否为 null 或为空
        if (dictionary == null || dictionary.Count == 0)
        {
            log.Info("html数据模型为空");
            return htmlTemp;
        }

        // 遍历字典的键值对
        foreach (var kvp in dictionary)
        {
            log.Info($"Key: {kvp.Key}, Value: {kvp.Value}");
            //键值对空处理
            string value = "";
            if(kvp.Value!= null)
            {
                value = kvp.Value.ToString();
            }
            // Each key fills its {{key}} placeholder, e.g. key name with value A1 turns "{{name}}"
            // into "A1". A null value inserts an empty string, and placeholders with no matching
            // key stay as written.
            htmlTemp = htmlTemp.Replace("{{"+kvp.Key+"}}", value);
        }
        log.Info("转换后的html:"+ htmlTemp);
        return htmlTemp;
    }
}
