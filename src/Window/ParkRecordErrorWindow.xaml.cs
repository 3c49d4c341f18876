/*
 * Shows park records whose condition has remarks preset to 异常, in pages, with today and this-month
 * filters, a page-size selector and a full-screen photo viewer. ParkRecordVM holds the filter, the
 * Page and the rows. Each query path counts with recordDao.Total, derives totalPage, then fetches
 * the rows with recordDao.Page. InitTableData creates the Page on its first run. Until then,
 * Button_Select and the page-size handler return early. isInit lets one initial page-size
 * selection pass without a query.
 */
using HandyControl.Controls;
using HandyControl.Data;
using Microsoft.Extensions.DependencyInjection;
using NewLife;
using NPOI.Util;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using Page = ElraRex.Model.Page;
using Condition = ElraRex.Model.Condition;

namespace ElraRex.Window
{
    /// <summary>
    /// The binding source for both record windows: filter, paging state and current rows.
    /// </summary>
    public class ParkRecordVM : BaseModel
    {
        private Condition _condition;
        public Condition condition
        {
            get { return _condition; }
            set { _condition = value; OnPropertyChanged(); }
        }
        private Page _page;
        public Page page
        {
            get { return _page; }
            set { _page = value; OnPropertyChanged(); }
        }
        private List<ParkRecord> _recordList;
        public List<ParkRecord> recordList
        {
            get { return _recordList; }
            set { _recordList = value; OnPropertyChanged(); }
        }
    }
    /// <summary>
    /// ParkRecordErrorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ParkRecordErrorWindow : System.Windows.Window
    {
        ParkRecordDao recordDao = App._host.Services.GetService<ParkRecordDao>();
        ParkRecordVM vm = new ParkRecordVM();
        /// <summary>
        /// True until the first page-size selection has been used up, either before the page exists
        /// or as the first value of 20.
        /// </summary>
        bool isInit = true;
        public ParkRecordErrorWindow()
        {
            InitializeComponent();
            DataContext = vm;
            PageLoad();
        }
        private void PageLoad()
        {
            vm.condition = new Condition();
            // The date buttons change only time_start and time_end, so this remarks value stays in
            // every query the window runs.
            vm.condition.remarks = "异常";
            InitTableData();
        }
        public void InitTableData()
        {
            log.Info("开始刷新主页面列表");
            Page page = vm.page;
            // vm.page is null only on the first call. Later calls reuse it, including its current
            // pageNo.
            if (page == null)
            {
                page = new Page();
                page.pageSize = Constants.PAGE_SIZE;
                vm.page = page;
            }
            int total = recordDao.Total(vm.condition, page);
            // Ceiling division: a total of 45 with a pageSize of 20 gives 64 / 20 = 3 pages.
            page.totalPage = (total + page.pageSize - 1) / page.pageSize;
            page.total = total;
            vm.page = page;
            vm.recordList = recordDao.Page(vm.condition, page);
            log.Info("刷新结束");
        }
        private void Page_Select(object sender, RoutedEventArgs e)
        {
            HandyControl.Controls.Pagination pagination = (HandyControl.Controls.Pagination)sender;
            Page page = vm.page;
            if (pagination != null)
            {
                page.pageNo = pagination.PageIndex;
            }
            int total = recordDao.Total(vm.condition, page);
            page.totalPage = (total + page.pageSize - 1) / page.pageSize;
            page.total = total;
            vm.page = page;
            vm.recordList = recordDao.Page(vm.condition, page);
        }
        private void Button_Select_PageSize(object sender, RoutedEventArgs e)
        {
            if (vm.page == null)
            {
                // The combo box's own first selection comes before the page exists, so it uses up
                // the skip below.
                isInit = false;
                return;
            }
            // The selected item's text is split on ':', and the number after the colon is the
            // size; for example "x:50" gives 50. Text without exactly one colon is ignored.
            string[] parts = ((System.Windows.Controls.ComboBox)sender).SelectedItem.ToString().Split(':');
            if (parts.Length != 2)
            {
                return;
            }
            // Only a 20 that arrives while isInit is still true is skipped. Any other size, or 20
            // chosen later, is applied and the query reruns from page 1.
            if ((parts[1].ToInt() == 20) && isInit)
            {
                isInit = false;
                return;
            }
            vm.page.pageSize = parts[1].ToInt();
            Button_Select(sender, e);
        }
        private void Button_Select_Today(object sender, RoutedEventArgs e)
        {
            vm.condition.time_start = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
            vm.condition.time_end = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
            Button_Select(sender, e);
        }
        private void Button_Select_ToMonth(object sender, RoutedEventArgs e)
        {
            string mtime = DateTime.Now.ToString("yyyy-MM-dd");
            // The "yyyy-MM-dd" text always ends in the two-digit day, and that day is replaced
            // with 01. A day of 17 becomes 01, so the range runs from the first of the month to
            // the end of today.
            mtime = mtime.Substring(0, mtime.Length - 2) + "01";
            vm.condition.time_start = mtime + " 00:00:00";
            vm.condition.time_end = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
            Button_Select(sender, e);
        }
        private void Button_Select(object sender, RoutedEventArgs e)
        {
            log.Info("首页分页查询");
            Page page = vm.page;
            if (page == null)
            {
                return;
            }
            // A new filter or page size always restarts at page 1.
            page.pageNo = 1;
            int total = recordDao.Total(vm.condition, page);
            page.totalPage = (total + page.pageSize - 1) / page.pageSize;
            page.total = total;
            vm.page = page;
            vm.recordList = recordDao.Page(vm.condition, page);
        }
        private void Button_OpenImg(object sender, RoutedEventArgs e)
        {
            //查找对应的照片
            string tag = (sender as Button).Tag as string;
            if (tag == null)
            {
                return;
            }
            // Tag holds a path relative to the program folder; an empty tag gives the folder
            // itself, which is no file.
            string filepath = AppDomain.CurrentDomain.BaseDirectory + tag;
            // A record whose photo is missing shows nothing.
            if (!System.IO.File.Exists(filepath))
            {
                return;
            }
            // The file is loaded through an absolute file Uri and shown modally, so this handler
            // waits until the image window closes.
            BitmapImage bitmap = new BitmapImage(new Uri(filepath));
            Image image = new Image
            {
                Source = bitmap,
                Stretch = System.Windows.Media.Stretch.Uniform
            };
            FullScreenImgWindow fi = new FullScreenImgWindow(image);
            fi.ShowDialog();
        }
    }
}
