/*
 * Decides admission of a plate or card from a single list table whose meaning is set by two
 * dictionary switches. With isBlack set to "1" a listed entry is refused, and with isWhite set to
 * "1" an unlisted one is refused. blackWhiteCheck and blackWhiteCheckByCard apply these same
 * rules, looked up by plate or by card number, and log and speak refusals of listed or unlisted
 * entries. isInBlackList only reports whether the plate has any entries.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Model;
using System;
using System.Collections.Generic;
using ElraRex.ViewModel;
using ElraRex.Utils;

namespace ElraRex.Service
{
    /// <summary>
    /// 这是黑白名单服务
    /// </summary>
    public class BlackListService
    {
        /// <summary>
        /// The static DAO references are resolved once for the class and shared by every instance.
        /// </summary>
        private static BlackListDao blackListDao = App._host.Services.GetService<ElraRex.Dao.BlackListDao>();
        private static DictDao dictDao = App._host.Services.GetService<ElraRex.Dao.DictDao>();
        private MainVM mainVM;
        public BlackListService(MainVM mainVM)
        {
            this.mainVM = mainVM;
        }
        /// <summary>
        /// 判断指定车牌是否在黑名单中
        /// </summary>
        /// <param name="car_no"></param>
        /// <returns></returns>
        public bool isInBlackList(String car_no)
        {
            // A null or empty plate counts as not listed.
            if (car_no == null || car_no == "")
            {
                return false;
            }
            List<BlackList> blackLists = blackListDao.Select(car_no);
            if (blackLists == null || blackLists.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 集成后的规则
        /// </summary>
        /// <param name="car_no"></param>
        /// <returns></returns>
        public bool blackWhiteCheck(String car_no)
        {
            ElraRex.Utils.log.Info("黑白名单验证，传过来的车牌：" + car_no);
            // A null or empty plate is refused before any lookup, with a warning but no voice
            // prompt.
            if (car_no == null || car_no == "")
            {
                LogService.Warning("识别车牌为空");
                return false;
            }
            List<BlackList> blackLists = blackListDao.Select(car_no);
           

            #region 原来的代码
            String isBlack = dictDao.get("isBlack");
            String isWhite = dictDao.get("isWhite");

         
            if (isBlack != null && isBlack == "1")
            {
                if ( blackLists != null && blackLists.Count > 0)
                {
                    LogService.Warning("识别车牌：" + car_no + "，在黑名单中，无法通过！");
                    SpeechUtils.SpeakAsync("识别车牌：" + car_no + "，在黑名单中，无法通过！");
                    return false;
                }
            }
            // When both switches are "1", every non-empty plate is refused: a listed plate fails
            // the black rule and an unlisted one fails the white rule. With both switches off,
            // every plate passes.
            if (isWhite != null && isWhite == "1")
            {                
                if (blackLists == null || blackLists.Count == 0)
                {
                    LogService.Warning("识别车牌：" + car_no + "，不在白名单中，无法通过！");
                    SpeechUtils.SpeakAsync("识别车牌：" + car_no + "，不在白名单中，无法通过！");
                    return false;
                }
            }
            #endregion
            return true;
        }
        /// <summary>
        /// Applies the same rules as blackWhiteCheck, with entries found by card number through
        /// SelectByCard.
        /// </summary>
        public bool blackWhiteCheckByCard(String card_no)
        {
            ElraRex.Utils.log.Info("黑白名单验证，传过来的卡号：" + card_no);
            if (card_no == null || card_no == "")
            {
                LogService.Warning("识别卡号为空");
                return false;
            }
            List<BlackList> blackLists = blackListDao.SelectByCard(card_no);


            #region 原来的代码
            String isBlack = dictDao.get("isBlack");
            String isWhite = dictDao.get("isWhite");


            if (isBlack != null && isBlack == "1")
            {
                if (blackLists != null && blackLists.Count > 0)
                {
                    LogService.Warning("识别卡号：" + card_no + "，在黑名单中，无法通过！");
                    SpeechUtils.SpeakAsync("识别卡号：" + card_no + "，在黑名单中，无法通过！");
                    return false;
                }
            }
            if (isWhite != null && isWhite == "1")
            {
                if (blackLists == null || blackLists.Count == 0)
                {
                    LogService.Warning("识别卡号：" + card_no + "，不在白名单中，无法通过！");
                    SpeechUtils.SpeakAsync("识别卡号：" + card_no + "，不在白名单中，无法通过！");
                    return false;
                }
            }
            #endregion
            return true;
        }
    }
}
