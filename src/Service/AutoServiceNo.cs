/*
 * Performs a manual release at a camera's channel. The gate opens with no list, registration or
 * weighing checks, and the stay record is built from the plate, colour, image and status that
 * AutoService last left on the channel. Start looks up parkChannelList1 by camera ip and sends
 * entry channels to doIn and exit channels to doOut. doIn inserts an open "未出场" record, and doOut
 * either completes the open entry record or inserts an exit-only "无进场" one. Newly inserted records
 * carry "【手动放行】" plus the channel's stored status, and each path queues a reload of the main table
 * through MainWindow.Instance on the dispatcher.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Devic.OCR;
using ElraRex.Model;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Windows;
using Application = System.Windows.Application;

namespace ElraRex.Service
{
    public class AutoServiceNo
    {
        private MainVM mainVM = App._host.Services.GetRequiredService<ElraRex.ViewModel.MainVM>();
        private BlackListService blackListService = App._host.Services.GetRequiredService<ElraRex.Service.BlackListService>();

        private CarNoService carNoService = App._host.Services.GetRequiredService<ElraRex.Service.CarNoService>();
        private ControllerDao controllerDao = App._host.Services.GetRequiredService<ElraRex.Dao.ControllerDao>();

        private DictDao dictDao = App._host.Services.GetService<ElraRex.Dao.DictDao>();
        private ParkRecordDao recordDao = App._host.Services.GetService<ElraRex.Dao.ParkRecordDao>();
        private ParkCarOwnerDao carOwnerDao = App._host.Services.GetService<ElraRex.Dao.ParkCarOwnerDao>();
        private PreDataService preDataService = App._host.Services.GetService<ElraRex.Service.PreDataService>();
        private ParkRecordService recordService = App._host.Services.GetService<ElraRex.Service.ParkRecordService>();
        private LedScreenService ledScreenService = App._host.Services.GetService<ElraRex.Service.LedScreenService>();

        private IControllerService controllerService;
        /// <summary>
        /// 按相机所在通道进行手动放行处理
        /// </summary>
        public void Start(IOCR ocr)
        {
            if (mainVM.parkChannelList1 != null && mainVM.parkChannelList1.Count > 0)
            {
                foreach (ParkChannel channel in mainVM.parkChannelList1)
                {
                    if (ocr.ip == channel.ocr_ip)
                    {
                        LogService.Info("通道：" + channel.name);
                        if (channel.in_out == "进口")
                        {
                            doIn(ocr, channel);
                            return;
                        }
                        else if (channel.in_out == "出口")
                        {
                            // There is no return after this call, so the scan goes on and every
                            // exit channel in the list with this ip is handled.
                            doOut(ocr, channel);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 不检验，开闸
        /// </summary>
        private void doIn(IOCR ocr, ParkChannel channel)
        {

            // Plate, colour and image are read from the channel's display fields rather than from
            // a new recognition.
            ledScreenService.Send("欢迎光临," + channel.car_no, ocr);
            ocr.openGate();
            LogService.Info("开闸");
            ParkCarOwner carOwner = carOwnerDao.Select(channel.car_no, "正常");

            ParkRecord record = new ParkRecord();
            record.park_id = channel.park_id;
            record.channel_in = channel.name;
            record.pic_in = channel.img_path;
            record.time_in = TimeUtils.getCurrentTime();
            record.car_no = channel.car_no;
            record.car_no_color = channel.car_no_color;
            // The remarks keep the status the channel showed, such as the refusal reason
            // AutoService wrote there.
            record.remarks = "【手动放行】" + channel.state_curr;

            record.car_owner = "";
            record.car_owner_type = "临时车";
            if (carOwner != null)
            {
                record.car_owner = carOwner.name;
                record.car_owner_type = carOwner.type;
            }
            record.state = "未出场";
            record.time = TimeUtils.getCurrentTime();
            recordDao.Insert(record);
            // The table reload is queued on the UI dispatcher without waiting for it to run.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MainWindow.Instance.InitTableData();
            }));
            LogService.Info("保存并刷新主界面");
        }
        /// <summary>
        /// 不检验
        /// </summary>
        private void doOut(IOCR ocr, ParkChannel channel)
        {
            ledScreenService.Send("一路顺风," + channel.car_no, ocr);
            ocr.openGate();
            LogService.Info("开闸");
            ParkCarOwner carOwner = carOwnerDao.Select(channel.car_no, "正常");

            // An open entry record for the displayed plate is completed with the exit data and
            // parking time, and that record's remarks are left as they were.
            ParkRecord recordIn = recordDao.SelectLastIncompleteByCarNo(channel.car_no);
            if (recordIn == null)
            {
                LogService.Info("未检测到有进场记录");
                ParkRecord record = new ParkRecord();
                record.park_id = channel.park_id;
                record.channel_out = channel.name;
                record.pic_out = channel.img_path;
                record.time_out = TimeUtils.getCurrentTime();
                record.car_no = channel.car_no;
                record.car_no_color = channel.car_no_color;
                record.remarks = "【手动放行】" + channel.state_curr;

                record.car_owner = "";
                record.car_owner_type = "临时车";
                if (carOwner != null)
                {
                    record.car_owner = carOwner.name;
                    record.car_owner_type = carOwner.type;
                }
                // Without an entry record, an exit-only record marked "无进场" is inserted instead.
                record.state = "无进场";
                record.time = TimeUtils.getCurrentTime();
                recordDao.Insert(record);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.Instance.InitTableData();
                }));
                LogService.Info("本次出场记录为【无进场记录】，保存并刷新主界面");
            }
            else
            {
                LogService.Info("检测到有进场记录，合并保存中");
                recordIn.channel_out = channel.name;
                recordIn.pic_out = channel.img_path;
                recordIn.time_out = TimeUtils.getCurrentTime();
                recordIn.state = "已出场";
                recordIn.time_park = TimeUtils.countDiff(recordIn.time_in, TimeUtils.getCurrentTime());
                recordIn.time = TimeUtils.getCurrentTime();
                recordDao.Update(recordIn);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.Instance.InitTableData();
                }));
                LogService.Info("保存并刷新主界面");
            }
        }
    }
}
