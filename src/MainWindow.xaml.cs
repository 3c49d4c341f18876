/*
 * Main window of a parking and gate-control program. Construction resolves data-access objects and
 * view models from App._host, and PageLoad then loads sites, channels and settings into the view
 * model. It also starts plate-recognition devices for the first site's channels, fills the record
 * grid and launches a web server in the background. The query handlers all share mainVM.page and
 * mainVM.condition, calling recordDao.Total before recordDao.Page so the page counts match the
 * rows. The gate and preview buttons find their device by matching the channel's ocr_ip against
 * mainVM.ocrList.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ElraRex.Utils;
using ElraRex.ViewModel;
using ElraRex.Model;
using ElraRex.Dao;
using ElraRex.Service;
using HandyControl.Data;
using ElraRex.Window;
using Microsoft.Extensions.DependencyInjection;
using System.Web;
using System.Threading.Tasks;
using System.Net.Sockets;
using NewLife;
using QQWeightAuto.Devic.OCR.huaxia;
using ElraRex.Devic.Video.HC;
using Page = ElraRex.Model.Page;
using Condition = ElraRex.Model.Condition;

namespace ElraRex
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Assigned only at the end of the constructor, after PageLoad has run, so code reached
        /// from PageLoad cannot get this window through Instance yet.
        /// </summary>
        public static MainWindow Instance { get; private set; }
        //主页面的数据
        MainVM mainVM = App._host.Services.GetRequiredService<MainVM>();
        ParkSiteDao parkSiteDao = App._host.Services.GetService<ParkSiteDao>();
        ParkChannelDao parkChannelDao = App._host.Services.GetService<ParkChannelDao>();
        ParkRecordDao recordDao = App._host.Services.GetService<ParkRecordDao>();
        DictDao dictDao = App._host.Services.GetService<DictDao>();
        LoginVM loginVM = App._host.Services.GetService<LoginVM>(); 
        public MainWindow()
        {
            InitializeComponent();
            // The view model becomes the binding source before PageLoad fills it.
            this.DataContext = this.mainVM;

            // PageLoad hands rtb and pictureBox to the view model, so it must run after
            // InitializeComponent has created those controls.
            this.PageLoad();
            Instance = this;
        }

        private void Menu_Click_SysSet1(object sender, RoutedEventArgs e)
        {
            SysSet1Window sysSet1Window = new SysSet1Window();
            sysSet1Window.ShowDialog();
        }

        private void Menu_Click_Shutdown(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Menu_Click_Lock(object sender, RoutedEventArgs e)
        {
            // The lock dialog receives this window, and ShowDialog blocks until it closes.
            LockWindow lockWindow = new LockWindow(this);
            lockWindow.ShowDialog();
        }

        private void Menu_Click_Updatepassword(object sender, RoutedEventArgs e)
        {
            new UpdatePasswordWindow(mainVM.userinfo).ShowDialog();
        }

        private void Menu_Click_ParkSite(object sender, RoutedEventArgs e)
        {
            ParkSiteWindow parkSiteWindow = new ParkSiteWindow();
            parkSiteWindow.ShowDialog();
        }

        private void Menu_Click_Channel(object sender, RoutedEventArgs e)
        {
            ParkChannelWindow parkChannelWindow = new ParkChannelWindow();
            parkChannelWindow.ShowDialog();
        }


        private void Menu_Click_SysSet(object sender, RoutedEventArgs e)
        {
            SysSetWindow sysSetWindow = new SysSetWindow();
            sysSetWindow.ShowDialog();
        }

        private void Menu_SynData(object sender, RoutedEventArgs e)
        {
            var window = new SynDataWindow();
            window.ShowDialog();
        }

        private void Menu_Click_ParkCarOwner(object sender, RoutedEventArgs e)
        {
            var window = new ParkCarOwnerWindow();
            window.ShowDialog();
        }

        private void Menu_About(object sender, RoutedEventArgs e)
        {
            var window = new AboutWindow();
            window.ShowDialog();
        }

        private void Menu_ParkRecord(object sender, RoutedEventArgs e)
        {
            ParkRecordWindow window = new ParkRecordWindow();
            // Show is non-modal here, unlike the ShowDialog menus above, so the main window stays
            // usable while the record list is open.
            window.Show();
        }
        private void Menu_ParkRecordError(object sender, RoutedEventArgs e)
        {
            ParkRecordErrorWindow parkRecordErrorWindow = new ParkRecordErrorWindow();
            parkRecordErrorWindow.Show();
        }
        private void Menu_BlackList(object sender, RoutedEventArgs e)
        {
            BlackListWindow window = new BlackListWindow();
            window.Show();
        }

        private void Menu_Active(object sender, RoutedEventArgs e)
        {
            var window = new AuthorWindow();
            window.ShowDialog();
        }

        private void PageLoad()
        {
            // A fresh Condition means the first table load has no filter.
            mainVM.condition = new Condition();
            mainVM.parkRecord = new ParkRecord();

            mainVM.richTextBox = this.rtb;
            mainVM.pictureBox = this.pictureBox;
            mainVM.com_name = dictDao.get("com_name");
            // A missing or non-numeric setting becomes 0 through the ToInt default.
            mainVM.must_weightOver = Utility.ToInt(dictDao.get("must_weightOver"), 0);

            List<ParkSite> parkSiteList = this.parkSiteDao.SelectAll();
            this.mainVM.parkSiteList = parkSiteList;
            mainVM.main_title = "停车场/门禁系统";
            var main_title = dictDao.get("main_title");
            // The stored title replaces the default only when it is non-null and non-empty.
            if(main_title!=null && main_title != "")
            {
                mainVM.main_title = main_title;
            }

            // Sites map to the four channel slots by list position, and positions beyond 3 are
            // ignored. A site with state 0 is skipped entirely. Any other state loads its active
            // channels, but only state 1 sets the matching flag. For example, the site at index 2
            // with state 2 fills parkChannelList3 and leaves parkSiteStateBool3 untouched.
            for (var i = 0;i<parkSiteList.Count;i++)
            {                
                ParkSite ps = parkSiteList[i];
                if(ps.state != 0)
                {
                    var list = parkChannelDao.SelectActiveByParkId(ps.id);
                    if(i == 0)
                    {
                        this.mainVM.parkChannelList1 = list;
                        if(ps.state == 1)
                        {
                            mainVM.parkSiteStateBool1 = true;
                        }
                    }else if (i == 1)
                    {
                        this.mainVM.parkChannelList2 = list;
                        if (ps.state == 1)
                        {
                            mainVM.parkSiteStateBool2 = true;
                        }
                    }
                    else if (i == 2)
                    {
                        this.mainVM.parkChannelList3 = list;
                        if (ps.state == 1)
                        {
                            mainVM.parkSiteStateBool3 = true;
                        }
                    }
                    else if (i == 3)
                    {
                        this.mainVM.parkChannelList4 = list;
                        if (ps.state == 1)
                        {
                            mainVM.parkSiteStateBool4 = true;
                        }
                    }
                }
            }

            // The list must exist before InitCarNoOCR adds devices to it.
            mainVM.ocrList = new List<Devic.OCR.IOCR>();
            this.InitCarNoOCR();
            this.InitTableData();

            // Runs on a thread-pool task so the server start does not block the UI thread during
            // construction.
            Task.Run(delegate ()
            {
                //开启Web服务
                new SimpleWebServer().StartServer();
            });
        }

        public void InitTableData()
        {
            log.Info("开始刷新主页面列表");
            Page page = mainVM.page;
            // The page is created lazily on the first call, using the default size.
            if (page == null)
            {
                page = new Page();
                page.pageSize = Constants.PAGE_SIZE;
                this.mainVM.page = page;
            }

            int total = recordDao.Total(mainVM.condition, page);
            // Ceiling division gives the page count. For example, 45 records at pageSize 20 gives
            // (45+19)/20 = 3 pages, and 0 records gives 0.
            page.totalPage = (total + (page.pageSize - 1)) / page.pageSize;
            page.total = total;
            this.mainVM.page = page;

            // Fetched after the total so the rows use the page settings just updated.
            this.mainVM.recordList = recordDao.Page(mainVM.condition, page);
            log.Info("刷新结束");

        }

        private void Page_Select(object sender, RoutedEventArgs e)
        {
            HandyControl.Controls.Pagination pagination = (HandyControl.Controls.Pagination)sender;
            Page page = mainVM.page;
            if (pagination != null)
            {
                // Unlike Button_Select, this keeps the current filter and only moves to the page
                // chosen in the pagination control.
                page.pageNo = pagination.PageIndex;
            }

            int total = recordDao.Total(mainVM.condition, page);
            page.totalPage = (total + (page.pageSize - 1)) / page.pageSize;
            page.total = total;
            this.mainVM.page = page;

            this.mainVM.recordList = this.recordDao.Page(mainVM.condition, page);
        }

        /// <summary>
        /// Cleared by the first size selection that is either skipped or arrives before the page
        /// exists.
        /// </summary>
        private bool isInit = true;
        private void Button_Select_PageSize(object sender, RoutedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent applies SelectedIndex, before
            // PageLoad has created the page, so there is nothing to resize yet; that first selection
            // uses up the skip below.
            if (mainVM.page == null) { isInit = false; return; }
            // The selected item's text is expected to end in ":" followed by a number. For
            // example, text ending ":50" sets pageSize to 50.
            string item = ((ComboBox)sender).SelectedItem.ToString();

            string[] parts = item.Split(':');
            if (parts.Length != 2)
            {
                return;
            }
            // Ignores only the first selection of 20 while isInit is still set, so that selection
            // does not trigger a query. Every later selection, including 20, requeries.
            if (Utility.ToInt(parts[1], 0) == 20 && isInit)
            {
                this.isInit = false;
                return;
            }
            this.mainVM.page.pageSize = Utility.ToInt(parts[1], 0);
            // Button_Select applies the new size and resets the query to page 1.
            this.Button_Select(sender, e);
        }
        private void Button_Select_Today(object sender, RoutedEventArgs e)
        {
            mainVM.condition.time_start = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
            mainVM.condition.time_end = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
            this.Button_Select(sender, e);
        }
        private void Button_Select_ToMonth(object sender, RoutedEventArgs e)
        {
            string s = DateTime.Now.ToString("yyyy-MM-dd");
            // Replaces the two day digits of the yyyy-MM-dd string with "01", giving the first day
            // of the current month.
            s = s.Substring(0,s.Length - 2) + "01";
            mainVM.condition.time_start = s + " 00:00:00";
            mainVM.condition.time_end = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
            this.Button_Select(sender, e);
        }
        private void Button_Select(object sender, RoutedEventArgs e)
        {
            log.Info("首页分页查询");
            Page page = mainVM.page;
            // Nothing is queried until InitTableData has created the page.
            if (page == null) { return; }
            // A changed filter or page size can shrink the result, so the query restarts at page
            // 1.
            page.pageNo = 1;

            int total = recordDao.Total(mainVM.condition, page);
            page.totalPage = (total + (page.pageSize - 1)) / page.pageSize;
            page.total = total;
            this.mainVM.page = page;

            this.mainVM.recordList = recordDao.Page(mainVM.condition, page);
        }


        public void InitCarNoOCR()
        {
            // Only channels of the first site slot get devices, so gates of sites in slots 2 to 4
            // are never added to ocrList.
            foreach (ParkChannel channel in this.mainVM.parkChannelList1)
            {
                Devic.OCR.IOCR ocr = null;
                // The ocr_type text picks the device class. Any other value leaves ocr null, and
                // that channel is skipped.
                if (channel.ocr_type == "华夏")
                {
                    ocr = new QQWeightAuto.Devic.OCR.huaxia.HuaxiaOCR(channel.id, channel.id, channel.ocr_ip, 0);
                }else if (channel.ocr_type == "臻识")
                {
                    ocr = new ElraRex.Devic.OCR.zhenshi.ZhenshiOCR(channel.id, channel.id, channel.ocr_ip, "80", "admin", "admin", 0);
                }else if (channel.ocr_type == "海康威视")
                {
                    ocr = new HC_OCR(channel.id,channel.ocr_ip,"8000","admin","<camera-password>");

                }

                if(ocr != null)
                {
                    try
                    {
                        // A device joins ocrList only if loginAndWatch returns without throwing.
                        // Failures are logged and the loop continues with the next channel.
                        ocr.loginAndWatch();
                        mainVM.ocrList.Add(ocr);
                    }
                    catch (Exception e)
                    {
                        log.Error(e.Message);
                    }
                }
            }
        }

        //手动放行
        private void Button_Open(object sender, RoutedEventArgs e)
        {
            LogService.Info("手动放行");
            // 从DataGrid行中获取按钮的上下文对象
            var button = sender as Button;
            ParkChannel parkChannel = button.Tag as ParkChannel;
            // Release needs a channel that currently shows a plate. An empty or null car_no shows
            // a message and stops.
            if (parkChannel == null || parkChannel.car_no == null || parkChannel.car_no == "")
            {
                HandyControl.Controls.MessageBox.Info("没有车辆需要放行");
                return;
            }
            
            // Acts on the first device whose ip equals the channel's ocr_ip. If none match,
            // nothing happens and no message is shown.
            foreach (Devic.OCR.IOCR ocr in mainVM.ocrList)
            {
                if (ocr.ip == parkChannel.ocr_ip)
                {
                    // AutoServiceNo is started with the device before the gate opens.
                    new AutoServiceNo().Start(ocr);
                    ocr.openGate();
                    HandyControl.Controls.MessageBox.Info("开闸并记录成功");
                    LogService.Info("手动放行成功，" + parkChannel.car_no);
                    // Clearing car_no and state_curr marks the channel as having no vehicle
                    // waiting, so a second click shows the "nothing to release" message.
                    parkChannel.car_no = "";
                    parkChannel.state_curr = "";
                    break;
                }
            }
        }
        private void Button_Click_Preview(object sender, RoutedEventArgs e)
        {

            // 从DataGrid行中获取按钮的上下文对象
            var button = sender as Button;
            ParkChannel parkChannel = button.Tag as ParkChannel;
            if (parkChannel == null)
            {
                return;
            }

            // Every preview is closed first so that only the selected channel's preview stays
            // open.
            foreach (Devic.OCR.IOCR ocr in mainVM.ocrList)
            {
                ocr.closePreview();
            }
            foreach (Devic.OCR.IOCR ocr in mainVM.ocrList)
            {
                if (ocr.ip == parkChannel.ocr_ip)
                {
                    ocr.preview();
                    break;
                }
            }
        }

        private void Button_OpenGateway(object sender, RoutedEventArgs e)
        {

            // 从DataGrid行中获取按钮的上下文对象
            var button = sender as Button;
            ParkChannel parkChannel = button.Tag as ParkChannel;

            if (parkChannel == null)
            {
                return;
            }
            foreach (Devic.OCR.IOCR ocr in mainVM.ocrList)
            {
                // Uses the first device matching the channel's ocr_ip. If none match, the click
                // does nothing.
                if (ocr.ip == parkChannel.ocr_ip)
                {
                    ocr.openGate();
                    break;
                }
            }
        }
        private void Button_CloseGateway(object sender, RoutedEventArgs e)
        {

            // 从DataGrid行中获取按钮的上下文对象
            var button = sender as Button;
            ParkChannel parkChannel = button.Tag as ParkChannel;

            if (parkChannel == null)
            {
                return;
            }
            foreach (Devic.OCR.IOCR ocr in mainVM.ocrList)
            {
                if (ocr.ip == parkChannel.ocr_ip)
                {
                    // Calls openGate_AlarmOut on the matching device rather than openGate.
                    ocr.openGate_AlarmOut();
                    break;
                }
            }
        }

        private void Button_OpenImg(object sender, RoutedEventArgs e)
        {
            try
            {
                // 从DataGrid行中获取按钮的上下文对象
                var button = sender as Button;
                // The button's Tag holds an image path relative to the application's base
                // directory.
                string img = button.Tag as string;
                if (img == null)
                {
                    return;
                }
                // An invalid path or a failed load throws into the catch below, which only logs
                // the error.
                System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + img));
                System.Windows.Window window = new FullScreenImgWindow(new System.Windows.Controls.Image() { Source = bitmap, Stretch = System.Windows.Media.Stretch.Uniform });
                window.ShowDialog();
            }catch (Exception ex)
            {
                log.Error("图片显示异常："+ex.Message);
            }
            
        }
        private void ContextMenuClickDelete(object sender, object e)
        {
            // Acts on the grid's selected row, not on the context-menu sender.
            ParkRecord parkRecord = (ParkRecord)this.dataGrid.SelectedItem;

            if (parkRecord == null)
            {
                return;
            }

            this.recordDao.Delete(parkRecord.id);
            HandyControl.Controls.MessageBox.Success("删除成功");
            // Reloads with the current filter and page so the total and page count reflect the
            // deletion.
            InitTableData();
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            log.Info("must_weightOver: " + mainVM.must_weightOver.ToString());
            // Saves the toggle as a string under the same key PageLoad reads back through ToInt.
            dictDao.put("must_weightOver", this.mainVM.must_weightOver.ToString());
        }
    }
}
