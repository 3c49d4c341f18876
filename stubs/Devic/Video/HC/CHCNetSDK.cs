// Stand-in for the Hikvision HCNetSDK device SDK (HCNetSDK.dll and its C# wrapper CHCNetSDK),
// which cannot be had here. It has no DllImport: every call succeeds without a device
// (Init/Login/arming/live view/gate control return true or a valid handle, GetLastError returns 0).
// Only the members that HC_OCR.cs uses are provided.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ElraRex.Devic.Video.HC
{
    public static class CHCNetSDK
    {
        // 登录用户号、布防/预览/对讲句柄的计数器（用户号从 1 开始，句柄从 0 开始）
        private static int lastUserID = 0;
        private static int lastHandle = -1;

        /// <summary>
        /// HC_OCR 通过 NET_DVR_SetDVRMessageCallBack_V31 注册的报警消息回调
        /// </summary>
        public static MSGCallBack_V31 MessageCallBack_V31;
        public static IntPtr MessageCallBackUser;

        #region 回调委托

        public delegate void REALDATACALLBACK(Int32 lRealHandle, UInt32 dwDataType, IntPtr pBuffer, UInt32 dwBufSize, IntPtr pUser);

        public delegate void LOGINRESULTCALLBACK(Int32 lUserID, Int32 dwResult, IntPtr lpDeviceInfo, IntPtr pUser);

        public delegate bool MSGCallBack_V31(int lCommand, ref NET_DVR_ALARMER pAlarmer, IntPtr pAlarmInfo, uint dwBufLen, IntPtr pUser);

        public delegate void VOICEDATACALLBACKV30(Int32 lVoiceComHandle, IntPtr pRecvDataBuffer, uint dwBufSize, byte byAudioFlag, IntPtr pUser);

        #endregion

        #region 结构体

        /// <summary>
        /// 云台位置（HC_OCR 只声明字段，不读写成员）
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_PTZPOS
        {
        }

        /// <summary>
        /// 登录参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_USER_LOGIN_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
            public byte[] sDeviceAddress;
            public ushort wPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] sUserName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] sPassword;
            public LOGINRESULTCALLBACK cbLoginResult;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bUseAsynLogin;
        }

        /// <summary>
        /// 设备信息（登录输出参数，HC_OCR 不读成员）
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_DEVICEINFO_V40
        {
        }

        /// <summary>
        /// ISAPI 透传输入参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_XML_CONFIG_INPUT
        {
            public uint dwSize;
            public IntPtr lpRequestUrl;
            public uint dwRequestUrlLen;
            public IntPtr lpInBuffer;
            public uint dwInBufferSize;
            public uint dwRecvTimeOut;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] byRes;
        }

        /// <summary>
        /// ISAPI 透传输出参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_XML_CONFIG_OUTPUT
        {
            public uint dwSize;
            public IntPtr lpOutBuffer;
            public uint dwOutBufferSize;
            public uint dwReturnedXMLSize;
            public IntPtr lpStatusBuffer;
            public uint dwStatusSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] byRes;
        }

        /// <summary>
        /// 预览参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_PREVIEWINFO
        {
            public int lChannel;
            public uint dwStreamType;
            public uint dwLinkMode;
            public IntPtr hPlayWnd;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bBlocked;
            public uint dwDisplayBufNum;
            public byte byProtoType;
            public byte byPreviewMode;
        }

        /// <summary>
        /// JPEG 抓图参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_JPEGPARA
        {
            public ushort wPicSize;
            public ushort wPicQuality;
        }

        /// <summary>
        /// 布防参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_SETUPALARM_PARAM
        {
            public uint dwSize;
            public byte byLevel;
            public byte byAlarmInfoType;
            public byte byFaceAlarmDetection;
        }

        /// <summary>
        /// 报警设备信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_ALARMER
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] sDeviceIP;
        }

        /// <summary>
        /// 时间
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_TIME_V30
        {
            public ushort wYear;
            public byte byMonth;
            public byte byDay;
            public byte byHour;
            public byte byMinute;
            public byte bySecond;
            public ushort wMilliSec;
        }

        /// <summary>
        /// 车牌信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_PLATE_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] sLicense;
        }

        /// <summary>
        /// 车辆信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_VEHICLE_INFO
        {
            public uint dwIndex;
        }

        /// <summary>
        /// 抓拍图片信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_ITS_PICTURE_INFO
        {
            public uint dwDataLen;
            public IntPtr pBuffer;
        }

        /// <summary>
        /// 交通抓拍结果（报警类型 0x3050）
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_ITS_PLATE_RESULT
        {
            public NET_DVR_PLATE_INFO struPlateInfo;
            public NET_DVR_VEHICLE_INFO struVehicleInfo;
            public NET_DVR_TIME_V30 struSnapFirstPicTime;
            public uint dwPicNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.Struct)]
            public NET_ITS_PICTURE_INFO[] struPicInfo;
        }

        /// <summary>
        /// 道闸控制参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_BARRIERGATE_CFG
        {
            public uint dwSize;
            public uint dwChannel;
            public byte byLaneNo;
            public byte byBarrierGateCtrl;
            public byte byEntranceNo;
            public byte byUnlock;
        }

        #endregion

        #region 函数

        public static bool NET_DVR_Init()
        {
            return true;
        }

        public static bool NET_DVR_Cleanup()
        {
            return true;
        }

        public static uint NET_DVR_GetLastError()
        {
            return 0;
        }

        public static bool NET_DVR_SetLogToFile(int nLogLevel, string strLogDir, bool bAutoDel)
        {
            return true;
        }

        /// <summary>
        /// The callback is only stored, and nothing in this stub calls it. The real SDK invokes it
        /// for each alarm the device sends, so no plate events ever arrive here.
        /// </summary>
        public static bool NET_DVR_SetDVRMessageCallBack_V31(MSGCallBack_V31 fMessageCallBack, IntPtr pUser)
        {
            MessageCallBack_V31 = fMessageCallBack;
            MessageCallBackUser = pUser;
            return true;
        }

        /// <summary>
        /// Returns 1, 2, 3 and so on without contacting any device, and the login info is ignored.
        /// It never returns -1, which the real SDK gives on a failed login.
        /// </summary>
        public static int NET_DVR_Login_V40(ref NET_DVR_USER_LOGIN_INFO pLoginInfo, ref NET_DVR_DEVICEINFO_V40 lpDeviceInfo)
        {
            return Interlocked.Increment(ref lastUserID);
        }

        public static bool NET_DVR_Logout(int lUserID)
        {
            return true;
        }

        public static bool NET_DVR_STDXMLConfig(int lUserID, ref NET_DVR_XML_CONFIG_INPUT lpInputParam, ref NET_DVR_XML_CONFIG_OUTPUT lpOutputParam)
        {
            // 没有设备，不返回任何 XML 内容
            lpOutputParam.dwReturnedXMLSize = 0;
            return true;
        }

        public static int NET_DVR_SetupAlarmChan_V41(int lUserID, ref NET_DVR_SETUPALARM_PARAM lpSetupParam)
        {
            return Interlocked.Increment(ref lastHandle);
        }

        /// <summary>
        /// No stream is opened, hPlayWnd stays blank and the data callback is never called, whereas
        /// the real SDK plays the channel's live video.
        /// </summary>
        public static int NET_DVR_RealPlay_V40(int iUserID, ref NET_DVR_PREVIEWINFO lpPreviewInfo, REALDATACALLBACK fRealDataCallBack_V30, IntPtr pUser)
        {
            return Interlocked.Increment(ref lastHandle);
        }

        public static bool NET_DVR_StopRealPlay(int iRealHandle)
        {
            return true;
        }

        /// <summary>
        /// Returns true without writing sPicFileName, whereas the real SDK saves the picture to
        /// that file.
        /// </summary>
        public static bool NET_DVR_CapturePicture(int lRealHandle, string sPicFileName)
        {
            return true;
        }

        /// <summary>
        /// Likewise, no JPEG file is created here.
        /// </summary>
        public static bool NET_DVR_CaptureJPEGPicture(int lUserID, int lChannel, ref NET_DVR_JPEGPARA lpJpegPara, string sPicFileName)
        {
            return true;
        }

        public static bool NET_DVR_MakeKeyFrame(int lUserID, int lChannel)
        {
            return true;
        }

        public static bool NET_DVR_SaveRealData(int lRealHandle, string sFileName)
        {
            return true;
        }

        public static bool NET_DVR_StopSaveRealData(int lRealHandle)
        {
            return true;
        }

        public static int NET_DVR_StartVoiceCom_V30(int lUserID, uint dwVoiceChan, bool bNeedCBNoEncData, VOICEDATACALLBACKV30 fVoiceDataCallBack, IntPtr pUser)
        {
            return Interlocked.Increment(ref lastHandle);
        }

        public static bool NET_DVR_StopVoiceCom(int lVoiceComHandle)
        {
            return true;
        }

        /// <summary>
        /// No command reaches any gate; the real call sends it to the device and can fail.
        /// </summary>
        public static bool NET_DVR_RemoteControl(int lUserID, uint dwCommand, IntPtr lpInBuffer, int dwInBufferSize)
        {
            return true;
        }

        #endregion
    }
}
