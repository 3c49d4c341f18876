/*
 * Queries a cloud booking endpoint for a plate. The request carries the plate and a key made by
 * DesUtils.Encrypt over the stored online username and password joined by '|'. existPreData only
 * reports whether a booking exists, while getPreData also copies the booking fields onto
 * MainVM.parkRecord. checkPre combines the is_open_predata and is_must_pre settings with
 * getPreData into a pass or block decision.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NewLife;
using NewLife.Reflection;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;

namespace ElraRex.Service
{
    class PreDataService
    {

        //查询是否存在云端预约api
        private static string url = "http://predata.example/open/predata/detail";

        private MainVM mainVM = App._host.Services.GetService<MainVM>();
        private DictDao dictDao = App._host.Services.GetService<DictDao>();

        public PreDataService()
        {
        }
        public bool existPreData(string carNo)
        {
            log.Info("检查是否有云端预约，车牌："+ carNo);
            //参数
            string username = dictDao.get("username_online");
            string password = dictDao.get("password_online");
            var e_ver = DesUtils.Encrypt(username + "|" + password);
            JObject jsonObject = new JObject();
            jsonObject.Add("carNo", carNo);
            jsonObject.Add("key", e_ver);
            string postData = jsonObject.ToString();

            String result = "";
            // This is one attempt with no retry; a null reply is reported on the screen log as a
            // network problem, while a reply that fails to parse goes only to the log file.
            result = HttpUtils.HttpPost(url, postData, "");
            log.Info($"车牌：{carNo}，预约请求返回："+result);
            if (result == null)
            {
                LogService.Error($"车牌：{carNo}，预约请求异常，请检查能否正常访问外网！");
                return false;
            }
            JObject jsonMessages;
            try
            {
                jsonMessages = JObject.Parse(result);
            }
            catch (Exception e)
            {
                log.Error("返回预约信息解析成json异常：" + e.Message);
                return false;
            }
            // A reply passes only with code 0, read as an integer with a default of 0, and a
            // non-empty data field; anything else returns false.
            int code_int = jsonMessages.GetValue("code").ToInt(0);
            if (code_int != 0)
            {
                return false;
            }
            var data = jsonMessages["data"];
            if (data == null || data.ToString() == null || data.ToString() == "")
            {
                //http请求是否成功或返回的数据
                return false;
            }
            log.Info("预约data: " + data.ToString());
            return true;
        }


        public bool getPreData(string carNo)
        {
            log.Info("请求云端预约数据，车牌："+ carNo);
            //参数
            string username = dictDao.get("username_online");
            string password = dictDao.get("password_online");
            var e_ver =  DesUtils.Encrypt(username + "|" + password);
            JObject jsonObject = new JObject();
            jsonObject.Add("carNo", carNo);
            jsonObject.Add("key", e_ver);
            log.Info("请求的参数【用户名】：" + username);
            log.Info("请求的参数【密码】：" + "******");
            log.Info("请求的参数【车牌】：" + carNo);

            string postData = jsonObject.ToString();
            String result = "";
            try
            {
                // ReHttpPost is called with 2 and 2000; an exception here is shown on the screen
                // log and leaves result empty, which then returns false through the warning below.
                result = HttpUtils.ReHttpPost(url, postData, 2, 2000);
                log.Info($"车牌：{carNo}，预约请求返回："+result);
            }
            catch (Exception e)
            {
                LogService.Error($"车牌：{carNo}，请求预约信息异常：" + e.Message);
            }
            if (result == null || result =="")
            {
                LogService.Warning($"车牌：{carNo}，获取不到云端预约数据，请检查网络");
                return false;
            }

            JObject jsonMessages = null;
            try
            {
                jsonMessages = JObject.Parse(result);
            }
            catch (Exception e)
            {
                log.Info("返回预约信息解析成json异常："+ e.Message);
                log.Error("返回预约信息解析成json异常：" + e.Message);
            }
            if (jsonMessages == null)
            {
                return false;
            }
            int code_int = jsonMessages.GetValue("code").ToInt(0);
            if (code_int != 0)
            {
                return false;
            }
            var data = jsonMessages["data"];
            if (data == null || data.ToString() == null || data.ToString() == "")
            {
                //http请求是否成功或返回的数据
                return false;
            }

            log.Info(data.ToString());
            // data is parsed again as a JSON object, so a data value that is not an object throws
            // out of this method rather than returning false.
            JObject jsonMessages_data = JObject.Parse(data.ToString());
            foreach (var item in jsonMessages_data.Properties())
            {
                var key = item.Name;
                String value = "";
                var value_obj = item.Value;
                // Empty values and the time, deptId, updater, state and id fields are skipped, so
                // the record's own identity and status are not overwritten. The remaining names go
                // through CamelCaseToUnderscore to match ParkRecord's underscore names, and each
                // value is set as a string by Reflect.SetValue.
                if (value_obj != null && value_obj.ToString() != ""
                    && key != "time"
                    && key != "deptId"
                    && key != "updater"
                    && key != "state"
                    && key != "id"
                    )
                {
                    value = value_obj.ToString();

                    //字段名驼峰转成下划线
                    key = StringUtils.CamelCaseToUnderscore(key);
                    Reflect.SetValue(mainVM.parkRecord, key, value);
                }
            }

            return true;
        }
        public bool checkPre(string carNo)
        {
            //开启了预约信息
            var is_open_predata = dictDao.get("is_open_predata");
            // With bookings switched off (setting missing, empty or "0"), every plate passes and
            // no request is made.
            if (is_open_predata==null || is_open_predata == "" || is_open_predata == "0")
            {
                //未开启预约功能
                return true;
            }

            //确认预约车辆
            bool hasPreData = getPreData(carNo);
            // With bookings on, is_must_pre = 1 and no booking gives false, and every other case
            // gives true. So without is_must_pre a missing booking still passes, while getPreData
            // has already filled parkRecord whenever data came back.
            if (dictDao.get("is_must_pre").ToInt(0) == 1)
            {
                if (!hasPreData)
                {
                    //没有找到预约车辆信息
                    return false;
                }
            }

            return true;
        }
    }
}
