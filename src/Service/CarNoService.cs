/*
 * Decides whether a plate is ignored by checking it against the comma-separated no_carNos setting,
 * treating each trimmed, non-blank fragment as a substring to find.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Utils;
using System;

namespace ElraRex.Service
{
    public class CarNoService
    {
        private DictDao dictDao = App._host.Services.GetService<DictDao>();
        public bool is_no_carNos(string carNo) {
            string no_carNos = dictDao.get("no_carNos");
            if (no_carNos == null || no_carNos.Trim() == "") {
                return false;           
            }
            string[] split_carNos = no_carNos.Split(',');
            foreach (String str in split_carNos)
            {
                if (str.Trim() == "")
                {
                    continue;
                }
                // This is a substring test, so for a setting of "A1, B2" any plate containing A1
                // or B2 anywhere is ignored.
                if (carNo.Contains(str.Trim()))
                {
                    log.Info("无需识别车牌规则: " + no_carNos + "，检测到无需识别车牌: " + carNo);
                    return true;
                }
            }
            return false;
        }
    }
}
