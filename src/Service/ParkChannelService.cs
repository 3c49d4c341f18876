/*
 * Decides whether a plate should be ignored, using a comma-separated list of plate fragments
 * stored under the dictionary key no_carNos.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Utils;
using System;

namespace ElraRex.Service
{
    public class ParkChannelService
    {

        private DictDao dictDao = App._host.Services.GetService<DictDao>();

        public ParkChannelService()
        {
        }

        public bool is_no_carNos(String carNo)
        {
            var no_carNos = dictDao.get("no_carNos");
            if (no_carNos==null || no_carNos.Trim() == "")
            {
                return false;
            }
            var carNos = no_carNos.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var no_carNo in carNos)
            {
                // Matching is by substring, not equality: with the setting ",AB," the empty
                // entries are dropped, and any plate containing "AB" matches and is logged.
                if (carNo.Contains(no_carNo))
                {
                    LogService.Info(string.Concat("无需识别车牌规则: ", no_carNos, "，检测到无需识别车牌: ", carNo));
                    return true;
                }
            }
            return false;
        }
    }
}
