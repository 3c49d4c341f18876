/*
 * Runs one networked plate-recognition camera through the CHCNetSDK native calls. Login stores the
 * user id that preview, arming, JPEG capture, talk and gate control all check or pass on, and it
 * also starts a separate clock-sync session. Arming registers a message callback for the whole
 * process. Plate events go to the instance whose ip matches; it saves the pictures, derives plate
 * text and colour, writes them to the main view model and starts AutoService. The public login
 * helpers run their steps on the WPF dispatcher under a lock that every instance shares. Exit
 * stops preview, logs out and cleans up the SDK.
 */
using HandyControl.Controls;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NewLife;
using ElraRex.Dao;
using ElraRex.Devic.OCR;
using ElraRex.Devic.OCR.zhenshi;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using Image = System.Windows.Controls.Image;
using System.Security.AccessControl;
using static ElraRex.Devic.Video.HC.CHCNetSDK;

namespace ElraRex.Devic.Video.HC
{
    /// <summary>
    /// 海康车牌识别摄像头
    /// </summary>
    public class HC_OCR : IOCR
    {
        /// <summary>
        /// Static, so the loginAnd… helpers of all cameras share one lock.
        /// </summary>
        public static object _lockObject = new object();
       


        private uint iLastErr = 0;    // 函数调用的错误码
        private Boolean m_bInitSDK = false;
        private Boolean m_bRecord = false;
        private Boolean m_bTalk = false;
        private string str;
        /// <summary>
        /// Holds -1 while not logged in. preview, btn_SetAlarm_Click and login() all test it for a
        /// negative value.
        /// </summary>
        int m_lUserID = -1;
        /// <summary>
        /// Holds -1 while no live view runs. closePreview and btn_Exit_Click reset it, and login()
        /// refuses to log out while it is 0 or more.
        /// </summary>
        private int m_lRealHandle = -1;
		int lVoiceComHandle = -1;
        /// <summary>
        /// These delegate fields keep each callback referenced while native code may still call it,
        /// so the garbage collector cannot reclaim it in the meantime.
        /// </summary>
        private REALDATACALLBACK RealData = null;
        private LOGINRESULTCALLBACK LoginCallBack = null;
        private CHCNetSDK.MSGCallBack_V31 m_falarmData_V31 = null;   // 回调函数对应的结构体实例
        private VOICEDATACALLBACKV30 VoiceCallback = null;

        // 配置结构实例
        public NET_DVR_PTZPOS m_struPtzCfg;
        public NET_DVR_USER_LOGIN_INFO struLogInfo;
        /// <summary>
        /// 设备信息
        /// </summary>
        public NET_DVR_DEVICEINFO_V40 DeviceInfo;

        /// <summary>
        /// Resolved from the app host when the object is created. The constructor takes the preview
        /// PictureBox from it, and plate events write the plate and colour back into it.
        /// </summary>
        private MainVM mainVM = App._host.Services.GetService<MainVM>();

        public int id { get; set; }
        public string ip { get; set; }
        public int index { get; set; }
        DictDao dictDao = App._host.Services.GetService<DictDao>();
        PreDataService preDataService = App._host.Services.GetService<PreDataService>();
        FileService fileService = App._host.Services.GetService<FileService>();
        //摄像头登录账号
        private string username = "admin";
        //摄像头登陆密码
        private string password = "Admin123";
        //摄像头登录端口
        private string port = "8000";
        //通道序号
        int channelNo = 1;
        /// <summary>
        /// Counts every picture written by plate events across the object's lifetime. It is only
        /// ever incremented.
        /// </summary>
        int iFileNumber = 0;

        //停车记录自动上传服务
        AutoService autoService;
		
		//预览窗体
        private PictureBox  pictureBox;

        /// <summary>
        /// The connection values passed in replace the defaults above. Nothing here logs in; a
        /// loginAnd… helper must be called afterwards.
        /// </summary>
        public HC_OCR(int id,string ip, string port, string username, string password)
        {
            // If SDK init fails the constructor returns at once, so id, ip, credentials,
            // pictureBox and autoService keep their defaults.
            m_bInitSDK = NET_DVR_Init();
            if (m_bInitSDK == false)
            {
                log.Info("NET_DVR_Init error!");
                return;
            }

            // 保存SDK日志 To save the SDK log
            NET_DVR_SetLogToFile(3, "C:\\SdkLog\\", true);

            this.id = id;
            this.index = id;
            this.ip = ip;
            this.port = port;
            this.username = username;
            this.password = password;

            // The preview window handle is taken from this shared PictureBox, so every instance
            // draws into the same control.
            pictureBox = mainVM.pictureBox;
            autoService = new AutoService();
        }

        /// <summary>
        /// Registers the process-wide message callback, passing the current user id as user data.
        /// Each later call replaces the earlier registration, which is why MsgCallback_V31 routes
        /// by sender ip.
        /// </summary>
        private void watch()
        {
            m_falarmData_V31 = new CHCNetSDK.MSGCallBack_V31(MsgCallback_V31);
            CHCNetSDK.NET_DVR_SetDVRMessageCallBack_V31(m_falarmData_V31, new IntPtr(m_lUserID));
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }
        public void UpdateClientList(string strLogStatus, IntPtr lpDeviceInfo)
        {
        }

        public delegate void UpdateTextStatusCallback(string strLogStatus, IntPtr lpDeviceInfo);

        /// <summary>
        /// Login-result callback. Login runs synchronously here (bUseAsynLogin is false). A
        /// dwResult of 0 adds the SDK's last error number to the logged line.
        /// </summary>
        public void cbLoginCallBack(Int32 lUserID, Int32 dwResult, IntPtr lpDeviceInfo, IntPtr pUser)
        {
            string strLoginCallBackInfo;
            strLoginCallBackInfo = "登录设备，lUserID：" + lUserID + "，dwResult：" + dwResult;
            if (dwResult == 0)
            {
                UInt32 errCode = CHCNetSDK.NET_DVR_GetLastError();
                strLoginCallBackInfo = strLoginCallBackInfo + "，错误号:" + errCode;
            }
            log.Info(strLoginCallBackInfo);
        }
        /// <summary>
        /// 登录摄像头
        /// </summary>
        private void login()
        {
            // login() acts as a toggle: with no session it logs in, and with a session it logs
            // out.
            if (m_lUserID < 0)
            {
                struLogInfo = new NET_DVR_USER_LOGIN_INFO();

                // Text is encoded with the system default code page into fixed buffers of 129 and
                // 64 bytes, and the unused tail stays zero. Encoded text longer than its buffer
                // makes CopyTo throw.
                byte[] byIP = System.Text.Encoding.Default.GetBytes(ip);
                struLogInfo.sDeviceAddress = new byte[129];
                byIP.CopyTo(struLogInfo.sDeviceAddress, 0);

                //登录摄像机的用户名，如下赋值方式兼容性最好
                byte[] byUserName = System.Text.Encoding.Default.GetBytes(username);
                struLogInfo.sUserName = new byte[64];
                byUserName.CopyTo(struLogInfo.sUserName, 0);

                //登录摄像机的密码
                byte[] byPassword = System.Text.Encoding.Default.GetBytes(password);
                struLogInfo.sPassword = new byte[64];
                byPassword.CopyTo(struLogInfo.sPassword, 0);

                // ushort.Parse throws on non-numeric text or on values above 65535.
                struLogInfo.wPort = ushort.Parse(port);       //端口 8000

                // The delegate is created once and reused across logins.
                if (LoginCallBack == null)
                {
                    LoginCallBack = new LOGINRESULTCALLBACK(cbLoginCallBack);
                }
                struLogInfo.cbLoginResult = LoginCallBack;

                // 设置为true，同步等待设备返回登录结果；设置为false，异步等待设备返回登录结果.
                struLogInfo.bUseAsynLogin = false;
                // 设备信息, 输出参数
                DeviceInfo = new NET_DVR_DEVICEINFO_V40();
                // A failed login leaves m_lUserID negative and returns before SynTime is started.
                m_lUserID = NET_DVR_Login_V40(ref struLogInfo, ref DeviceInfo);//可能会发生异常
                if (m_lUserID < 0)
                {
                    iLastErr = NET_DVR_GetLastError();
                    str = "NET_DVR_Login_V40 failed, error code= " + iLastErr; //登录失败，输出错误号
                    log.Info(str);
                    LogService.Error("海康车牌识别" + id + "(" + ip + ")：连接失败");
                    return;
                }
                else
                {
                    log.Info("Login Success!");
                    LogService.Info("海康车牌识别" + id + "(" + ip + ")：连接成功");
                }
            }
            else
            {
                //注销登录 Logout the device
                if (m_lRealHandle >= 0)
                {
                    log.Info("Please stop live view firstly");
                    return;
                }
                // Live view must already be stopped at this point. If logout fails, m_lUserID
                // keeps its value and the session counts as open.
                if (!NET_DVR_Logout(m_lUserID))
                {
                    iLastErr = NET_DVR_GetLastError();
                    str = "NET_DVR_Logout failed, error code= " + iLastErr;
                    log.Info(str);
                    return;
                }
                // Both a successful login and a successful logout reach the clock-sync task below,
                // each with its own fresh session.
                m_lUserID = -1;
            }
            // Runs in the background so the UI thread is not blocked. Its result is ignored.
            Task.Run(() => {
                SynTime(ip,port.ToInt(),username,password);
            });
        }

        /// <summary>
        /// Sets the camera clock to this PC's local time over its own login session, through an
        /// ISAPI XML PUT. Returns true only when the reply text contains OK or Success. Every path
        /// that logs in logs out again and cleans up the SDK in the outer finally.
        /// </summary>
        public static bool SynTime(string ip,int port, string username, string password)
        {
            if (!CHCNetSDK.NET_DVR_Init())
            {
                Console.WriteLine("SDK初始化失败，错误码: " + CHCNetSDK.NET_DVR_GetLastError());
                return false;
            }

            // A local session id, separate from the instance's m_lUserID.
            int m_lUserID = -1;

            // 设置设备登录信息
            CHCNetSDK.NET_DVR_USER_LOGIN_INFO loginInfo = new CHCNetSDK.NET_DVR_USER_LOGIN_INFO();
            byte[] byIP = System.Text.Encoding.Default.GetBytes(ip);
            loginInfo.sDeviceAddress = new byte[129];
            byIP.CopyTo(loginInfo.sDeviceAddress, 0);
            byte[] byUserName = System.Text.Encoding.Default.GetBytes(username);
            loginInfo.sUserName = new byte[64];
            byUserName.CopyTo(loginInfo.sUserName, 0);
            byte[] byPassword = System.Text.Encoding.Default.GetBytes(password);
            loginInfo.sPassword = new byte[64];
            byPassword.CopyTo(loginInfo.sPassword, 0);
            loginInfo.wPort = ushort.Parse(port.ToString());
            loginInfo.bUseAsynLogin = false;

            // 登录设备并获取设备信息
            CHCNetSDK.NET_DVR_DEVICEINFO_V40 deviceInfo = new CHCNetSDK.NET_DVR_DEVICEINFO_V40();
            // Both checks below test the same failure. The second one cleans up the SDK and
            // returns false before any memory is allocated.
            m_lUserID = CHCNetSDK.NET_DVR_Login_V40(ref loginInfo, ref deviceInfo);
            if (m_lUserID < 0)
            {
                uint iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                log.Info("NET_DVR_Login_V40 failed, error code= " + iLastErr);
            }
            if (m_lUserID < 0)
            {
                Console.WriteLine("设备登录失败，错误码: " + CHCNetSDK.NET_DVR_GetLastError());
                CHCNetSDK.NET_DVR_Cleanup();
                return false;
            }

            try
            {
                // 直接设置当前系统时间
                DateTime now = DateTime.Now;
                // Local wall-clock time with a literal T and no offset. The zone is sent
                // separately in the XML as CST-8:00:00.
                string timeStr = now.ToString("yyyy-MM-dd'T'HH:mm:ss");

                log.Info($"currentTime: {timeStr}");

                // The body contains only ASCII characters, so its UTF-8 byte count equals its
                // character count and matches the ANSI copy.
                string xmlStr = $@"<?xml version=""1.0"" encoding=""UTF-8""?>
                <Time><timeMode>manual</timeMode><localTime>{timeStr}</localTime><timeZone>CST-8:00:00</timeZone></Time>";
                
                string strUrl = $"PUT /ISAPI/System/time";
                IntPtr ptrUrl = Marshal.StringToHGlobalAnsi(strUrl);
                IntPtr ptrXml = Marshal.StringToHGlobalAnsi(xmlStr);

                // Lengths are given in UTF-8 bytes. The URL is ASCII, so its ANSI copy has the
                // same length.
                CHCNetSDK.NET_DVR_XML_CONFIG_INPUT inputParam = new CHCNetSDK.NET_DVR_XML_CONFIG_INPUT
                {
                    dwSize = (uint)Marshal.SizeOf(typeof(CHCNetSDK.NET_DVR_XML_CONFIG_INPUT)),
                    lpRequestUrl = ptrUrl,
                    dwRequestUrlLen = (uint)Encoding.UTF8.GetByteCount(strUrl),
                    lpInBuffer = ptrXml,
                    dwInBufferSize = (uint)Encoding.UTF8.GetByteCount(xmlStr),
                    dwRecvTimeOut = 5000,
                    byRes = new byte[32]
                };


                // 分配并复制数据到NET_DVR_XML_CONFIG_INPUT的lpInBuffer
                Marshal.FreeHGlobal(ptrXml);
                // The ANSI body is freed and replaced by an exact UTF-8 copy of dwInBufferSize
                // bytes. The inner finally frees this new buffer.
                inputParam.lpInBuffer = Marshal.AllocHGlobal((int)inputParam.dwInBufferSize);
                Marshal.Copy(Encoding.UTF8.GetBytes(xmlStr), 0, inputParam.lpInBuffer, (int)inputParam.dwInBufferSize);

                // 准备输出参数
                uint bufferSize = 1024 * 4; // 根据预期的响应大小调整
                // The reply goes into a 4096-byte buffer that is allocated here and freed in the
                // inner finally. No status buffer is requested.
                CHCNetSDK.NET_DVR_XML_CONFIG_OUTPUT outputParam = new CHCNetSDK.NET_DVR_XML_CONFIG_OUTPUT
                {
                    dwSize = (uint)Marshal.SizeOf(typeof(CHCNetSDK.NET_DVR_XML_CONFIG_OUTPUT)),
                    dwOutBufferSize = bufferSize,
                    dwStatusSize = 0,
                    byRes = new byte[32]
                };
                outputParam.lpOutBuffer = Marshal.AllocHGlobal((int)bufferSize);
                outputParam.lpStatusBuffer = IntPtr.Zero;

                try
                {
                    // 使用NET_DVR_STDXMLConfig进行配置
                    if (CHCNetSDK.NET_DVR_STDXMLConfig(m_lUserID, ref inputParam, ref outputParam))
                    {
                        // 读取XML配置结果
                        if (outputParam.dwReturnedXMLSize > 0)
                        {
                            // Only dwReturnedXMLSize bytes are copied and decoded as UTF-8.
                            byte[] responseBuffer = new byte[outputParam.dwReturnedXMLSize];
                            Marshal.Copy(outputParam.lpOutBuffer, responseBuffer, 0, (int)outputParam.dwReturnedXMLSize);
                            string responseXml = Encoding.UTF8.GetString(responseBuffer);

                            // 解析响应XML以确认时间是否成功设置
                            if (responseXml.Contains("OK") || responseXml.Contains("Success"))
                            {
                                Console.WriteLine("摄像头时间校准成功");
                                return true;
                            }
                            else
                            {
                                Console.WriteLine("摄像头时间校准失败，响应: " + responseXml);
                                return false;
                            }
                        }
                        else
                        {
                            Console.WriteLine("没有返回配置结果");
                            return false;
                        }
                    }
                    else
                    {
                        uint iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                        Console.WriteLine("XML配置失败，错误码: " + iLastErr);
                        return false;
                    }
                }
                finally
                {
                    // 释放非托管内存
                    if (inputParam.lpRequestUrl != IntPtr.Zero) Marshal.FreeHGlobal(inputParam.lpRequestUrl);
                    // The URL, body and output buffers are freed whether the call succeeds, fails
                    // or throws.
                    if (inputParam.lpInBuffer != IntPtr.Zero) Marshal.FreeHGlobal(inputParam.lpInBuffer);
                    if (outputParam.lpOutBuffer != IntPtr.Zero) Marshal.FreeHGlobal(outputParam.lpOutBuffer);
                }
            }
            finally
            {
                // 注销用户并清理资源
                CHCNetSDK.NET_DVR_Logout(m_lUserID);
                // Logout and cleanup happen after the inner try has freed its memory.
                CHCNetSDK.NET_DVR_Cleanup();
            }
        }
        /// <summary>
        /// 预览摄像头实时画面。
        /// </summary>
        public void preview()
        {
            // Requires a login first; with no session this logs and returns.
            if (m_lUserID < 0)
            {
                log.Info("Please login the device firstly");
                return;
            }

            // While a live view is running, repeated calls do nothing.
            if (m_lRealHandle < 0)
            {
                CHCNetSDK.NET_DVR_PREVIEWINFO lpPreviewInfo = new CHCNetSDK.NET_DVR_PREVIEWINFO();

                // The SDK renders the video straight into the shared PictureBox window.
                lpPreviewInfo.hPlayWnd = pictureBox.Handle;//预览窗口
                lpPreviewInfo.lChannel = channelNo;//预览的设备通道
                lpPreviewInfo.dwStreamType = 1; //码流类型：0-主码流，1-子码流，2-码流3，3-码流4，以此类推
                lpPreviewInfo.dwLinkMode = 0; //连接方式：0- TCP方式，1- UDP方式，2- 多播方式，3- RTP方式，4-RTP/RTSP，5-RSTP/HTTP 
                lpPreviewInfo.bBlocked = true; //0- 非阻塞取流，1- 阻塞取流

                lpPreviewInfo.dwDisplayBufNum = 15; //播放库显示缓冲区最大帧数
                lpPreviewInfo.byProtoType = 0;
                lpPreviewInfo.byPreviewMode = 0;


                // RealData is created here but is not passed to RealPlay, which receives null as
                // its callback.
                if (RealData == null)
                {
                    RealData = new REALDATACALLBACK(RealDataCallBack);//预览实时流回调函数 
                }
                IntPtr pUser = IntPtr.Zero;//用户数据 

                //打开预览 Start live view 
                m_lRealHandle = CHCNetSDK.NET_DVR_RealPlay_V40(m_lUserID, ref lpPreviewInfo, null, pUser);
                // On failure m_lRealHandle stays negative, so a later call can try again.
                if (m_lRealHandle < 0)
                {
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    str = "NET_DVR_RealPlay_V40 failed, error code= " + iLastErr; //预览失败，输出错误号
                    log.Info(str);
                    return;
                }
                else
                {
                    //预览成功
                    log.Info("预览成功");
                }
            }
        }
        /// <summary>
        /// 关闭预览
        /// </summary>
        public void closePreview()
        {
            //关闭预览
            if (m_lRealHandle >= 0)
            {
                // If stopping fails, the handle is kept so that closePreview can be retried. A
                // successful stop sets it back to -1.
                if (!CHCNetSDK.NET_DVR_StopRealPlay(m_lRealHandle))
                {
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    str = "NET_DVR_StopRealPlay failed, error code= " + iLastErr;
                    log.Info(str);
                    return;
                }
                m_lRealHandle = -1;
                log.Info("停止预览成功");
            }
        }
        /// <summary>
        /// 预览的回调
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="dwDataType"></param>
        /// <param name="pBuffer"></param>
        /// <param name="dwBufSize"></param>
        /// <param name="pUser"></param>
        public void RealDataCallBack(Int32 lRealHandle, UInt32 dwDataType, IntPtr pBuffer, UInt32 dwBufSize, IntPtr pUser)
        {
            // Copies the native buffer into managed memory and writes it to a fixed file.
            // FileMode.Create replaces the file each time, so only the last chunk remains.
            if (dwBufSize > 0)
            {
                byte[] sData = new byte[dwBufSize];
                Marshal.Copy(pBuffer, sData, 0, (Int32)dwBufSize);

                string fileName = "实时流数据.ps";
                FileStream fs = new FileStream(fileName, FileMode.Create);
                int iLen = (int)dwBufSize;
                fs.Write(sData, 0, iLen);
                fs.Close();
            }
        }

        //BMP图片抓图
        private void btnBMP_Click(object sender, EventArgs e)
        {
            // Needs a running live view, because it captures from m_lRealHandle into a fixed file
            // name.
            string fileName = "BMP_test.bmp";
            //bmp抓图
            if (!CHCNetSDK.NET_DVR_CapturePicture(m_lRealHandle, fileName))
            {
                iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                str = "NET_DVR_CapturePicture failed, error code= " + iLastErr;
                log.Info(str);
                return;
            }
            else
            {
                //抓图成功，显示图片路径
                str = "Successful to capture the BMP file and the saved file is " + fileName;
                log.Info(str);
            }
        }
        /// <summary>
        /// JPEG抓图，数据保存成图片文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnJPEG_Click(object sender, EventArgs e)
        {
            // Uses the login session, not the live view. Returns early when no picture folder is
            // set in the system settings.
            string picPath = mainVM.sysSet.pic_path;//图片保存路径
            if (picPath == null)
            {
                LogService.Info("请设置图片保存位置（软件管理-->系统参数设置），否则无法保存称重时的图片");
                return;
            }
            DateTime t = new DateTime();
            t = DateTime.Now;
            // The folder is pic_path/yyyyMMdd/ip, created on demand, so pictures are grouped by
            // day and by camera.
            string dir = picPath + @"/" + t.ToString("yyyyMMdd") + @"/" + ip;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The file name has one-second resolution.
            string fileName = dir + @"/" + t.ToString("yyyyMMddHHmmss") + ".jpg";//图片保存路径和文件名
            int lChannel = channelNo; //通道号
            //JPEG抓图
            NET_DVR_JPEGPARA lpJpegPara = new NET_DVR_JPEGPARA();
            lpJpegPara.wPicQuality = 0; //图像质量
            lpJpegPara.wPicSize = 0xff; //抓图分辨率

            //JEPG抓图，数据保存成文件 
            if (!CHCNetSDK.NET_DVR_CaptureJPEGPicture(m_lUserID, lChannel, ref lpJpegPara, fileName))
            {
                // On failure mainVM.pics is left unchanged.
                iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                str = "NET_DVR_CaptureJPEGPicture failed, error code= " + iLastErr;
                log.Info(str);
                return;
            }
            else
            {
                //抓图成功，显示图片路径
                str = "Successful to capture the JPEG file and the saved file is " + fileName;

                // mainVM.pics collects the captured paths separated by '|'. The first one is
                // stored alone, and later ones are appended as "|path".
                if (mainVM.pics==null || mainVM.pics=="")
                {
                    mainVM.pics = fileName;
                    log.Info(str);                    
                    return;
                }
                mainVM.pics = mainVM.pics + "|" + fileName;
                log.Info(str);
            }
        }

        /// <summary>
        /// 开始或停止录像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRecord_Click(object sender, EventArgs e)
        {
            // Toggles recording of the live view into a fixed file. m_bRecord changes only when
            // the SDK call succeeds.
            string fileName = "Record_test.mp4";
            //开始录像 Start recording
            if (m_bRecord == false)
            {
                //强制I帧 Make a I frame
                int lChannel = channelNo; //通道号
                // Asks for a key frame before recording starts. The result of this call is not
                // checked.
                NET_DVR_MakeKeyFrame(m_lUserID, lChannel);

                //开始录像 Start recording
                if (!NET_DVR_SaveRealData(m_lRealHandle, fileName))
                {
                    iLastErr = NET_DVR_GetLastError();
                    str = "NET_DVR_SaveRealData failed, error code= " + iLastErr;
                    log.Info(str);
                    return;
                }
                else
                {
                    m_bRecord = true;
                }
            }
            else//停止录像
            {
                //停止录像 Stop recording
                if (!NET_DVR_StopSaveRealData(m_lRealHandle))
                {
                    iLastErr = NET_DVR_GetLastError();
                    str = "NET_DVR_StopSaveRealData failed, error code= " + iLastErr;
                    log.Info(str);
                    return;
                }
                else
                {
                    //录像保存成文件
                    str = "Successful to stop recording and the saved file is " + fileName;
                    log.Info(str);
                    m_bRecord = false;
                }
            }
        }

        /// <summary>
        /// 对讲的音频数据回调
        /// </summary>
        /// <param name="lVoiceComHandle"></param>
        /// <param name="pRecvDataBuffer"></param>
        /// <param name="dwBufSize"></param>
        /// <param name="byAudioFlag"></param>
        /// <param name="pUser"></param>
        public void VoiceDataCallBack(Int32 lVoiceComHandle, IntPtr pRecvDataBuffer, uint dwBufSize, byte byAudioFlag, IntPtr pUser)
        {
            // Copies dwBufSize bytes out of the native buffer. byAudioFlag selects the target
            // file: 0 for PC-side audio, 1 for device audio. Any other flag value writes nothing.
            byte[] voiceData = new byte[dwBufSize];
            Marshal.Copy(pRecvDataBuffer, voiceData, 0, (Int32)dwBufSize);
            //音频数据回调，该回调函数如不使用，SDK会采集语音数据并直接传输; 如果设置了该回调函数，则不会采集语音, 该回掉函数中的数据需要用户自己按照协议发送给设备
            //如果是G722音频编码，语音数据最长为80字节，下次回调之前数据使用完毕，
            //如果是PCM音频编码，有320， 1024， 2048字节等多种情况，一般不会超过4096字节，下次回调之前数据使用完毕
            //实际开发中由用户分配内存存储，如采集PCM格式音频，也可在此回调中将数据保存至文件
            //语音编码格式根据设备，此处不一定是G722
            if (byAudioFlag == 0)//pc send data
            {
                // pc采集音频
                string fileName = "PC采集音频文件.pcm";
                // Each callback recreates the file, so it holds only the latest buffer.
                FileStream fs = new FileStream(fileName, FileMode.Create);
                int iLen = (int)dwBufSize;
                fs.Write(voiceData, 0, iLen);
                fs.Close();
            }
            if (byAudioFlag == 1)//device send data
            {
                //设备采集音频
                string fileName = "设备音频文件.pcm";
                FileStream fs = new FileStream(fileName, FileMode.Create);
                int iLen = (int)dwBufSize;
                fs.Write(voiceData, 0, iLen);
                fs.Close();
            }
        }

        /// <summary>
        /// 对讲
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVoiceTalk_Click(object sender, EventArgs e)
        {
            // Toggles two-way audio. m_bTalk changes only when start or stop succeeds.
            if (m_bTalk == false)
            {
                uint dwVoiceChan = 1;//语音通道
                bool bNeedCBNoEncData = true;//需要进行音频回调
                // Stored in a field so the native side can keep calling it for as long as the talk
                // lasts.
                VoiceCallback = new VOICEDATACALLBACKV30(VoiceDataCallBack);//音频数据回调函数
                lVoiceComHandle = CHCNetSDK.NET_DVR_StartVoiceCom_V30(m_lUserID, dwVoiceChan, bNeedCBNoEncData, VoiceCallback, IntPtr.Zero);//start voice talk
                if (lVoiceComHandle < 0)
                {
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    str = "NET_DVR_StartVoiceCom_V30 failed, error code= " + iLastErr; //对讲失败，输出错误号
                    log.Info(str);
                    return;
                }
                else
                {
                    m_bTalk = true;
                }
            }
            else
            {
                //停止语音对讲 Stop voice talk
                if (!CHCNetSDK.NET_DVR_StopVoiceCom(lVoiceComHandle))
                {
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    str = "NET_DVR_StopVoiceCom failed, error code= " + iLastErr;
                    log.Info(str);
                    return;
                }
                else
                {
                    m_bTalk = false;
                }
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btn_Exit_Click(object sender, EventArgs e)
        {
            //关闭预览 Stop live view 
            if (m_lRealHandle >= 0)
            {
                // Live view is stopped before logout, the same order that login() requires. SDK
                // return values are ignored here.
                CHCNetSDK.NET_DVR_StopRealPlay(m_lRealHandle);
                m_lRealHandle = -1;
            }

            //注销登录 Logout the device
            if (m_lUserID >= 0)
            {
                CHCNetSDK.NET_DVR_Logout(m_lUserID);
                m_lUserID = -1;
            }
            // Cleanup runs even when no session or view was open.
            CHCNetSDK.NET_DVR_Cleanup();

        }


        /// <summary>
        /// 登录并布防
        /// </summary>
        public void loginAndWatch()
        {
            // The lock covers only the queueing of the work, because BeginInvoke returns at once.
            // The steps themselves run later on the UI thread.
            lock (_lockObject)
            {

                //先执行登录操作
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // login() must come first, because arming returns early while m_lUserID is
                    // negative. If this object was already logged in, login() logs out instead,
                    // and arming then logs and returns.
                    login();
                    btn_SetAlarm_Click();
                }));
            }
        }

        /// <summary>
        /// 登录 预览 布防
        /// </summary>
        public void loginAndPreviewAndWatch()
        {
            // Same as loginAndWatch but also starts live view. All three steps run in order on the
            // UI thread.
            lock (_lockObject)
            {
                //先执行登录操作
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    login();
                    preview();
                    btn_SetAlarm_Click();
                }));
            }
        }

        /// <summary>
        /// 登录并预览
        /// </summary>
        public void loginAndPreview()
        {
            // Uses Invoke, so the caller and the shared lock wait until login and preview have
            // finished on the UI thread.
            lock (_lockObject)
            {
                //先执行登录操作
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    login();
                    preview();
                }));
            }
        }

        /// <summary>
        /// 布防
        /// </summary>
        private void btn_SetAlarm_Click()
        {
            // Arming needs a login. It first registers the process-wide message callback through
            // watch(), then sets up the alarm channel.
            if (m_lUserID < 0)
            {
                log.Info("Please login the device firstly");
                return;
            }


            watch();

            // dwSize must hold the marshalled size of the structure.
            NET_DVR_SETUPALARM_PARAM struAlarmParam = new NET_DVR_SETUPALARM_PARAM();
            struAlarmParam.dwSize = (uint)Marshal.SizeOf(struAlarmParam);
            struAlarmParam.byLevel = 1; //0- 一级布防,1- 二级布防(此处必须设置1)
            struAlarmParam.byAlarmInfoType = 1;//智能交通设备有效，新报警信息类型
            struAlarmParam.byFaceAlarmDetection = 1;  //1-人脸侦测

            //报警布防 Arm the alarm
            if (NET_DVR_SetupAlarmChan_V41(m_lUserID, ref struAlarmParam) < 0)
            {
                // When arming fails, the callback registered by watch() stays in place.
                iLastErr = NET_DVR_GetLastError();
                log.Info("布防失败，错误号：" + iLastErr);
                return;
            }
            else
            {
                log.Info("布防成功");
            }
        }

        /// <summary>
        /// 消息回调
        /// </summary>
        /// <param name="lCommand"></param>
        /// <param name="pAlarmer"></param>
        /// <param name="pAlarmInfo"></param>
        /// <param name="dwBufLen"></param>
        /// <param name="pUser"></param>
        /// <returns></returns>
        public bool MsgCallback_V31(int lCommand, ref NET_DVR_ALARMER pAlarmer, IntPtr pAlarmInfo, uint dwBufLen, IntPtr pUser)
        {
            //通过lCommand来判断接收到的报警信息类型，不同的报警信息类型对应不同的结构体

            // The SDK keeps one message callback for the whole process, so the alarm goes to the
            // armed camera whose ip sent it.
            string strIP = System.Text.Encoding.UTF8.GetString(pAlarmer.sDeviceIP).TrimEnd('\0');
            // Uses the first HC_OCR in mainVM.ocrList whose ip equals the sender. If no camera
            // matches, or the list is null, this instance handles the message.
            HC_OCR camera = mainVM.ocrList?.OfType<HC_OCR>().FirstOrDefault(o => o.ip == strIP) ?? this;
            camera.AlarmMessageHandle(lCommand, ref pAlarmer, pAlarmInfo, dwBufLen, pUser);

            // Always returns true, whatever the handler does.
            return true;
        }
        public void AlarmMessageHandle(int lCommand, ref NET_DVR_ALARMER pAlarmer, IntPtr pAlarmInfo, uint dwBufLen, IntPtr pUser)
        {
            // The command is logged in hexadecimal.
            log.Info("海康车牌识别到，信息类型0x" + Convert.ToString(lCommand, 16));

            // Only command 0x3050, noted below as a traffic snapshot, is processed further. Every
            // other type is only logged.
            if (lCommand == 0x3050)
            {
                //交通抓拍事件
                ProcessCommAlarm_ITSPlate(ref pAlarmer, pAlarmInfo, dwBufLen, pUser);
            }
            else
            {
                string strIP = System.Text.Encoding.UTF8.GetString(pAlarmer.sDeviceIP).TrimEnd('\0');
                log.Info("报警上传，信息类型：0x" + Convert.ToString(lCommand, 16));
            }
        }
        /// <summary>
        /// 识别到车牌的回调
        /// </summary>
        /// <param name="pAlarmer"></param>
        /// <param name="pAlarmInfo"></param>
        /// <param name="dwBufLen"></param>
        /// <param name="pUser"></param>
        private void ProcessCommAlarm_ITSPlate(ref NET_DVR_ALARMER pAlarmer, IntPtr pAlarmInfo, uint dwBufLen, IntPtr pUser)
        {
            // The alarm buffer is read as NET_ITS_PLATE_RESULT; dwBufLen is not compared with the
            // structure size.
            string strIP = System.Text.Encoding.UTF8.GetString(pAlarmer.sDeviceIP).TrimEnd('\0');
            log.Info("---------------------------------识别到车牌事件");
            NET_ITS_PLATE_RESULT struITSPlateResultInfo = new NET_ITS_PLATE_RESULT();
            uint dwSize = (uint)Marshal.SizeOf(struITSPlateResultInfo);

            // The plate text comes from a GBK-encoded byte array with trailing zero bytes trimmed.
            struITSPlateResultInfo = (NET_ITS_PLATE_RESULT)Marshal.PtrToStructure(pAlarmInfo, typeof(NET_ITS_PLATE_RESULT));
            //车牌
            string car_no = System.Text.Encoding.GetEncoding("GBK").GetString(struITSPlateResultInfo.struPlateInfo.sLicense).TrimEnd('\0');
            string str1 = "=======================车牌：" + car_no + "，" + "车辆序号：" + struITSPlateResultInfo.struVehicleInfo.dwIndex;
            //识别颜色
            string car_no_color = "蓝";
            // The colour defaults to 蓝. The checks run in the order 黑, 黄, 白, 绿, and a later match
            // overrides an earlier one. So text containing both 黄 and 绿 yields 绿.
            if (car_no != null && car_no.Contains("黑"))
            {
                car_no_color = "黑";
            }
            if (car_no != null && car_no.Contains("黄"))
            {
                car_no_color = "黄";
            }

            if (car_no != null && car_no.Contains("白"))
            {
                car_no_color = "白";
            }
            if (car_no != null && car_no.Contains("绿"))
            {
                car_no_color = "绿";
            }
            // Every colour character, 蓝 included, is removed from the plate, so car_no holds only
            // the plate itself.
            car_no = car_no.Replace("黑", "").Replace("黄", "").Replace("蓝", "").Replace("白", "").Replace("绿", "");

            //保存图片
            string imgPath = fileService.getSaveImgPath(ip);
            // The first saved picture goes to imgPath, the record's photo; later ones are kept
            // beside it.
            int saved = 0;
            // Pictures with zero length are skipped. With three non-empty pictures and imgPath
            // x.jpg, the files are x.jpg, x_1.jpg and x_2.jpg. An exception stops the loop and is
            // logged, and processing continues.
            try
            {
                for (int i = 0; i < (int)struITSPlateResultInfo.dwPicNum; i++)
                {
                    if (struITSPlateResultInfo.struPicInfo[i].dwDataLen != 0)
                    {
                        FileStream fs = new FileStream(saved == 0 ? imgPath : imgPath.Replace(".jpg", "_" + saved + ".jpg"), FileMode.Create);
                        int iLen = (int)struITSPlateResultInfo.struPicInfo[i].dwDataLen;
                        byte[] by = new byte[iLen];
                        Marshal.Copy(struITSPlateResultInfo.struPicInfo[i].pBuffer, by, 0, iLen);
                        fs.Write(by, 0, iLen);
                        fs.Close();
                        saved++;
                        iFileNumber++;
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error("海康保存图片异常:"+e.ToString());
            }

            //识别时间
            string strtime = string.Format("{0:D4}", struITSPlateResultInfo.struSnapFirstPicTime.wYear) + string.Format("{0:D2}", struITSPlateResultInfo.struSnapFirstPicTime.byMonth) + string.Format("{0:D2}", struITSPlateResultInfo.struSnapFirstPicTime.byDay) + " " +
                string.Format("{0:D2}", struITSPlateResultInfo.struSnapFirstPicTime.byHour) + ":" + string.Format("{0:D2}", struITSPlateResultInfo.struSnapFirstPicTime.byMinute) + ":" + string.Format("{0:D2}", struITSPlateResultInfo.struSnapFirstPicTime.bySecond) + ":" + string.Format("{0:D3}", struITSPlateResultInfo.struSnapFirstPicTime.wMilliSec);
            //发送停车记录到平台

            mainVM.parkRecord.car_no = car_no;
            // The plate and colour are written to the shared parkRecord before the upload task
            // starts.
            mainVM.parkRecord.car_no_color = car_no_color;

            // AutoService runs in the background with this camera, the plate, the colour and the
            // main picture path, even if no picture was saved.
            Task.Run(() => {
                autoService.Start(this, car_no, car_no_color, imgPath);
            });
        }
		
		//抬杆，打开道闸
        public void openGate()
        {
            // Raises the barrier through a remote-control call, with the configuration marshalled
            // into unmanaged memory.
            NET_DVR_BARRIERGATE_CFG struBarrierGateCfg = new NET_DVR_BARRIERGATE_CFG();
            struBarrierGateCfg.dwSize = (uint)Marshal.SizeOf(struBarrierGateCfg);
            struBarrierGateCfg.dwChannel = (uint)channelNo; //通道号
            struBarrierGateCfg.byLaneNo = 1;//车道号
            struBarrierGateCfg.byBarrierGateCtrl = 1;//控制道闸  1-抬起
            struBarrierGateCfg.byEntranceNo = 1;//出入口编号；1-入口,2-出
            struBarrierGateCfg.byUnlock = 0;

            int dwSize = (int)struBarrierGateCfg.dwSize;
            // The buffer is freed right after the call, whether or not it succeeded.
            IntPtr ptrCfgInfo = Marshal.AllocHGlobal(dwSize);
            Marshal.StructureToPtr(struBarrierGateCfg, ptrCfgInfo, true);
            // Passes the logged-in user id; the call fails when no session is open.
            bool sent = NET_DVR_RemoteControl(m_lUserID, 3128, ptrCfgInfo, dwSize);
            Marshal.FreeHGlobal(ptrCfgInfo);
            if (!sent)
            {
                log.Info("NET_DVR_REMOTECONTROL_GATEWAY failed, error code: " + NET_DVR_GetLastError());
                return;
            }
            log.Info("NET_DVR_REMOTECONTROL_GATEWAY successfully");
        }
        
        public void openGate_AlarmOut()
        {
            // Matches openGate except for a byBarrierGateCtrl of 0 and a fixed channel of 1
            // instead of channelNo.
            NET_DVR_BARRIERGATE_CFG struBarrierGateCfg = new NET_DVR_BARRIERGATE_CFG();
            struBarrierGateCfg.dwSize = (uint)Marshal.SizeOf(struBarrierGateCfg);
            struBarrierGateCfg.dwChannel = 1; //通道号
            struBarrierGateCfg.byLaneNo = 1;
            struBarrierGateCfg.byBarrierGateCtrl = 0;  //报警输出
            struBarrierGateCfg.byEntranceNo = 1;
            struBarrierGateCfg.byUnlock = 0;

            int dwSize = (int)struBarrierGateCfg.dwSize;
            IntPtr ptrCfgInfo = Marshal.AllocHGlobal(dwSize);
            Marshal.StructureToPtr(struBarrierGateCfg, ptrCfgInfo, true);
            bool sent = NET_DVR_RemoteControl(m_lUserID, 3128, ptrCfgInfo, dwSize);
            Marshal.FreeHGlobal(ptrCfgInfo);
            if (!sent)
            {
                log.Info("NET_DVR_REMOTECONTROL_GATEWAY failed, error code: " + NET_DVR_GetLastError());
                return;
            }
            log.Info("NET_DVR_REMOTECONTROL_GATEWAY successfully");
        }

        /// <summary>
        /// Ends the camera session through the same path as the exit handler.
        /// </summary>
        public void close()
        {
            //关闭摄像头
            btn_Exit_Click(null, null);
        }

        /// <summary>
        /// The LED and voice members of IOCR do nothing for this camera.
        /// </summary>
        public void LED_MuiltLineDisAndPlayVoice(ref ZhenshiOCR.TEXT_CONTEXT[] TextContext, string VoiceText, byte SaveFlag, byte showTime)
        {
            return;
        }

        public void LED_PlayVoice(string VoiceText)
        {
            return;
        }
        public void led_out_green_light()
        {

        }
        public void led_out_red_light()
        {

        }
        public void manualTrigger()
        {

        }

        /// <summary>
        /// Explicit IOCR implementation. Capture through the interface always throws
        /// NotSupportedException.
        /// </summary>
        string IOCR.capture()
        {
            throw new NotSupportedException();
        }
    }


}
