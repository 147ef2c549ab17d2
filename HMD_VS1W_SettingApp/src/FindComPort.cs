/*
 * Finds the COM port name of a present device whose bus-reported description equals the given
 * text. SetupAPI lists the devices of the class in GuidDevClassPorts, and the loop walks them by
 * index. A two-call helper reads each string property: first the description to compare, then the
 * name, from which a "COMn" token is taken. The list handle is released before returning, and null
 * means no device matched.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace HMD_VS1W_SettingApp
{
    public class FindComPort
    {
        /// <summary>
        /// A first call with a null buffer and size 0 only reports requiredSize, and any failure
        /// other than error code 122 returns null. Only String-typed values are decoded, as UTF-16
        /// with trailing NUL characters trimmed. Any other type yields null, so the caller's
        /// as-string comparison simply fails.
        /// </summary>
        private static object? SetupDiGetDevicePropertyWrapper(IntPtr deviceInfoSet, ref NativeMethods.SpDevInfoData deviceInfoData, in NativeMethods.DevPropKey propertyKey)
        {
            bool result = NativeMethods.SetupDiGetDeviceProperty(deviceInfoSet, ref deviceInfoData, propertyKey, out var propertyType, null, 0, out var requiredSize, 0);
            if (!result && Marshal.GetLastWin32Error() != 122) return null;

            byte[] propertyBuffer = new byte[requiredSize];

            result = NativeMethods.SetupDiGetDeviceProperty(deviceInfoSet, ref deviceInfoData, propertyKey, out propertyType, propertyBuffer, requiredSize, out requiredSize, 0);
            if (!result) return null;

            switch (propertyType)
            {
                case NativeMethods.DevPropType.String:
                    return Encoding.Unicode.GetString(propertyBuffer).TrimEnd('\0');
            }
            return null;
        }

        public static string? FindFromDeviceBusReportedDeviceDesc(string desc)
        {
            string? name = null;

            IntPtr deviceInfoSet = NativeMethods.SetupDiGetClassDevs(NativeMethods.GuidDevClassPorts, null, IntPtr.Zero, NativeMethods.DIGCF.Present);
            var data = new NativeMethods.SpDevInfoData()
            {
                size = (uint)Marshal.SizeOf(typeof(NativeMethods.SpDevInfoData))
            };
            for (uint i = 0; NativeMethods.SetupDiEnumDeviceInfo(deviceInfoSet, i, ref data); i++)
            {
                if (SetupDiGetDevicePropertyWrapper(deviceInfoSet, ref data, NativeMethods.DevPKeyDeviceBusReportedDeviceDesc) as string == desc)
                {
                    // For example, a name "Device (COM12)" yields "COM12". A missing name becomes
                    // "", fails the match and keeps the loop going.
                    var match = Regex.Match(SetupDiGetDevicePropertyWrapper(deviceInfoSet, ref data, NativeMethods.DevPKeyName) as string ?? "", @"COM[1-9]\d*");
                    if (match.Success)
                    {
                        name = match.Value;
                        break;
                    }
                }
            }
            if (deviceInfoSet != IntPtr.Zero)
            {
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }

            return name;
        }
    }
}
