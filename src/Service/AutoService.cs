/*
 * Turns a recognised plate from a camera into an entry or exit decision. Start drops ignored
 * plates and quick repeats, then routes by the first channel in parkChannelList1 whose ocr_ip
 * equals the camera's ip and whose in_out marks it as entry or exit. doIn checks the black/white
 * list and, when configured, pre-registration, then opens the gate and inserts an open stay
 * record. doOut lets VIP and worker plates straight out; every other plate needs an open entry
 * record and, when configured, a finished weighing, and saveOut then closes or creates the record.
 * A refusal writes the plate and reason to the channel display through setCurrCarToChannelList,
 * and a completed pass clears it, except for the exit-only case in saveOut, which leaves the plate
 * shown. Services and DAOs are resolved from App._host when the object is built.
 */
using Microsoft.Extensions.DependencyInjection;
using NewLife;
using ElraRex.Dao;
using ElraRex.Devic.OCR;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Application = System.Windows.Application;

namespace ElraRex.Service
{
    public class AutoService
    {
        private MainVM mainVM = App._host.Services.GetRequiredService<ElraRex.ViewModel.MainVM>();
        private BlackListService blackListService = App._host.Services.GetRequiredService<ElraRex.Service.BlackListService>();
        private CarNoService carNoService = App._host.Services.GetRequiredService<ElraRex.Service.CarNoService>();
        
        private DictDao dictDao = App._host.Services.GetService<ElraRex.Dao.DictDao>();
        private ParkRecordDao recordDao = App._host.Services.GetService<ElraRex.Dao.ParkRecordDao>();
        private ParkCarOwnerDao carOwnerDao = App._host.Services.GetService<ElraRex.Dao.ParkCarOwnerDao>();
        private PreDataService preDataService = App._host.Services.GetService<ElraRex.Service.PreDataService>();
        private ParkRecordService recordService = App._host.Services.GetService<ElraRex.Service.ParkRecordService>();
        private LedScreenService ledScreenService = App._host.Services.GetService<ElraRex.Service.LedScreenService>();
        private ParkCarOwnerService parkCarOwnerService = App._host.Services.GetService<ElraRex.Service.ParkCarOwnerService>();
        private ElraRex.WebServer.Request.WeightRequest weightRequest = App._host.Services.GetService<ElraRex.WebServer.Request.WeightRequest>();
        private IControllerService controllerService;
        public bool canWork = true;

        public AutoService()
        {
        }

        /// <summary>
        /// 识别到车牌后，按相机所在通道进行进出场处理
        /// </summary>
        public void Start(IOCR ocr, string car_no, string car_no_color, string img_path)
        {            
            LogService.Info("检测到车辆："+ car_no);
            //忽略车牌
            if (carNoService.is_no_carNos(car_no))
            {
                return;
            }
            //识别间隔
            if (recordService.isLastSaveCar(car_no))
            {
                int delaytime = dictDao.get("delay_time").ToInt();
                LogService.Warning("距离上一次识别的车不足" + delaytime + "秒，不再识别");
                return;
            }
            // Only parkChannelList1 is searched, so a camera whose ip is not there, or whose
            // matching channel has some other in_out value, gets no handling.
            if (mainVM.parkChannelList1 != null && mainVM.parkChannelList1.Count > 0)
            {
                foreach (ParkChannel channel in mainVM.parkChannelList1)
                {   
                        if (ocr.ip == channel.ocr_ip)
                        {
                            LogService.Info("通道：" + channel.name);
                        if (channel.in_out == "进口")
                        {
                            doIn(ocr, channel, car_no, car_no_color, img_path);
                            // Returning stops the scan, so only the first matching channel is
                            // served.
                            return;                            
                        }
                        else if (channel.in_out == "出口")
                        {
                            doOut(ocr, channel, car_no, car_no_color, img_path);
                            return;
                        }
                    }                    
                }
            }
        }
        /// <summary>
        /// 检验后，开闸
        /// </summary>
        private void doIn(IOCR ocr, ParkChannel channel, string car_no, string car_no_color, string img_path)
        {
            // Any exception is logged by its message and swallowed, so Start returns normally, and
            // steps already done, such as opening the gate, are not undone.
            try
            {
                //1.1 黑白名单验证
                if (!blackListService.blackWhiteCheck(car_no))
                {
                    LogService.Info("黑白名单检测不通过");
                    //语音与ledm
                    ledScreenService.Send(car_no + ",黑白名单,不通过", ocr);
                    setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, "黑白名单不通过");
                    //不再播放语音
                    return;
                }
                //1.2 预录登记验证
                if (dictDao.get("is_must_pre") == "1")
                {
                    if (!preDataService.existPreData(car_no))
                    {
                        LogService.Warning("车牌：" + car_no + "，云端未约,禁止进入！");
                        SpeechUtils.SpeakAsync("车牌：" + car_no + "，云端未约,禁止进入！");
                    ledScreenService.Send(car_no + ",云端未约,禁止进入", ocr);
                        setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, "云端未约");

                        return;
                    }
                }
                //1.3 开闸
                ledScreenService.Send("欢迎光临," + car_no, ocr);
                ocr.openGate();
                LogService.Info("【进口】开闸");
                // An owner in state "正常" supplies the name and type; otherwise the record is a
                // "临时车" with an empty owner.
                ParkCarOwner carOwner = carOwnerDao.Select(car_no, "正常");
                ParkRecord record = new ParkRecord();
                record.park_id = channel.park_id;
                record.channel_in = channel.name;
                record.pic_in = img_path;
                record.time_in = TimeUtils.getCurrentTime();
                record.car_no = car_no;
                record.car_no_color = car_no_color;

                record.car_owner = "";
                record.car_owner_type = "临时车";
                if (carOwner != null)
                {
                    record.car_owner = carOwner.name;
                    record.car_owner_type = carOwner.type;
                }
                // The "未出场" state marks an open stay, which saveOut sets to "已出场" when it merges
                // the exit into this record.
                record.state = "未出场";
                record.time = TimeUtils.getCurrentTime();
                recordDao.Insert(record);
                recordService.InitTableData();
                LogService.Info("保存并刷新主界面结束");
                // Empty values clear the channel display once the car is through.
                setCurrCarToChannelList(ocr, "", "", "", "");
            }
            catch (Exception ex)
            {
                LogService.Error("doIn异常：" + ex.Message);
            }
        }
        /// <summary>
        /// 简化检验后，开闸
        /// </summary>
        private void doOut(IOCR ocr, ParkChannel channel, string car_no, string car_no_color, string img_path)
        {
            // VIP and worker plates skip the entry-record and weighing checks. saveOut still
            // merges an open entry record if one exists, or else writes an exit-only record.
            if (parkCarOwnerService.isVip(car_no))
            {
                LogService.Info("车牌：" + car_no + "，是vip，不检测，直接开闸出场");
                ledScreenService.Send(car_no + ",VIP,一路顺风", ocr);
                ocr.openGate();
                saveOut(ocr, channel, car_no, car_no_color, img_path);
                return;
            }

            if (parkCarOwnerService.isWorker(car_no))
            {
                LogService.Info("车牌：" + car_no + "，员工车，不检测，直接开闸出场");
                ledScreenService.Send(car_no + ",员工车,一路顺风", ocr);
                ocr.openGate();
                saveOut(ocr, channel, car_no, car_no_color, img_path);
                return;
            }

            //无进场记录，禁止出场
            ParkRecord record = recordDao.SelectLastIncompleteByCarNo(car_no);
            if (record == null)
            {
                LogService.Warning("车牌：" + car_no + ",无进场记录,禁止出场");                
                ledScreenService.Send(car_no + ",无进场记录,禁止出场", ocr);
                setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, "无进场记录,禁止出场");
                return;
            }
            // With must_weightOver set to "1", the weighing state since time_in decides the exit.
            // A null state means no weighing, a state containing "异常" is itself spoken, shown and
            // stored as the reason, "未完成" means weighing is unfinished, and any other state lets
            // the car out.
            if (dictDao.get("must_weightOver") == "1")
            {
                String state = weightRequest.lastWeightState(car_no, record.time_in);
                if (state == null)
                {
                    LogService.Warning("车牌：" + car_no + "，" + record.time_in + "进场后，未称重，禁止出场！");                   
                    SpeechUtils.SpeakAsync("车牌：" + car_no + "，未称重，禁止出场！");
                    ledScreenService.Send(car_no + ",未称重,禁止出场", ocr);
                    setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, "未称重");
                    return;
                }
                if (state.Contains("异常"))
                {
                    LogService.Warning(state);                    
                    SpeechUtils.SpeakAsync(state);
                    ledScreenService.Send(state, ocr);
                    setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, state);
                    return;
                }
                if (state == "未完成")
                {
                    LogService.Warning("车牌：" + car_no + "，未完成称重，禁止出场！");
                    
                    SpeechUtils.SpeakAsync("车牌：" + car_no + "，未完成称重，禁止出场！");
                    ledScreenService.Send(car_no + ",未完成称重,禁止出场", ocr);
                    setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, "未完成称重");
                    return;
                }
            }
            //0.开闸
            ledScreenService.Send("一路顺风," + car_no, ocr);
            ocr.openGate();
            LogService.Info("【出口】开闸");
            saveOut(ocr, channel, car_no, car_no_color, img_path);
        }

        /// <summary>
        /// Records an exit. With no open entry record it inserts an exit-only record marked "无进场"
        /// and leaves the plate and image on the channel with an empty status. Otherwise it fills
        /// the entry record's exit fields, sets time_park from TimeUtils.countDiff of the entry
        /// time and the current time, marks the record "已出场" and clears the display.
        /// </summary>
        private void saveOut(IOCR ocr, ParkChannel channel, string car_no, string car_no_color, string img_path)
        {
            ParkCarOwner carOwner = carOwnerDao.Select(car_no, "正常");

            ParkRecord recordIn = recordDao.SelectLastIncompleteByCarNo(car_no);
            if (recordIn == null)
            {
                LogService.Info("未检测到有进场记录");
                ParkRecord record = new ParkRecord();
                record.park_id = channel.park_id;
                record.channel_out = channel.name;
                record.pic_out = img_path;
                record.time_out = TimeUtils.getCurrentTime();
                record.car_no = car_no;
                record.car_no_color = car_no_color;

                record.car_owner = "";
                record.car_owner_type = "临时车";
                if (carOwner != null)
                {
                    record.car_owner = carOwner.name;
                    record.car_owner_type = carOwner.type;
                }
                record.state = "无进场";
                record.time = TimeUtils.getCurrentTime();
                recordDao.Insert(record);
                recordService.InitTableData();
                LogService.Warning("本次出场记录为【无进场记录】，保存并刷新主界面");
                setCurrCarToChannelList(ocr, car_no, car_no_color, img_path, "");
            }
            else
            {
                LogService.Info("检测到有进场记录，合并保存中");
                recordIn.channel_out = channel.name;
                recordIn.pic_out = img_path;
                recordIn.time_out = TimeUtils.getCurrentTime();
                recordIn.state = "已出场";
                // time_out, time_park and time each call getCurrentTime separately, so they may
                // differ slightly if the clock moves on between calls.
                recordIn.time_park = TimeUtils.countDiff(recordIn.time_in, TimeUtils.getCurrentTime());
                recordIn.time = TimeUtils.getCurrentTime();
                recordDao.Update(recordIn);
                recordService.InitTableData();
                LogService.Info(car_no + ", 出场记录已保存");
                setCurrCarToChannelList(ocr, "", "", "", "");
            }
        }
        private void openGatewayTwice(int n)
        {
            Task.Run(() =>
            {
                controllerService.OpenGateway(n);
                System.Threading.Thread.Sleep(2000);
                controllerService.OpenGateway(n);
            });
            System.Threading.Thread.Sleep(1000); 
        }

        /// <summary>
        /// Updates every channel in all four lists whose ocr_ip equals the camera's, skipping null
        /// lists. BeginInvoke queues the change on the WPF dispatcher without waiting, so the
        /// caller continues before the display changes.
        /// </summary>
        private void setCurrCarToChannelList(IOCR ocr, string car_no, string car_no_color, string img_path, string msg)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (var list in new[] { mainVM.parkChannelList1, mainVM.parkChannelList2, mainVM.parkChannelList3, mainVM.parkChannelList4 })
                {
                    if (list == null)
                    {
                        continue;
                    }
                    foreach (ParkChannel channel in list)
                    {
                        if (ocr.ip == channel.ocr_ip)
                        {
                            channel.car_no = car_no;
                            channel.car_no_color = car_no_color;
                            channel.img_path = img_path;
                            channel.state_curr = msg;
                        }
                    }
                }
            }));
        }
        
        private void clearCurrCarToChannelList(IOCR ocr)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (mainVM.parkChannelList1 != null && mainVM.parkChannelList1.Count > 0)
                {
                    foreach (ParkChannel channel in mainVM.parkChannelList1)
                    {
                        if (ocr.ip == channel.ocr_ip)
                        {
                            channel.car_no = "";
                            channel.car_no_color = "蓝";
                        }
                    }
                }
                if (mainVM.parkChannelList2 != null && mainVM.parkChannelList2.Count > 0)
                {
                    foreach (ParkChannel channel in mainVM.parkChannelList2)
                    {
                        if (ocr.ip == channel.ocr_ip)
                        {
                            channel.car_no = "";
                            channel.car_no_color = "蓝";
                        }
                    }
                }
                if (mainVM.parkChannelList3 != null && mainVM.parkChannelList3.Count > 0)
                {
                    foreach (ParkChannel channel in mainVM.parkChannelList3)
                    {
                        if (ocr.ip == channel.ocr_ip)
                        {
                            channel.car_no = "";
                            channel.car_no_color = "蓝";
                        }
                    }
                }
                if (mainVM.parkChannelList4 != null && mainVM.parkChannelList4.Count > 0)
                {
                    foreach (ParkChannel channel in mainVM.parkChannelList4)
                    {
                        if (ocr.ip == channel.ocr_ip)
                        {
                            channel.car_no = "";
                            channel.car_no_color = "蓝";
                        }
                    }
                }
            }));
        }
    }
}
