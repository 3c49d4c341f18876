/*
 * Repeats the SetupAPI and HID structure layouts in the ic namespace for native calls made from
 * there. They are separate .NET types from the same-named structs in ElraRex.Utils, so values
 * cannot be passed between the two without copying field by field. Each field's order and fixed
 * array size determines the native layout, and cbSize fields must be set before a call.
 */
using System;
using System.Runtime.InteropServices;

namespace ElraRex.Utils.ic
{
    public struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
        public int cbSize;
        /// <summary>
        /// The device path is an inline 255-byte array, which fixes the marshalled size of the
        /// struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] DevicePath;
    }

    public struct SP_DEVINFO_DATA
    {
        public int cbSize;
        public GUID ClassGuid;
        public int DevInst;
        public IntPtr Reserved;
    }

    public struct SP_INTERFACE_DEVICE_DATA
    {
        public int cbSize;
        public GUID InterfaceClassGuid;
        public int Flags;
        public IntPtr Reserved;
    }
    public struct GUID
    {
        /// <summary>
        /// The four byte arrays, of 4, 2, 2 and 8 bytes, add up to the 16 bytes of a native GUID
        /// and must be exactly those lengths when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Data1;                   // 占用 4 字节的 unsigned long
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Data2;                   // 占用 2 字节的 unsigned short
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Data3;                   // 占用 2 字节的 unsigned short
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data4;                   // 占用 8 字节的 unsigned char
    }



    public struct HIDD_ATTRIBUTES
    {
        public int Size;
        public ushort VendorID;
        public ushort ProductID;
        public ushort VersionNumber;
    }


    public struct HIDP_CAPS
    {
        public short Usage;
        public short UsagePage;
        public short InputReportByteLength;
        public short OutputReportByteLength;
        public short FeatureReportByteLength;
        /// <summary>
        /// The reserved block of 17 shorts holds the later count fields at their native offsets and
        /// must not be resized.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public short[] Reserved;
        public short NumberLinkCollectionNodes;
        public short NumberInputButtonCaps;
        public short NumberInputValueCaps;
        public short NumberInputDataIndices;
        public short NumberOutputButtonCaps;
        public short NumberOutputValueCaps;
        public short NumberOutputDataIndices;
        public short NumberFeatureButtonCaps;
        public short NumberFeatureValueCaps;
        public short NumberFeatureDataIndices;
    }


}
