/*
 * Holds the state a main window binds to: signed-in user and role, scale readings, parking records
 * and paging, picture and video paths, indicator colours, channel lists, service objects and
 * direct references to some UI controls. Almost every property pairs a private backing field with
 * a setter that assigns the field and then calls OnPropertyChanged with the property name as a
 * string literal; a few auto-properties and public fields skip that call. The only behaviour is
 * clearPicAndVideo, which empties the image and video paths, and saveImgToPic, which routes a path
 * to one of four picture slots.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using HandyControl.Controls;
using ElraRex.Devic.OCR;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using ComboBox = HandyControl.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using RichTextBox = System.Windows.Controls.RichTextBox;
using Page = ElraRex.Model.Page;
using Condition = ElraRex.Model.Condition;

namespace ElraRex.ViewModel
{
    public class MainVM : BaseModel
    {
        /// <summary>
        /// Backing field for role; the setter never compares values, so assigning the same object
        /// again still calls OnPropertyChanged.
        /// </summary>
        private SysRole _role;

        public SysRole role
        {
            get => _role;
            set
            {
                _role = value;
                // The literal must be kept equal to the property name when renaming, as with every
                // setter in this class.
                OnPropertyChanged("role");
            }
        }

        private SysUserinfo _userinfo;


        /// <summary>
        /// Separate from loginUserinfo below; nothing here copies one into the other.
        /// </summary>
        public SysUserinfo userinfo
        {
            get => _userinfo;
            set
            {
                _userinfo = value;
                OnPropertyChanged("userinfo");
            }
        }

        private string _content_scroll;

        public string content_scroll
        {
            get => _content_scroll;
            set
            {
                _content_scroll = value;
                OnPropertyChanged("content_scroll");
            }
        }

        /// <summary>
        /// Stored as a double with no range check, so a negative or NaN value is passed through
        /// unchanged.
        /// </summary>
        private double _log_area_height;

        public double log_area_height
        {
            get => _log_area_height;
            set
            {
                _log_area_height = value;
                OnPropertyChanged("log_area_height");
            }
        }

        /// <summary>
        /// Independent of wb_no and wb_name further down; setting one does not update the others.
        /// </summary>
        private int _wb_num;

        public int wb_num
        {
            get => _wb_num;
            set
            {
                _wb_num = value;
                OnPropertyChanged("wb_num");
            }
        }

        /// <summary>
        /// Kept as a string; no date parsing or format check happens on set.
        /// </summary>
        private string _date_end;

        public string date_end
        {
            get => _date_end;
            set
            {
                _date_end = value;
                OnPropertyChanged("date_end");
            }
        }

        //服务器管理是否开启自动同步数据 
        public bool syn_data { get; set; }

        //是否同步erp数据
        public bool syn_data_erp { get; set; }

        // 在线.用户姓名
        public string username_online { get; set; }


        /// <summary>
        /// Replacing sysSet raises one notification for the whole object; changes made inside the
        /// existing SysSet instance do not pass through this setter.
        /// </summary>
        private SysSet _sysSet;

        public SysSet sysSet
        {
            get => _sysSet;
            set
            {
                _sysSet = value;
                OnPropertyChanged("sysSet");
            }
        }

        private List<ParkRecord> _recordList;

        /// <summary>
        /// This is a plain List, so Add or Remove on it bypasses the setter and calls no
        /// OnPropertyChanged; assign a new list to have the change announced.
        /// </summary>
        public List<ParkRecord> recordList
        {
            get => _recordList;
            set
            {
                _recordList = value;
                OnPropertyChanged("recordList");
            }
        }

        private Page _page;

        /// <summary>
        /// Page here is ElraRex.Model.Page through the alias at the top, not the WPF Page control.
        /// </summary>
        public Page page
        {
            get => _page;
            set
            {
                _page = value;
                OnPropertyChanged("page");
            }
        }

        private string _currWeight;

        public string currWeight
        {
            // A null backing value reads as "0", so before the first reading, or after null is
            // set, consumers see "0" rather than null.
            get
            {
                if (_currWeight == null)
                {
                    return "0";
                }

                return _currWeight;
            }
            set
            {
                _currWeight = value;
                OnPropertyChanged("currWeight");
            }
        }

        private string _saveWeight;

        public string saveWeight
        {
            // Follows the same null-to-"0" rule as currWeight; the backing field itself still
            // holds null.
            get
            {
                if (_saveWeight == null)
                {
                    return "0";
                }

                return _saveWeight;
            }
            set
            {
                _saveWeight = value;
                OnPropertyChanged("saveWeight");
            }
        }

        private decimal _currWeightKG;

        /// <summary>
        /// A decimal kept apart from the string currWeight; setting either one leaves the other
        /// unchanged.
        /// </summary>
        public decimal currWeightKG
        {
            get => _currWeightKG;
            set
            {
                _currWeightKG = value;
                OnPropertyChanged("currWeightKG");
            }
        }


        /// <summary>
        /// A single ParkRecord alongside recordList; assigning it does not add it to that list or
        /// select it there.
        /// </summary>
        private ParkRecord _parkRecord;

        public ParkRecord parkRecord
        {
            get => _parkRecord;
            set
            {
                _parkRecord = value;
                OnPropertyChanged("parkRecord");
            }
        }

        private string _pics;

        /// <summary>
        /// A single string distinct from pic1 to pic4; clearPicAndVideo does not reset it.
        /// </summary>
        public string pics
        {
            get => _pics;
            set
            {
                _pics = value;
                OnPropertyChanged("pics");
            }
        }

        private List<FieldDisplayDataGrid> _fieldDisplayDataGridList;

        public List<FieldDisplayDataGrid> fieldDisplayDataGridList
        {
            get => _fieldDisplayDataGridList;
            set
            {
                _fieldDisplayDataGridList = value;
                OnPropertyChanged("fieldDisplayDataGridList");
            }
        }

        private Condition _condition;

        /// <summary>
        /// Condition is ElraRex.Model.Condition through the alias at the top.
        /// </summary>
        public Condition condition
        {
            get => _condition;
            set
            {
                _condition = value;
                OnPropertyChanged("condition");
            }
        }


        /// <summary>
        /// Initial colour strings are written straight to the backing fields, so they take effect
        /// at construction without any OnPropertyChanged call.
        /// </summary>
        private string _COMColor = "RED";

        public string COMColor
        {
            get => _COMColor;
            set
            {
                _COMColor = value;
                OnPropertyChanged("COMColor");
            }
        }

        private string _COMStableColor = "Red";

        public string COMStableColor
        {
            get => _COMStableColor;
            set
            {
                _COMStableColor = value;
                OnPropertyChanged("COMStableColor");
            }
        }

        /// <summary>
        /// The three infrared indicators each start as "Green" and are updated independently of one
        /// another.
        /// </summary>
        private string _infrared = "Green";

        public string infrared
        {
            get => _infrared;
            set
            {
                _infrared = value;
                OnPropertyChanged("infrared");
            }
        }

        private string _infrared1 = "Green";

        public string infrared1
        {
            get => _infrared1;
            set
            {
                _infrared1 = value;
                OnPropertyChanged("infrared1");
            }
        }

        private string _infrared2 = "Green";

        public string infrared2
        {
            get => _infrared2;
            set
            {
                _infrared2 = value;
                OnPropertyChanged("infrared2");
            }
        }

        /// <summary>
        /// Separate from userinfo; replacing either one notifies only under its own name.
        /// </summary>
        private SysUserinfo _loginUserinfo;

        public SysUserinfo loginUserinfo
        {
            get => _loginUserinfo;
            set
            {
                _loginUserinfo = value;
                OnPropertyChanged("loginUserinfo");
            }
        }

        private LogLogin _logLogin;

        public LogLogin logLogin
        {
            get => _logLogin;
            set
            {
                _logLogin = value;
                OnPropertyChanged("logLogin");
            }
        }

        /// <summary>
        /// isAuto and isManual are separate flags; setting one true does not clear the other.
        /// </summary>
        private bool _isAuto;
        private bool _isManual;

        public bool isAuto
        {
            get => _isAuto;
            set
            {
                _isAuto = value;
                OnPropertyChanged("isAuto");
            }
        }

        public bool isManual
        {
            get => _isManual;
            set
            {
                _isManual = value;
                OnPropertyChanged("isManual");
            }
        }

        private string _autoDisplayTxt;

        public string autoDisplayTxt
        {
            get => _autoDisplayTxt;
            set
            {
                _autoDisplayTxt = value;
                OnPropertyChanged("autoDisplayTxt");
            }
        }

        private List<IOCR> _ocrList;

        /// <summary>
        /// Replacing the list notifies; adding or removing IOCR entries in place does not.
        /// </summary>
        public List<IOCR> ocrList
        {
            get => _ocrList;
            set
            {
                _ocrList = value;
                OnPropertyChanged("ocrList");
            }
        }

        private TextBox _txtLog;

        /// <summary>
        /// Holds a live WPF control; because WPF controls belong to the thread that created them,
        /// code that reaches it from another thread must dispatch to that thread.
        /// </summary>
        public TextBox txtLog
        {
            get => _txtLog;
            set
            {
                _txtLog = value;
                OnPropertyChanged("txtLog");
            }
        }

        private RichTextBox _richTextBox;

        /// <summary>
        /// The same thread rule as txtLog applies to this RichTextBox reference.
        /// </summary>
        public RichTextBox richTextBox
        {
            get => _richTextBox;
            set
            {
                _richTextBox = value;
                OnPropertyChanged("richTextBox");
            }
        }

        /// <summary>
        /// An auto-property: assigning it calls no OnPropertyChanged, unlike the notifying
        /// properties around it.
        /// </summary>
        public bool isTouch { get; set; }

        private Visibility _hidden;

        /// <summary>
        /// Until it is set, the value is default(Visibility), which is Visibility.Visible.
        /// </summary>
        public Visibility hidden
        {
            get { return _hidden; }
            set
            {
                _hidden = value;
                OnPropertyChanged("hidden");
            }
        }

        private string _touch_msg;

        public string touch_msg
        {
            get { return _touch_msg; }
            set
            {
                _touch_msg = value;
                OnPropertyChanged("touch_msg");
            }
        }

        /// <summary>
        /// Public fields with no notification; activeDeviceId starts at 0 and isShowDeviceLog at
        /// false, and WPF bindings cannot target fields.
        /// </summary>
        public int activeDeviceId;
        public bool isShowDeviceLog = false; //日志是否显示

        /// <summary>
        /// closeMain_no_msg_pop and num_coefficient_default are auto-properties without
        /// notification; the decimal starts at 0.
        /// </summary>
        public bool closeMain_no_msg_pop { get; set; }

        public decimal num_coefficient_default { get; set; }

        /// <summary>
        /// main_title, leftContentText and version_name are plain notifying strings with no
        /// formatting applied here.
        /// </summary>
        private string _main_title;

        // 主窗口标题
        public string main_title
        {
            get => _main_title;
            set
            {
                _main_title = value;
                OnPropertyChanged("main_title");
            }
        }

        private string _leftContentText;

        // 日志内容
        public string leftContentText
        {
            get => _leftContentText;
            set
            {
                _leftContentText = value;
                OnPropertyChanged("leftContentText");
            }
        }

        private string _version_name;

        // 版本
        public string version_name
        {
            get => _version_name;
            set
            {
                _version_name = value;
                OnPropertyChanged("version_name");
            }
        }

        /// <summary>
        /// Typed as ParkSite, the same type as the parkSiteList items, not as a number.
        /// </summary>
        private ParkSite _weightInit;

        // 初始化重量
        public ParkSite weightInit
        {
            get => _weightInit;
            set
            {
                _weightInit = value;
                OnPropertyChanged("weightInit");
            }
        }

        /// <summary>
        /// Backing fields for the eleven path properties below; clearPicAndVideo empties all
        /// eleven, while saveImgToPic can write only pic1 to pic4.
        /// </summary>
        private string _pic_license_plate_car;
        private string _pic_license_plate;
        private string _pic1;
        private string _pic2;
        private string _pic3;
        private string _pic4;

        private string _video_license_plate;
        private string _video1;
        private string _video2;
        private string _video3;
        private string _video4;

        public string pic_license_plate_car
        {
            get => _pic_license_plate_car;
            set
            {
                _pic_license_plate_car = value;
                OnPropertyChanged("pic_license_plate_car");
            }
        }

        public string pic_license_plate
        {
            get => _pic_license_plate;
            set
            {
                _pic_license_plate = value;
                OnPropertyChanged("pic_license_plate");
            }
        }

        public string pic1
        {
            get => _pic1;
            set
            {
                _pic1 = value;
                OnPropertyChanged("pic1");
            }
        }

        public string pic2
        {
            get => _pic2;
            set
            {
                _pic2 = value;
                OnPropertyChanged("pic2");
            }
        }

        public string pic3
        {
            get => _pic3;
            set
            {
                _pic3 = value;
                OnPropertyChanged("pic3");
            }
        }

        public string pic4
        {
            get => _pic4;
            set
            {
                _pic4 = value;
                OnPropertyChanged("pic4");
            }
        }

        public string video_license_plate
        {
            get => _video_license_plate;
            set
            {
                _video_license_plate = value;
                OnPropertyChanged("video_license_plate");
            }
        }

        public string video1
        {
            get => _video1;
            set
            {
                _video1 = value;
                OnPropertyChanged("video1");
            }
        }

        public string video2
        {
            get => _video2;
            set
            {
                _video2 = value;
                OnPropertyChanged("video2");
            }
        }

        public string video3
        {
            get => _video3;
            set
            {
                _video3 = value;
                OnPropertyChanged("video3");
            }
        }

        public string video4
        {
            get => _video4;
            set
            {
                _video4 = value;
                OnPropertyChanged("video4");
            }
        }

        // 重置图像
        public void clearPicAndVideo()
        {
            // Goes through the properties rather than the fields, so each of the eleven values
            // raises its own OnPropertyChanged; they become empty strings rather than null.
            pic_license_plate_car = "";
            pic_license_plate = "";
            pic1 = "";
            pic2 = "";
            pic3 = "";
            pic4 = "";

            video_license_plate = "";
            video1 = "";
            video2 = "";
            video3 = "";
            video4 = "";
        }

        //将截图保存到图片显示中
        public void saveImgToPic(int id, string path)
        {
            // id selects pic1 to pic4 directly, and any other id, such as 0 or 5, falls through
            // every branch and changes nothing; for example, saveImgToPic(3, path) sets only pic3.
            if (id == 1)
            {
                pic1 = path;
            }
            else if (id == 2)
            {
                pic2 = path;
            }
            else if (id == 3)
            {
                pic3 = path;
            }
            else if (id == 4)
            {
                pic4 = path;
            }
        }

        /// <summary>
        /// Replacing the Controller object notifies; state changes made inside the current instance
        /// do not pass through this setter.
        /// </summary>
        private Controller _controller;

        public Controller controller //状态
        {
            get => _controller;
            set
            {
                _controller = value;
                OnPropertyChanged("controller");
            }
        }

        private int _wb_no;
        private string _wb_name;

        public int wb_no //上磅编号
        {
            get => _wb_no;
            set
            {
                _wb_no = value;
                OnPropertyChanged("wb_no");
            }
        }

        public string wb_name
        {
            get => _wb_name;
            set
            {
                _wb_name = value;
                OnPropertyChanged("wb_name");
            }
        }

        private IControllerService _controllerService;

        /// <summary>
        /// Typed as the interface, so any IControllerService implementation can be swapped in by
        /// assignment, which also notifies.
        /// </summary>
        public IControllerService controllerService
        {
            get => _controllerService;
            set
            {
                _controllerService = value;
                OnPropertyChanged("controllerService");
            }
        }


        /// <summary>
        /// Held by the concrete type AutoService, unlike controllerService, so only that class or a
        /// subclass can be assigned.
        /// </summary>
        private AutoService _autoService;

        public AutoService autoService
        {
            get => _autoService;
            set
            {
                _autoService = value;
                OnPropertyChanged("autoService");
            }
        }

        /// <summary>
        /// The four rb*_check flags are independent; setting one true does not reset the other
        /// three.
        /// </summary>
        private bool _rb0_check;
        private bool _rb1_check;
        private bool _rb2_check;
        private bool _rb3_check;

        #region 衡重逻辑流程

        /// <summary>
        /// Holds HandyControl ComboBox instances, per the alias at the top, rather than item
        /// values.
        /// </summary>
        private List<ComboBox> _comboboxList;

        //总重为结束重量逻辑流程
        public List<ComboBox> comboboxList
        {
            get => _comboboxList;
            set
            {
                _comboboxList = value;
                OnPropertyChanged("comboboxList");
            }
        }

        public bool rb0_check
        {
            get => _rb0_check;
            set
            {
                _rb0_check = value;
                OnPropertyChanged("rb0_check");
            }
        }

        public bool rb1_check
        {
            get => _rb1_check;
            set
            {
                _rb1_check = value;
                OnPropertyChanged("rb1_check");
            }
        }

        public bool rb2_check
        {
            get => _rb2_check;
            set
            {
                _rb2_check = value;
                OnPropertyChanged("rb2_check");
            }
        }

        public bool rb3_check
        {
            get => _rb3_check;
            set
            {
                _rb3_check = value;
                OnPropertyChanged("rb3_check");
            }
        }

        #endregion

        /// <summary>
        /// Service and helper references such as this one are never created in this class; each
        /// stays null until some caller assigns it.
        /// </summary>
        private SpeechUtils _speechUtils;

        public SpeechUtils speechUtils
        {
            get => _speechUtils;
            set
            {
                _speechUtils = value;
                OnPropertyChanged("speechUtils");
            }
        }

        private BlackListService _blackListService;

        public BlackListService blackListService
        {
            get => _blackListService;
            set
            {
                _blackListService = value;
                OnPropertyChanged("blackListService");
            }
        }


        /// <summary>
        /// Shares part of its name with autoDisplayTxt, but the two strings are set separately.
        /// </summary>
        private string _color_autoDisplayTxt;

        //自动化识别失败 语音播报
        public string color_autoDisplayTxt
        {
            get => _color_autoDisplayTxt;
            set
            {
                _color_autoDisplayTxt = value;
                OnPropertyChanged("color_autoDisplayTxt");
            }
        }

        /// <summary>
        /// Replacing the list notifies; in-place edits do not, as with the other List properties
        /// here.
        /// </summary>
        private List<ParkSite> _parkSiteList;

        /// <summary>
        /// 当前通道集合
        /// </summary>
        public List<ParkSite> parkSiteList
        {
            get => _parkSiteList;
            set
            {
                _parkSiteList = value;
                OnPropertyChanged("parkSiteList");
            }
        }

        /// <summary>
        /// 用于管理通道显示缓存信息
        /// </summary>
        public bool parkSiteStateBool1 { get; set; }

        /// <summary>
        /// Like parkSiteStateBool1, these are auto-properties with no notification, and nothing
        /// here ties flag n to parkChannelList n.
        /// </summary>
        public bool parkSiteStateBool2 { get; set; }
        public bool parkSiteStateBool3 { get; set; }
        public bool parkSiteStateBool4 { get; set; }

        /// <summary>
        /// Each of the four channel lists has its own field and notification; replacing one leaves
        /// the others as they were.
        /// </summary>
        private List<ParkChannel> _parkChannelList1;

        public List<ParkChannel> parkChannelList1
        {
            get => _parkChannelList1;
            set
            {
                _parkChannelList1 = value;
                OnPropertyChanged("parkChannelList1");
            }
        }

        private List<ParkChannel> _parkChannelList2;

        public List<ParkChannel> parkChannelList2
        {
            get => _parkChannelList2;
            set
            {
                _parkChannelList2 = value;
                OnPropertyChanged("parkChannelList2");
            }
        }

        private List<ParkChannel> _parkChannelList3;

        public List<ParkChannel> parkChannelList3
        {
            get => _parkChannelList3;
            set
            {
                _parkChannelList3 = value;
                OnPropertyChanged("parkChannelList3");
            }
        }

        private List<ParkChannel> _parkChannelList4;

        public List<ParkChannel> parkChannelList4
        {
            get => _parkChannelList4;
            set
            {
                _parkChannelList4 = value;
                OnPropertyChanged("parkChannelList4");
            }
        }

        /// <summary>
        /// Written fully qualified because System.Windows.Forms is not imported; it holds a Windows
        /// Forms control, which is likewise bound to the thread that created it.
        /// </summary>
        private System.Windows.Forms.PictureBox _pictureBox;
        public System.Windows.Forms.PictureBox pictureBox
        {
            get => _pictureBox;
            set
            {
                _pictureBox = value;
                OnPropertyChanged("pictureBox");
            }
        }

 

        private string _com_name;

        /// <summary>
        /// A plain string with no validation; its value is only stored and announced.
        /// </summary>
        public string com_name
        {
            get => _com_name;
            set
            {
                _com_name = value;
                OnPropertyChanged("com_name");
            }
        }

        private int _must_weightOver;

        /// <summary>
        /// An int that starts at 0; no range or sign check is applied on set.
        /// </summary>
        public int must_weightOver
        {
            get => _must_weightOver;
            set
            {
                _must_weightOver = value;
                OnPropertyChanged("must_weightOver");
            }
        }
    }
}
