/*
 * Edits the channel settings of up to four park sites and one dictionary value stored under
 * no_carNos. PageLoad reads every site and places the channels of the sites at positions 0 to 3
 * into parkChannelList1 to parkChannelList4. It also sets a matching flag for each site whose
 * state is 1. Save first counts the open channels (state 1) in the first list and refuses to save
 * when more than four are open and mainVM.version_name equals a fixed name. Otherwise it writes
 * every channel of the four lists back, then the dictionary value, and reports that a restart is
 * needed.
 */
using HandyControl.Controls;
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// The four lists and no_carNos raise change notices. The four flag properties are plain
    /// auto-properties and raise none.
    /// </summary>
    public class ParkChannelVM : BaseModel
    {
        private List<ParkSite> _parkSiteList;
        public List<ParkSite> parkSiteList
        {
            get { return _parkSiteList; }
            set { _parkSiteList = value; OnPropertyChanged(nameof(parkSiteList)); }
        }
        public bool parkSiteStateBool1 { get; set; }
        public bool parkSiteStateBool2 { get; set; }
        public bool parkSiteStateBool3 { get; set; }
        public bool parkSiteStateBool4 { get; set; }

        private List<ParkChannel> _parkChannelList1;
        public List<ParkChannel> parkChannelList1
        {
            get { return _parkChannelList1; }
            set { _parkChannelList1 = value; OnPropertyChanged(nameof(parkChannelList1)); }
        }
        private List<ParkChannel> _parkChannelList2;
        public List<ParkChannel> parkChannelList2
        {
            get { return _parkChannelList2; }
            set { _parkChannelList2 = value; OnPropertyChanged(nameof(parkChannelList2)); }
        }
        private List<ParkChannel> _parkChannelList3;
        public List<ParkChannel> parkChannelList3
        {
            get { return _parkChannelList3; }
            set { _parkChannelList3 = value; OnPropertyChanged(nameof(parkChannelList3)); }
        }
        private List<ParkChannel> _parkChannelList4;
        public List<ParkChannel> parkChannelList4
        {
            get { return _parkChannelList4; }
            set { _parkChannelList4 = value; OnPropertyChanged(nameof(parkChannelList4)); }
        }
        private string _no_carNos;
        /// <summary>
        /// The text is loaded from and saved to DictDao under the key no_carNos.
        /// </summary>
        public string no_carNos { get { return _no_carNos; } set { _no_carNos = value; OnPropertyChanged(nameof(no_carNos)); } }

    }
    /// <summary>
    /// ParkChannelWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ParkChannelWindow : System.Windows.Window
    {
        public ParkSiteDao parkSiteDao = App._host.Services.GetService<ParkSiteDao>();
        public ParkChannelDao parkChannelDao = App._host.Services.GetService<ParkChannelDao>();
        public ParkChannelVM vm = new ParkChannelVM();
        /// <summary>
        /// Only version_name is read from this shared MainVM, during Save.
        /// </summary>
        MainVM mainVM = App._host.Services.GetService<MainVM>();
        public DictDao dictDao=App._host.Services.GetService<DictDao>();
        public ParkChannelWindow()
        {
            InitializeComponent();
            // PageLoad runs before DataContext is assigned. The flag properties raise no change
            // notice, so they must already hold their values when the bindings first read them.
            PageLoad();
            DataContext = vm;
        }

        private void PageLoad()
        {
            List<ParkSite> parkSites = parkSiteDao.SelectAll();
            vm.parkSiteList = parkSites;
            vm.no_carNos = dictDao.get("no_carNos");
            // The slot is chosen by the site's position in SelectAll's list, not by a count of
            // enabled sites. If the site at position 0 has state 0, parkChannelList1 stays null
            // and later sites do not move up. Sites at position 4 or later have their channels
            // loaded but are placed in no slot.
            for(int i=0;i< parkSites.Count;i++)
            {
                ParkSite parkSite = parkSites[i];
                // A site with state 0 is skipped, so its list stays null and its flag stays false.
                if (parkSite.state == 0)
                {
                    continue;
                }
                List<ParkChannel> parkChannelList = parkChannelDao.SelectByParkId(parkSite.id);
                if (i == 0)
                {
                    vm.parkChannelList1 = parkChannelList;
                    // Sites with any other non-zero state fill their list but leave the flag
                    // false.
                    if (parkSite.state == 1)
                    {
                        vm.parkSiteStateBool1 = true;
                    }
                    continue;
                }
                if (i == 1)
                {
                    vm.parkChannelList2 = parkChannelList;
                    if (parkSite.state == 1)
                    {
                        vm.parkSiteStateBool2 = true;
                    }
                    continue;
                }
                if (i == 2)
                {
                    vm.parkChannelList3 = parkChannelList;
                    if (parkSite.state == 1)
                    {
                        vm.parkSiteStateBool3 = true;
                    }
                    continue;
                }
                if (i == 3)
                {
                    vm.parkChannelList4 = parkChannelList;
                    if (parkSite.state == 1)
                    {
                        vm.parkSiteStateBool4 = true;
                    }
                    continue;
                }
            }
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Click_Save(object sender, RoutedEventArgs e)
        {
            // Only parkChannelList1 is counted. With five open channels there and the matching
            // version name, the message shows and nothing is written. Three open in list 1 and
            // four in list 2 still pass.
            int openNum = 0;
            if (vm.parkChannelList1 != null)
            {
                foreach (ParkChannel parkChannel in vm.parkChannelList1)
                {
                    if (parkChannel.state == 1)
                    {
                        openNum++;
                    }
                }
            }
            if (openNum > 4 && mainVM.version_name == "免费版")
            {
                HandyControl.Controls.MessageBox.Info("免费版智能开启4个通道，需要更多的通道，请联系：13000000000", null);
                return;
            }
            // Null lists are skipped. Every channel in the non-null lists is updated one at a
            // time, whether or not it changed.
            if (vm.parkChannelList1 != null)
            {
                foreach (ParkChannel parkChannel in vm.parkChannelList1)
                {
                    parkChannelDao.Update(parkChannel);
                }
            }
            if (vm.parkChannelList2 != null)
            {
                foreach (ParkChannel parkChannel in vm.parkChannelList2)
                {
                    parkChannelDao.Update(parkChannel);
                }
            }
            if (vm.parkChannelList3 != null)
            {
                foreach (ParkChannel parkChannel in vm.parkChannelList3)
                {
                    parkChannelDao.Update(parkChannel);
                }
            }
            if (vm.parkChannelList4 != null)
            {
                foreach (ParkChannel parkChannel in vm.parkChannelList4)
                {
                    parkChannelDao.Update(parkChannel);
                }
            }
            // The dictionary value is written after all channel updates, and the success message
            // follows.
            dictDao.put("no_carNos", vm.no_carNos);
            HandyControl.Controls.MessageBox.Success("保存成功,重启生效！", null);
        }
    }
}
