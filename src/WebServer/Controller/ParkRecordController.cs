/*
 * Answers two yes/no queries about a vehicle's parking records. Each takes a parameter dictionary
 * and returns a ResultBean whose data is the string "1" or "0". HasIn reports whether the vehicle
 * has an entry record that is not yet complete. HasOut reports whether its last out-record carries
 * a departure time. Both look the record up through a ParkRecordDao that is resolved from the
 * application's service host when the controller is created.
 */
using ElraRex.Dao;
using ElraRex.Model;
using System;
using System.Collections.Generic;
using System.Web;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using NLog;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System.Windows;

namespace ElraRex.WebServer.Controller
{
    public class ParkRecordController
    {

        /// <summary>
        /// This is resolved from App._host for each controller instance, so the host must be built
        /// before any controller is constructed.
        /// </summary>
        private ParkRecordDao recordDao = App._host.Services.GetService<ParkRecordDao>();

        public ResultBean HasIn(Dictionary<String, String> param)
        {
            ResultBean resultBean = new ResultBean();

            String car_no;
            // TryGetValue leaves car_no null when the key is absent, and the next check turns that
            // into "0".
            param.TryGetValue("car_no", out car_no);

            if (car_no == null)
            {
                resultBean.data = "0";
                return resultBean;
            }

            ParkRecord entity = recordDao.SelectLastIncompleteByCarNo7(car_no);
            if (entity == null)
            {
                resultBean.data = "0";
                return resultBean;
            }

            resultBean.data = "1";
            return resultBean;
        }

        /**
         * 查询该车辆最后一条出场记录
         */
        public ResultBean HasOut(Dictionary<String, String> param)
        {
            ResultBean resultBean = new ResultBean();

            String car_no;
            param.TryGetValue("car_no", out car_no);
            String weightFirstTime;
            param.TryGetValue("weightFirstTime", out weightFirstTime);

            resultBean.data = "0";

            if (car_no == null)
            {
                return resultBean;
            }

            // weightFirstTime stays null when it is not supplied, and it is passed to the DAO
            // unchanged.
            var entity = recordDao.SelectLastOut(car_no, weightFirstTime);
            if (entity == null)
            {
                return resultBean;
            }
            // A record whose time_out is null or empty still gives "0". Only a non-empty departure
            // time gives "1".
            if (entity.time_out != null && entity.time_out != "")
            {
                resultBean.data = "1";
            }
            return resultBean;
        }

    }
}
