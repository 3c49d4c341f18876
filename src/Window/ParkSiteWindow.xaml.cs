/*
 * Edits the list of parking sites. When the window opens, every site returned by ParkSiteDao is
 * loaded into ParkSiteVM, which the window binds to. On save, each site is written back after a
 * check that no site other than the first is switched on. As the success message says, changes
 * take effect only after a restart.
 */
using ElraRex.Dao;
using ElraRex.Model;
using System.Collections.Generic;
using System.Linq;
using NLog;
using System.Windows;
using NewLife;
using Microsoft.Extensions.DependencyInjection;


namespace ElraRex.Window
{
    /// <summary>
    /// ParkSiteWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ParkSiteWindow : System.Windows.Window
    {
        private ElraRex.ViewModel.MainVM mainVM = App._host.Services.GetService<ElraRex.ViewModel.MainVM>();

        public ParkSiteDao parkSiteSetDao = new ParkSiteDao();
        public ParkSiteVM vm = new ParkSiteVM();

        public DictDao dictDao = App._host.Services.GetService<DictDao>();

        public ParkSiteWindow()
        {
            InitializeComponent();
            this.DataContext = vm;
            PageLoad();
        }

        private void PageLoad()
        {
            // The whole list is replaced. The list setter raises PropertyChanged so the bound
            // controls refresh.
            vm.list = parkSiteSetDao.Select(0);
        }

        // 取消
        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // 保存
        private void Button_Click_Save(object sender, RoutedEventArgs e)
        {
            // The check runs over the whole list before anything is saved. One site with state 1
            // at index 1 or later aborts the save with nothing written. For example, states
            // [1,0,1] stop at index 2.
            for (var i = 0; i < vm.list.Count; i++)
            {
                if (i != 0 && vm.list[i].state == 1)
                {
                    HandyControl.Controls.MessageBox.Info("免费版,只能开启第一个停车场");
                    return;
                }
            }
            foreach (ParkSite entity in vm.list)
            {
                // Every site is written back, whether or not it changed.
                parkSiteSetDao.Update(entity);
            }
            HandyControl.Controls.MessageBox.Success("保存成功,重启生效！");


        }
    }

    /// <summary>
    /// Holds the bound site list and an is_osd flag. Each setter raises PropertyChanged with the
    /// property's name.
    /// </summary>
    public class ParkSiteVM : Model.BaseModel
    {
        private List<ParkSite> _list;
        public List<ParkSite> list
        {
            get { return _list; }
            set { _list = value; OnPropertyChanged("list"); }
        }
        private int _is_osd;
        // 叠加OSD
        public int is_osd
        {
            get { return _is_osd; }
            set { _is_osd = value; OnPropertyChanged("is_osd"); }
        }

    }


}
