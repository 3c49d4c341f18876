/*
 * Reads parking records for two uses. isLastSaveCar tells whether a plate's most recent record
 * changed within a configured window. InitTableData reloads the main page's record list and paging
 * totals into MainVM using its current filter condition.
 */
using Microsoft.Extensions.DependencyInjection;
using NewLife;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;

namespace ElraRex.Service
{
    public class ParkRecordService
    {

        private MainVM mainVM = App._host.Services.GetRequiredService<MainVM>();

        private ParkRecordDao recordDao = App._host.Services.GetService<ParkRecordDao>();
        private DictDao dictDao = App._host.Services.GetService<DictDao>();

        public ParkRecordService()
        {
        }

        /// <summary>
        /// 是否刚存车
        /// </summary>
        /// <param name="car_no"></param>
        /// <returns></returns>
        public bool isLastSaveCar(String car_no)
        {
            //1.最近存车时间超过30秒且无取车记录
            var record = recordDao.SelectLast(car_no);
            if (record == null)
            {
                return false;
            }
            String lastTime =null;
            // lastTime is the exit time when there is one or when the entry time is empty, and
            // otherwise the entry time; when both are empty the method returns false.
            if (record.time_in == null || record.time_in == "")
            {
                lastTime = record.time_out;
            }
            else if (record.time_out != null || record.time_out != "")
            {
                lastTime = record.time_in;
            }
            if (!record.time_in.IsNullOrEmpty() && !record.time_out.IsNullOrEmpty())
            {
                lastTime = record.time_out;
            }
            if (lastTime == null || lastTime =="")
            {
                return false;
            }
            DateTimeOffset lastDateTime = DateTimeOffset.Parse(lastTime);
            // now goes through a seconds-precision string, so its fraction of a second is dropped
            // before the difference is taken.
            DateTimeOffset now = DateTimeOffset.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // 计算时间差
            TimeSpan timeDifference = now - lastDateTime;
            double secondDifference = timeDifference.TotalSeconds;
            int time_sec = 30;
            //没有配置时间的话，初始化为30秒
            int delay_time_sec = dictDao.get("delay_time").ToInt(0);
            if (delay_time_sec > 0)
            {
                time_sec = delay_time_sec;
            }
            if (secondDifference > time_sec)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void  InitTableData()
        {
            
            log.Info("开始刷新主页面列表");
            Page page = mainVM.page;
            if(page == null)
            {
                // The first call creates the Page with Constants.PAGE_SIZE and stores it on
                // MainVM.
                page = new Page();
                page.pageSize = Constants.PAGE_SIZE;
                mainVM.page = page;
            }
            var total =  recordDao.Total(mainVM.condition, page);
            // This is ceiling division: 45 records with a page size of 20 gives (45 + 19) / 20 = 3
            // pages.
            page.totalPage = (total + page.pageSize - 1) / page.pageSize;
            page.total = total;
            mainVM.page = page;
            mainVM.recordList = recordDao.Page(mainVM.condition, page);
            log.Info("刷新结束");
        }

    }
}
