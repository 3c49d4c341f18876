/*
 * Asks the weighing service over HTTP for the state of a vehicle's most recent weighing. It
 * returns the data field of the JSON reply as a string, or a fixed error message when no reply
 * arrives.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using NewLife.Log;
using NLog;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Threading;

namespace ElraRex.WebServer.Request
{
    public class WeightRequest
    {
        String URL_WEIGHT = ElraRex.Utils.ConfigUtils.GetVaule("URL_WEIGHT");

        public String lastWeightState(string car_no, string time_in)
        {
            // The base address comes from the URL_WEIGHT config entry, read when the object is
            // created. Only car_no is URL-encoded; time_in is appended as given.
            string result = ElraRex.Utils.HttpUtils.HttpGet(URL_WEIGHT + "/api/weight/lastWeightState?car_no=" + System.Web.HttpUtility.UrlEncode(car_no) + "&time_in=" + time_in, "");
           
            LogManager.GetCurrentClassLogger().Info("请求lastWeightState返回：" + result);

            if (result==null)
            {
                LogService.Warning("请求最后的称重记录状态返回null，可能是网络异常或服务不可用");
                // A null reply returns this message rather than null, so callers must tell it
                // apart from a state value.
                return "网络异常，请求称重系统失败";
            }

            ResultBean resultBean = System.Text.Json.JsonSerializer.Deserialize<ResultBean>(result);
            // A reply that parses without data returns null, which is distinct from the
            // network-failure message.
            if (resultBean == null || resultBean.data == null)
            {
                return null;
            }
            // Concatenating with "" turns data into its string form.
            return resultBean.data + "";
        }
    }
}
