/*
 * Parses multi-line text of DEVICEINFO lines to pick out a device serial and its class, and maps
 * class strings to the DeviceClass enum through a shared table. ExecuteCheckData must run before
 * the getters return anything but empty strings. It keeps the values from the last matching line
 * and stores its result in the success flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace HMD_VS1W_SettingApp
{
    public class CheckDeviceInfo
    {
        public enum DeviceClass { UNKNOWN, HMD, CONTROLLER, GENERIC_TRACKER };
        private static readonly Dictionary<DeviceClass, string> deviceDic = new Dictionary<DeviceClass, string>
        {
            { DeviceClass.UNKNOWN, "" },
            { DeviceClass.HMD, "hmd" },
            { DeviceClass.CONTROLLER, "controller" },
            { DeviceClass.GENERIC_TRACKER, "generic_tracker" },
        };
        public static DeviceClass GetDeviceClassName(string str)
        {
            // Returns the first table entry whose string contains str, so partial input such as
            // "tracker" gives GENERIC_TRACKER, and no match gives default(DeviceClass), which is
            // UNKNOWN. An empty str is contained in every value, so the result is whichever entry
            // is enumerated first.
            return deviceDic.Where(x => x.Value.Contains(str)).FirstOrDefault().Key;
        }
        public static string GetDeviceClassStr(DeviceClass device)
        {
            // Throws KeyNotFoundException for an enum value that is not in the table, such as a
            // cast integer.
            return deviceDic[device];
        }
        public DeviceClass GetDeviceClassName()
        {
            return GetDeviceClassName(this.deviceClass);
        }

        private bool isSuccess;
        private string deviceinfoCmdStr = string.Empty;
        private string deviceClass = string.Empty;
        private string deviceSerial = string.Empty;

        public CheckDeviceInfo(string deviceinfo)
        {
            this.deviceinfoCmdStr = deviceinfo;
        }

        public async Task<bool> ExecuteCheckData()
        {
            bool res = await CheckData(this.deviceinfoCmdStr).ConfigureAwait(false);
            this.isSuccess = res;
            return res;
        }
        public bool IsSuccess()
        {
            return isSuccess;
        }
        private async Task<bool> CheckData(string deviceinfo)
        {
            bool isRet = false;
            using (StringReader reader = new StringReader(deviceinfo))
            {
                string inputline;
                // The whole line must match: the serial is the LHR- prefix plus exactly eight
                // uppercase letters or digits, and the class is one of three lowercase words; e.g.
                // `DEVICEINFO serial=LHR-AB12CD34 device_class=hmd`.
                string pattern = @"^(DEVICEINFO serial=)(?<serial>LHR-[A-Z0-9]{8})( device_class=)(?<kind>hmd|controller|generic_tracker)$";
                string err_pattern = @"^(Error parsing device json for serial )(?<serial>LHR-[A-Z0-9]{8})(.+)$";


                while ((inputline = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                {
                    Match match = Regex.Match(inputline, pattern);
                    if (match.Success)
                    {
                        this.deviceSerial = match.Groups["serial"].Value;
                        this.deviceClass = match.Groups["kind"].Value;
                        isRet = true;
                    }
                    else
                    {
                        // An error line only records the serial and sets neither the class nor
                        // success; a later DEVICEINFO line can still overwrite that serial.
                        Match err_match = Regex.Match(inputline, err_pattern);
                        if (err_match.Success)
                        {
                            this.deviceSerial = err_match.Groups["serial"].Value;
                        }
                    }
                }
            }
            return isRet;
        }
        public string GetDeviceClass()
        {
            return this.deviceClass;
        }
        public string GetDeviceSerial()
        {
            return this.deviceSerial;
        }
    }
}
