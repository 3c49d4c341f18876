/*
 * Manages the blacklist through one form, a paged table and a search. The form's BlackList serves
 * both as the search filter and as the record being edited. Every change reruns Query, which loads
 * one page and the total from BlackListDao and recomputes the page count. Editing works on a deep
 * copy so the table row is untouched until saved. After a save or delete the form is reset and the
 * table reloaded.
 */
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using Microsoft.Extensions.DependencyInjection;
using NewLife;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Page = ElraRex.Model.Page;

namespace ElraRex.Window
{
    /// <summary>
    /// 黑名单窗口的数据：表单绑定 blackList，表格绑定 list，分页绑定 page
    /// </summary>
    public class BlackListVM : BaseModel
    {
        private List<BlackList> _list;
        public List<BlackList> list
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
        private BlackList _blackList;
        public BlackList blackList
        {
            get { return _blackList; }
            set { _blackList = value; OnPropertyChanged(nameof(blackList)); }
        }
    }

    /// <summary>
    /// BlackListWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BlackListWindow : System.Windows.Window
    {
        BlackListVM vm = new BlackListVM();
        BlackListDao dao = App._host.Services.GetService<BlackListDao>();

        public BlackListWindow()
        {
            InitializeComponent();
            DataContext = vm;
            vm.blackList = new BlackList();
            vm.page = new Page() { pageSize = Constants.PAGE_SIZE, pageNo = 1 };
            Query();
        }

        private void Query()
        {
            Page page = vm.page;
            vm.list = dao.Page(vm.blackList.car_no, vm.blackList.card_no, page);
            int total = dao.Total(vm.blackList.car_no, page);
            // This is ceiling division: 21 rows with a page size of 10 gives (21+9)/10 = 3 pages,
            // and 0 rows gives 0.
            page.totalPage = (total + page.pageSize - 1) / page.pageSize;
            page.total = total;
            // The setter raises PropertyChanged without comparing values, so reassigning the same
            // Page still tells bindings that totalPage and total changed.
            vm.page = page;
        }

        private void Button_Save(object sender, RoutedEventArgs e)
        {
            BlackList o = vm.blackList;
            // A null or blank plate number stops the save; other fields are not checked.
            if (o.car_no == null || o.car_no.Trim() == "")
            {
                HandyControl.Controls.MessageBox.Warning("请输入车牌号");
                return;
            }
            // An id of 0 is treated as a new record and inserted; an edited copy keeps its id and
            // is updated.
            if (o.id == 0)
            {
                dao.Insert(o);
            }
            else
            {
                dao.Update(o);
            }
            log.Info("保存黑名单：" + o.car_no);
            HandyControl.Controls.MessageBox.Success("保存成功");
            // The form is cleared before Query, so the reload runs with the cleared form's car_no
            // and card_no rather than the saved values.
            vm.blackList = new BlackList();
            Query();
        }

        private void Button_Select(object sender, RoutedEventArgs e)
        {
            // A new search starts from page 1, since the old page number may exceed the new page
            // count.
            vm.page.pageNo = 1;
            Query();
        }

        private void Button_Clear(object sender, RoutedEventArgs e)
        {
            // Clearing only resets the form; the table keeps its current rows until the next
            // query.
            vm.blackList = new BlackList();
        }

        private void Button_Edit(object sender, RoutedEventArgs e)
        {
            // Each row button's DataContext is the BlackList shown in that row; anything else
            // gives null and is ignored.
            BlackList o = ((Button)sender).DataContext as BlackList;
            if (o == null)
            {
                return;
            }
            // 编辑副本，保存后再刷新表格
            vm.blackList = SystemUtil.DeepCopyByReflect(o);
        }

        private void Button_Delete(object sender, RoutedEventArgs e)
        {
            BlackList o = ((Button)sender).DataContext as BlackList;
            if (o == null)
            {
                return;
            }
            // Any result other than OK, including closing the box, cancels the delete.
            if (HandyControl.Controls.MessageBox.Show("确定删除 " + o.car_no + " 吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }
            dao.Delete(o.id);
            log.Info("删除黑名单：" + o.car_no);
            HandyControl.Controls.MessageBox.Success("删除成功");
            Query();
        }

        private void Select_PageSize(object sender, SelectionChangedEventArgs e)
        {
            // 初始化时 page 还没创建
            if (vm.page == null)
            {
                return;
            }
            ComboBoxItem item = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            if (item == null)
            {
                return;
            }
            // The size comes from the selected item's text, for example "20"; a size change also
            // returns to page 1.
            vm.page.pageSize = item.Content.ToString().ToInt();
            vm.page.pageNo = 1;
            Query();
        }

        private void Page_Select(object sender, RoutedEventArgs e)
        {
            // PageIndex is copied unchanged into pageNo, so the pager and the DAO must number
            // pages the same way.
            vm.page.pageNo = ((HandyControl.Controls.Pagination)sender).PageIndex;
            Query();
        }
    }
}
