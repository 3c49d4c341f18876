/*
 * Lets the user search, page through, add, edit and delete car owner records through
 * ParkCarOwnerDao, with a ParkCarOwnerVM as the window's binding source. The vm's parkCarOwner
 * object is both the search filter passed to dao.Page and dao.Total and the form that Insert and
 * Update save. Save and delete end by calling Button_Select with a null sender, so the list
 * reloads on the current page. The 查询 button resets the list to page 1, and the pager sets pageNo
 * from its own index. Edit loads a copy of the selected row into the form instead of the row
 * object itself.
 */
using HandyControl.Controls;
using Microsoft.Extensions.DependencyInjection;
using NewLife;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using Page = ElraRex.Model.Page;

namespace ElraRex.Window
{
    /// <summary>
    /// Every setter raises OnPropertyChanged, even when the same object is assigned again. The
    /// query methods rely on this when they write the Page they changed back into page.
    /// </summary>
    public class ParkCarOwnerVM : BaseModel
    {
        private List<ParkCarOwner> _list;
        public List<ParkCarOwner> list
        {
            get { return _list; }
            set { _list = value; OnPropertyChanged(nameof(list)); }
        }
        private Page _page;
        public Page page
        {
            get { return _page; }
            set { _page = value; OnPropertyChanged(nameof(page)); }
        }
        private ParkCarOwner _parkCarOwner;
        public ParkCarOwner parkCarOwner
        {
            get { return _parkCarOwner; }
            set { _parkCarOwner = value; OnPropertyChanged(nameof(parkCarOwner)); }
        }
    }
    /// <summary>
    /// ParkCarOwnerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ParkCarOwnerWindow : System.Windows.Window
    {
        ParkCarOwnerVM vm = new ParkCarOwnerVM();
        /// <summary>
        /// Resolved from the application host's service provider; GetService returns null if
        /// ParkCarOwnerDao is not registered.
        /// </summary>
        ParkCarOwnerDao dao = App._host.Services.GetService<ParkCarOwnerDao>();
        /// <summary>
        /// The single Page object shared through vm.page; Button_Select and Page_Select change its
        /// fields in place.
        /// </summary>
        Page page = new Page();
        public ParkCarOwnerWindow()
        {
            InitializeComponent();
            DataContext = vm;
            PageLoad();
        }
        private void PageLoad()
        {
            page.pageSize = Constants.PAGE_SIZE;
            vm.page = page;
            vm.parkCarOwner = new ParkCarOwner();
            // The new form starts with state preset to 正常, and the first query below uses it as
            // part of the filter.
            vm.parkCarOwner.state = "正常";
            // A null sender keeps the current page, which is the first one here.
            Button_Select(null, null);
        }
        private void Button_Save(object sender, RoutedEventArgs e)
        {
            if (vm.parkCarOwner == null)
            {
                return;
            }
            // The timestamp is set on both insert and update.
            vm.parkCarOwner.time = TimeUtils.getCurrentTime();
            // An id of 0 marks a record not yet stored, so it is inserted; any other id is
            // updated.
            if (vm.parkCarOwner.id == 0)
            {
                // Dates are normalised to yyyy-MM-dd only on insert. A parsable value with a time
                // part is cut to the date, while empty or unparsable text is stored as typed.
                // Update sends the dates unchanged.
                vm.parkCarOwner.time_start = formatDatetime(vm.parkCarOwner.time_start, "yyyy-MM-dd");
                vm.parkCarOwner.time_end = formatDatetime(vm.parkCarOwner.time_end, "yyyy-MM-dd");
                dao.Insert(vm.parkCarOwner);
                Button_Select(null, null);
                return;
            }
            dao.Update(vm.parkCarOwner);
            Button_Select(null, null);
        }
        private void Button_Select(object sender, RoutedEventArgs e)
        {
            // This reads the shared Page. A search from the 查询 button starts again at the first
            // page; the reloads after load, save and delete pass no sender and keep the current page.
            Page page = vm.page;
            if (sender != null)
            {
                page.pageNo = 1;
            }
            vm.list = dao.Page(vm.parkCarOwner, page);
            int total = dao.Total(vm.parkCarOwner, page);
            // Ceiling division: a total of 41 with a pageSize of 20 gives (41 + 19) / 20 = 3
            // pages, and a total of 0 gives 0.
            page.totalPage = (total + (page.pageSize - 1)) / page.pageSize;
            page.total = total;
            vm.page = page;
        }
        private void Button_Clear(object sender, RoutedEventArgs e)
        {
            // Replaces the filter and form with a blank object, which also drops the 正常 default;
            // the list is not reloaded.
            vm.parkCarOwner = new ParkCarOwner();
        }
        private void MouseDoubleClick_Copy(object sender, object e)
        {
        }
        /// <summary>
        /// 转换日期格式(string time):
        /// </summary>
        private string formatDatetime(string time, string formatter)
        {
            DateTime dateTime;
            if (time != null && time != "" && DateTime.TryParse(time, out dateTime))
            {
                return dateTime.ToString(formatter);
            }
            return time;
        }
        private void ContextMenuClickDelete(object sender, object e)
        {
            // Delete acts on the grid's selected row, not on the form object.
            ParkCarOwner parkCarOwner = (ParkCarOwner)dataGrid.SelectedItem;
            if (parkCarOwner == null)
            {
                return;
            }
            dao.Delete(parkCarOwner.id);
            HandyControl.Controls.MessageBox.Success("删除成功", null);
            Button_Select(null, null);
        }

        private void ContextMenuClickEdit(object sender, object e)
        {
            ParkCarOwner o = (ParkCarOwner)dataGrid.SelectedItem;
            if (o == null)
            {
                return;
            }
            // The form edits a copy made by SystemUtil.DeepCopyByReflect, not the object bound to
            // the grid row.
            vm.parkCarOwner = SystemUtil.DeepCopyByReflect(o);
        }
        private void Page_Select(object sender, RoutedEventArgs e)
        {
            HandyControl.Controls.Pagination pagination = (HandyControl.Controls.Pagination)sender;
            Page page = vm.page;
            if (pagination != null)
            {
                // Unlike Button_Select, this keeps the pager's chosen index instead of resetting
                // to page 1, then runs the same query and page count.
                page.pageNo = pagination.PageIndex;
            }
            vm.list = dao.Page(vm.parkCarOwner, page);
            int total = dao.Total(vm.parkCarOwner, page);
            page.totalPage = (total + (page.pageSize - 1)) / page.pageSize;
            page.total = total;
            vm.page = page;
        }
    }
}
