/*
 * Answers whether a plate belongs to a currently valid VIP or staff owner. It looks the plate up
 * through ParkCarOwnerDao with the state text, then checks the returned record's type and state.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Utils;
using System;

namespace ElraRex.Service
{
    public class ParkCarOwnerService
    {
        private ParkCarOwnerDao parkCarOwnerDao = App._host.Services.GetRequiredService<ParkCarOwnerDao>();


        /// <summary>
        /// 是否月租有效期内车辆
        /// </summary>
        /// <param name="car_no"></param>
        /// <returns></returns>
        public bool isVip(String car_no)
        {
            //1.当前车牌存在
            var carOwner = parkCarOwnerDao.Select(car_no, "正常");
            // A missing record means false; otherwise the returned record's state is compared
            // again along with its type.
            if (carOwner == null)
                return false;
            //2.月租车类型
            if (carOwner.type == "VIP车" && carOwner.state == "正常" )
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 是否月租有效期内员工车辆
        /// </summary>
        /// <param name="car_no"></param>
        /// <returns></returns>
        public bool isWorker(String car_no)
        {
            //1.当前车牌存在
            var carOwner = parkCarOwnerDao.Select(car_no, "正常");
            if (carOwner == null)
                return false;
            //2.月租车类型
            if (carOwner.type == "员工车" && carOwner.state == "正常")
            {
                return true;
            }
            return false;
        }
    }
}
