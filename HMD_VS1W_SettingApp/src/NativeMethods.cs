/*
 * Declares the SetupAPI entry points, flag values, property keys and structs that FindComPort uses
 * to enumerate devices and read their properties. SetLastError is set on each import, so
 * Marshal.GetLastWin32Error can report the failure code after a call returns false.
 */
using System;
using System.Runtime.InteropServices;

namespace HMD_VS1W_SettingApp
{
    internal static class NativeMethods
    {
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(in Guid classGuid, [MarshalAs(UnmanagedType.LPWStr)] string? enumerator, IntPtr hwndParent, DIGCF flags);
        public static readonly Guid GuidDevClassPorts = new Guid(0x4d36e978, 0xe325, 0x11ce, 0xbf, 0xc1, 0x08, 0x00, 0x2b, 0xe1, 0x03, 0x18);

        [Flags]
        public enum DIGCF : uint
        {
            Default = 1,
            Present = 2,
            AllClasses = 4,
            Profile = 8,
            DeviceInterface = 16
        }

        [DllImport("setupapi.dll", EntryPoint = "SetupDiDestroyDeviceInfoList", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiEnumDeviceInfo", SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, uint memberIndex, ref SpDevInfoData deviceInfoData);

        /// <summary>
        /// Passing a null buffer with size 0 is allowed here. That call is how the caller learns
        /// requiredSize before allocating the real buffer.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceProperty", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetupDiGetDeviceProperty(IntPtr deviceInfoSet, ref SpDevInfoData deviceInfoData, in DevPropKey propertyKey, out DevPropType propertyType, [Out] byte[]? propertyBuffer, uint propertyBufferSize, out uint requiredSize, uint flags);

        public static readonly DevPropKey DevPKeyName = new DevPropKey()
        {
            fmtid = new Guid(0xb725f130, 0x47ef, 0x101a, 0xa5, 0xf1, 0x02, 0x60, 0x8c, 0x9e, 0xeb, 0xac),
            pid = 10
        };
        public static readonly DevPropKey DevPKeyDeviceBusReportedDeviceDesc = new DevPropKey()
        {
            fmtid = new Guid(0x540b947e, 0x8b40, 0x45bc, 0xa8, 0xa2, 0x6a, 0x0b, 0x89, 0x4c, 0xbd, 0xa2),
            pid = 4
        };
        /// <summary>
        /// A property key is passed by reference to SetupDiGetDeviceProperty. It combines a format
        /// GUID with a property id, as the two readonly keys above do.
        /// </summary>
        public struct DevPropKey
        {
            public Guid fmtid;
            public uint pid;
        }

        public enum DevPropType : uint
        {
            String = 18
        }

        /// <summary>
        /// A C# struct is laid out sequentially by default, so this one marshals field by field.
        /// size must hold the marshaled size of this struct before SetupDiEnumDeviceInfo is called;
        /// FindComPort sets it once before its loop.
        /// </summary>
        public struct SpDevInfoData
        {
            public uint size;
            public Guid classGuid;
            public uint devInst;
            public IntPtr reserved;
        }
    }
}
