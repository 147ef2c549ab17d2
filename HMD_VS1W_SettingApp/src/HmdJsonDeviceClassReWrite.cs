/*
 * Reads, rewrites and backs up a headset's configuration JSON by running commands through
 * LighthouseConsoleShell with the console path given by the caller. Most public entry points first
 * call DeviceInfo, which can restore the per-serial backup written by OutputCurrentJsonFile and
 * then reboot the device. The rewrite methods then read the JSON, require the target manufacturer
 * and model, transform it with ChangeJsonData, pass it through a temporary file to WriteJson, and
 * scan the console output for a parse warning. Every failure goes through ErrorExit, which shows a
 * message and ends the whole process, so code after any ErrorExit call runs only on success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace HMD_VS1W_SettingApp
{
    internal static class HmdJsonDeviceClassReWrite
    {

        /* INTERNAL **************************************************/

        private static string save_json_path = string.Empty;

        /// <summary>
        /// Builds the backup folder path once from the assembly's company, product and title
        /// attributes and caches it in save_json_path; for company A, product B and title C it
        /// returns A\B\C. The path is relative, and callers combine it with the local application
        /// data folder. All three attributes must be present on the assembly.
        /// </summary>
        public static string GetSaveJsonPath()
        {
            if (string.IsNullOrEmpty(save_json_path))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
                string company = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute))).Company;
                string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;

                save_json_path = company + @"\" + product + @"\" + title;
            }

            return save_json_path;
        }

        /// <summary>
        /// Reboots the device through the console and ends the process with exit code 1003 if the
        /// console does not report a successful connection.
        /// </summary>
        public static async Task DeviceReboot(string lighthouseConsole)
        {
            Console.WriteLine("Reboot Waiting...");
            LighthouseConsoleShell.ShellResultPack outDeviceReboot;

            outDeviceReboot = await LighthouseConsoleShell.DeviceReboot(lighthouseConsole).ConfigureAwait(false);
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outDeviceReboot.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            else
            {
                Console.WriteLine("Success Reboot");
            }
        }

        /// <summary>
        /// Tells whether the connected device's JSON names the target manufacturer and model. A
        /// console failure or an empty JSON ends the process before the check runs.
        /// </summary>
        public static async Task<ManufacturerModelResultPack> CheckRewritable(string lighthouseConsole)
        {
            DeviceResultPack outDeviceInfoDetail;

            // The result is not used, but DeviceInfo ends the process on a failed info read and
            // may first restore the device from its backup, so the JSON read below comes from a
            // recovered device.
            outDeviceInfoDetail = await DeviceInfo(lighthouseConsole).ConfigureAwait(false);

            string outReadJsonStream;
            LighthouseConsoleShell.ShellResultPack outReadJson;

            outReadJson = await LighthouseConsoleShell.ReadJson(lighthouseConsole).ConfigureAwait(false);
            outReadJsonStream = outReadJson.jsonOut;
            // The connection result is checked before the content, so a failed connection reports
            // 1003 even when the output is also empty.
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            else if (string.IsNullOrEmpty(outReadJsonStream))
            {
                ErrorExit(ErrorCode.CouldNotReadData);
            }
            return await CheckRewritableInner(lighthouseConsole, outReadJsonStream);
        }

        /// <summary>
        /// Starts from a result that says not a target, with UNKNOWN types and empty strings, and
        /// fills it only when the JSON check succeeds. A JSON that cannot be checked therefore
        /// comes back as not a target rather than as an error.
        /// </summary>
        private static async Task<ManufacturerModelResultPack> CheckRewritableInner(string lighthouseConsole, string json)
        {
            ManufacturerModelResultPack manufacturerModelResult = new ManufacturerModelResultPack
            {
                isTarget = false,
                manufacturerType = CheckJsonDataTargetHMD.Manufacturer.UNKNOWN,
                modelType = CheckJsonDataTargetHMD.Model.UNKNOWN,
                manufacturerStrOut = string.Empty,
                modelStrOut = string.Empty
            };

            CheckJsonDataTargetHMD check_target = new CheckJsonDataTargetHMD(json);
            if (await check_target.ExecuteCheckData().ConfigureAwait(false))
            {
                // The device counts as a target only when both the manufacturer and the model
                // match their TARGET_ members; a matching manufacturer with another model is still
                // rejected.
                manufacturerModelResult.isTarget = (CheckJsonDataTargetHMD.Manufacturer.TARGET_ALDEVIK == check_target.GetManufacturerType() && CheckJsonDataTargetHMD.Model.TARGET_HMD == check_target.GetModelType()) ? true : false;
                manufacturerModelResult.manufacturerType = check_target.GetManufacturerType();
                manufacturerModelResult.modelType = check_target.GetModelType();
                manufacturerModelResult.manufacturerStrOut = check_target.GetManufacturerName();
                manufacturerModelResult.modelStrOut = check_target.GetModelName();
            }

            return manufacturerModelResult;
        }

        /// <summary>
        /// Reads the device's serial and class from the console's info output. When that output
        /// does not pass CheckDeviceInfo but a serial could still be read, the device is restored
        /// from the backup named after that serial, checked again and rebooted. A failure at any
        /// step of the recovery ends the process.
        /// </summary>
        public static async Task<DeviceResultPack> DeviceInfo(string lighthouseConsole)
        {
            string outDeviceInfo;
            LighthouseConsoleShell.ShellResultPack shellRetDeviceInfo;
            shellRetDeviceInfo = await LighthouseConsoleShell.DeviceInfo(lighthouseConsole).ConfigureAwait(false);
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != shellRetDeviceInfo.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            outDeviceInfo = shellRetDeviceInfo.cmdOut;
            CheckDeviceInfo current_info = new CheckDeviceInfo(outDeviceInfo);
            // If the check fails and no serial was read, no recovery is tried, and the returned
            // result is built from whatever the failed parse holds.
            if (false == await current_info.ExecuteCheckData().ConfigureAwait(false))
            {
                if (!string.IsNullOrEmpty(current_info.GetDeviceSerial()))
                {
                    // バックアップのGUIDを拾う
                    string jsonFileBuckups = current_info.GetDeviceSerial();
                    jsonFileBuckups += ".json";
                    // The backup is looked up as <local application
                    // data>\<GetSaveJsonPath()>\<serial>.json, the same name OutputCurrentJsonFile
                    // writes when it is called without a date.
                    string jsonPath = System.IO.Path.Combine(
                            System.IO.Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                GetSaveJsonPath()
                            ),
                            jsonFileBuckups
                        );

                    if (System.IO.File.Exists(jsonPath))
                    {
                        string errmsg = string.Empty;
                        Console.WriteLine("recovery json file found " + jsonPath);
                        try
                        {

                            // ファイルがない場合と空の場合があるので、なければ復旧できないのでエラーに
                            if (string.IsNullOrEmpty(System.IO.File.ReadAllText(jsonPath)))
                            {
                                Console.WriteLine("ERR ORG JSON FILE EMPTY! " + jsonPath);
                                ErrorExit(ErrorCode.ReadDataIsIncorrect);
                            }
                            else
                            {
                                Console.WriteLine("recovery json write...");
                                // 回復開始
                                shellRetDeviceInfo = await LighthouseConsoleShell.WriteJson(lighthouseConsole, jsonPath).ConfigureAwait(false);
                                // The console result is checked first, then the output text, so a
                                // written file the device refuses to parse exits with 3002 rather
                                // than 3001.
                                if (LighthouseConsoleShell.ShellResult.ConnectSuccess != shellRetDeviceInfo.shellResult)
                                {
                                    ErrorExit(ErrorCode.CouldNotWriteData);
                                }
                                else if (false == await CheckWrittenJsonResult(shellRetDeviceInfo.cmdOut).ConfigureAwait(false))
                                {
                                    ErrorExit(ErrorCode.WriteDataIsIncorrect);
                                }

                                // この場合は回復した上でリブートが必要
                                shellRetDeviceInfo = await LighthouseConsoleShell.DeviceInfo(lighthouseConsole).ConfigureAwait(false);
                                // The info is read again after the restore because the earlier
                                // output failed the check; the recovered device must now pass it,
                                // or the process exits with 2002.
                                if (LighthouseConsoleShell.ShellResult.ConnectSuccess != shellRetDeviceInfo.shellResult)
                                {
                                    ErrorExit(ErrorCode.CouldNotReadData);
                                }
                                outDeviceInfo = shellRetDeviceInfo.cmdOut;
                                current_info = new CheckDeviceInfo(outDeviceInfo);
                                if (true == await current_info.ExecuteCheckData().ConfigureAwait(false))
                                {
                                    // The device is rebooted only after the restored data reads
                                    // back correctly.
                                    Console.WriteLine(string.Format("recovery serial={0} device_class_name={1} device_class={2}",
                                                    current_info.GetDeviceSerial(),
                                                    current_info.GetDeviceClassName(),
                                                    current_info.GetDeviceClass()));
                                    // 回復終了
                                    await DeviceReboot(lighthouseConsole).ConfigureAwait(false);
                                }
                                else
                                {
                                    ErrorExit(ErrorCode.ReadDataIsIncorrect);
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // Any exception while reading the backup or talking to the device is
                            // logged with its stack trace and reported as incorrect read data.
                            Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
                            ErrorExit(ErrorCode.ReadDataIsIncorrect);
                        }

                    }
                    else
                    {
                        Console.WriteLine("ERR ORG JSON FILE NOT FOUND! " + jsonPath);
                        ErrorExit(ErrorCode.ReadDataIsIncorrect);
                    }
                }
            }

            // On the success path and after a recovery, the serial and class come from the last
            // CheckDeviceInfo that ran, so they describe the restored device.
            return new DeviceResultPack
            {
                deviceClassOut = current_info.GetDeviceClassName(),
                serialStrOut = current_info.GetDeviceSerial()
            };
        }

        /// <summary>
        /// Changes the device class stored in the device's JSON and returns the serial and class
        /// read back from the device afterwards. The device must first pass the target check; any
        /// other manufacturer or model ends the process with 1002. With afterReboot set, the device
        /// is rebooted before the info is read back.
        /// </summary>
        public static async Task<DeviceResultPack> ChangeDataDeviceClass(string lighthouseConsole, bool afterReboot)
        {
            DeviceResultPack deviceResult;

            // This call runs first so a broken device is recovered before its JSON is read; its
            // result is also the one returned if the later read-back changes nothing.
            deviceResult = await DeviceInfo(lighthouseConsole).ConfigureAwait(false);

            string outReadJsonStream;
            LighthouseConsoleShell.ShellResultPack outReadJson;

            outReadJson = await LighthouseConsoleShell.ReadJson(lighthouseConsole).ConfigureAwait(false);
            outReadJsonStream = outReadJson.jsonOut;
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            else if (string.IsNullOrEmpty(outReadJsonStream))
            {
                ErrorExit(ErrorCode.CouldNotReadData);
            }

            ManufacturerModelResultPack manufacturerModelResult;
            // The same check as CheckRewritable is repeated here on the JSON just read, so the
            // device cannot change between the check and the rewrite.
            manufacturerModelResult = await CheckRewritableInner(lighthouseConsole, outReadJsonStream);
            if (manufacturerModelResult.isTarget)
            {
                Console.WriteLine(string.Format("Check Target Success: manufacturer({0}) = {1} model({2}) = {3}",
                                manufacturerModelResult.manufacturerType,
                                manufacturerModelResult.manufacturerStrOut,
                                manufacturerModelResult.modelType,
                                manufacturerModelResult.modelStrOut));
            }
            else
            {
                Console.WriteLine(string.Format("Check Target Failed: manufacturer({0}) = {1} model({2}) = {3}",
                                manufacturerModelResult.manufacturerType,
                                manufacturerModelResult.manufacturerStrOut,
                                manufacturerModelResult.modelType,
                                manufacturerModelResult.modelStrOut));
                ErrorExit(ErrorCode.OtherSteamVrTrackingSystemWasFound);
            }

            // ChangeJsonData works on the JSON text read above, and GetChangeJsonData supplies the
            // edited text that is written back.
            ChangeJsonData changeData = new ChangeJsonData(outReadJsonStream);

            if (await changeData.ExecuteChangeDataDeviceClass().ConfigureAwait(false))
            {
                Console.WriteLine(string.Format("ChangeJsonData {0} → {1} ",
                    changeData.GetInputDeviceClass(),
                    changeData.GetChangeDeviceClass()));

                // GetTempFileName creates an empty file, which WriteJsonFile then overwrites with
                // the edited JSON.
                string writeName = System.IO.Path.GetTempFileName();
                if (await WriteJsonFile(writeName, changeData.GetChangeJsonData()).ConfigureAwait(false))
                {
                    outReadJson = await LighthouseConsoleShell.WriteJson(lighthouseConsole, writeName).ConfigureAwait(false);
                    if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
                    {
                        // The temporary file is deleted before ErrorExit because the process ends
                        // inside that call and no later cleanup would run.
                        System.IO.File.Delete(writeName);
                        ErrorExit(ErrorCode.CouldNotWriteData);
                    }
                    else if (false == await CheckWrittenJsonResult(outReadJson.cmdOut).ConfigureAwait(false))
                    {
                        System.IO.File.Delete(writeName);
                        ErrorExit(ErrorCode.WriteDataIsIncorrect);
                    }

                    // Reached only when the write succeeded, because both failure branches above
                    // end the process.
                    System.IO.File.Delete(writeName);

                    //after check
                    if (afterReboot) {
                        await DeviceReboot(lighthouseConsole).ConfigureAwait(false);
                    }
                    // The info is read straight from the console rather than through DeviceInfo,
                    // so a failed check here exits with 2002 and starts no recovery.
                    LighthouseConsoleShell.ShellResultPack outDeviceInfoDetail = await LighthouseConsoleShell.DeviceInfo(lighthouseConsole).ConfigureAwait(false);
                    if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outDeviceInfoDetail.shellResult)
                    {
                        ErrorExit(ErrorCode.CouldNotReadData);
                    }
                    string outDeviceInfo = outDeviceInfoDetail.cmdOut;
                    CheckDeviceInfo after_info = new CheckDeviceInfo(outDeviceInfo);

                    if (true == await after_info.ExecuteCheckData().ConfigureAwait(false))
                    {
                        deviceResult.deviceClassOut = after_info.GetDeviceClassName();
                        deviceResult.serialStrOut = after_info.GetDeviceSerial();
                    }
                    else
                    {
                        ErrorExit(ErrorCode.ReadDataIsIncorrect);
                    }
                }
                else
                {
                    ErrorExit(ErrorCode.CouldNotCreateFile);
                }
            }
            else
            {
                ErrorExit(ErrorCode.CouldNotWriteData);
            }
            // Every error branch ends the process, so whenever this method returns, deviceResult
            // holds the read-back class and serial.
            return deviceResult;
        }

        /// <summary>
        /// Rewrites the fixed parameters in the device's JSON, after the same recovery and target
        /// checks as ChangeDataDeviceClass, and optionally reboots. Unlike the class change,
        /// nothing is read back after the write.
        /// </summary>
        public static async Task<bool> ChangeDataFixedParamer(string lighthouseConsole, bool afterReboot)
        {
            string outReadJsonStream;
            LighthouseConsoleShell.ShellResultPack outReadJson;

            DeviceResultPack outDeviceInfoDetail;

            outDeviceInfoDetail = await DeviceInfo(lighthouseConsole).ConfigureAwait(false);

            outReadJson = await LighthouseConsoleShell.ReadJson(lighthouseConsole).ConfigureAwait(false);
            outReadJsonStream = outReadJson.jsonOut;
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            else if (string.IsNullOrEmpty(outReadJsonStream))
            {
                ErrorExit(ErrorCode.CouldNotReadData);
            }

            ManufacturerModelResultPack manufacturerModelResult;
            manufacturerModelResult = await CheckRewritableInner(lighthouseConsole, outReadJsonStream);

            // 拡張:空白かつ不明なものなら無条件にEmptyを修正する
            if (false == manufacturerModelResult.isTarget &&
                CheckJsonDataTargetHMD.Manufacturer.UNKNOWN == manufacturerModelResult.manufacturerType && 
                0 == manufacturerModelResult.manufacturerStrOut.CompareTo("\"\"") &&             
               CheckJsonDataTargetHMD.Model.UNKNOWN == manufacturerModelResult.modelType &&
               0 == manufacturerModelResult.modelStrOut.CompareTo("\"\""))
            {
                // The two strings must each be exactly a pair of double-quote characters, and both
                // types must be UNKNOWN; a device that names any other manufacturer or model still
                // fails below.
                manufacturerModelResult.isTarget = true;
                Console.WriteLine("Check Target Manufacturer/Model Str Empty Force Success.");
            }

            if (manufacturerModelResult.isTarget)
            {
                Console.WriteLine(string.Format("Check Target Success: manufacturer({0}) = {1} model({2}) = {3}",
                                manufacturerModelResult.manufacturerType,
                                manufacturerModelResult.manufacturerStrOut,
                                manufacturerModelResult.modelType,
                                manufacturerModelResult.modelStrOut));
            }
            else
            {
                Console.WriteLine(string.Format("Check Target Failed: manufacturer({0}) = {1} model({2}) = {3}",
                                manufacturerModelResult.manufacturerType,
                                manufacturerModelResult.manufacturerStrOut,
                                manufacturerModelResult.modelType,
                                manufacturerModelResult.modelStrOut));
                ErrorExit(ErrorCode.OtherSteamVrTrackingSystemWasFound);
            }

            bool isRet = false;

            ChangeJsonData changeData = new ChangeJsonData(outReadJsonStream);

            // If ChangeJsonData reports that it could not change the data, the process exits with
            // 3001 and nothing is written to the device.
            if (await changeData.ExecuteChangeDataFixedParamter().ConfigureAwait(false))
            {
                Console.WriteLine("ChangeJsonData FixedParamter");

                string writeName = System.IO.Path.GetTempFileName();
                if (await WriteJsonFile(writeName, changeData.GetChangeJsonData()).ConfigureAwait(false))
                {
                    outReadJson = await LighthouseConsoleShell.WriteJson(lighthouseConsole, writeName).ConfigureAwait(false);
                    if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
                    {
                        System.IO.File.Delete(writeName);
                        ErrorExit(ErrorCode.CouldNotWriteData);
                    }
                    else if (false == await CheckWrittenJsonResult(outReadJson.cmdOut).ConfigureAwait(false))
                    {
                        System.IO.File.Delete(writeName);
                        ErrorExit(ErrorCode.WriteDataIsIncorrect);
                    }

                    System.IO.File.Delete(writeName);
                    if (afterReboot)
                    {
                        await DeviceReboot(lighthouseConsole).ConfigureAwait(false);
                    }

                    // This is the only way the method can return, since every other branch ends
                    // the process, so callers always receive true.
                    isRet = true;
                }
                else
                {
                    ErrorExit(ErrorCode.CouldNotWriteData);
                }
            }
            else
            {
                ErrorExit(ErrorCode.CouldNotWriteData);
            }

            return isRet;
        }

        /// <summary>
        /// Saves the device's current JSON as &lt;serial&gt;.json under the backup folder, or, with
        /// addDate, as &lt;serial&gt;_yyyy-MM-dd-HH_mm_ss.json using local time. The undated file
        /// is written only when none exists yet, so the first backup is kept for the recovery in
        /// DeviceInfo. Dated files are written on every call.
        /// </summary>
        public static async Task OutputCurrentJsonFile(string lighthouseConsole, bool addDate)
        {
            LighthouseConsoleShell.ShellResultPack outDeviceInfoDetail;
            outDeviceInfoDetail = await LighthouseConsoleShell.DeviceInfo(lighthouseConsole).ConfigureAwait(false);
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outDeviceInfoDetail.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            string outDeviceInfo = outDeviceInfoDetail.cmdOut;
            CheckDeviceInfo current_info = new CheckDeviceInfo(outDeviceInfo);
            if (false == await current_info.ExecuteCheckData().ConfigureAwait(false))
            {
                ErrorExit(ErrorCode.ReadDataIsIncorrect);
            }

            // The serial comes from CheckDeviceInfo after a passed check, so the file name matches
            // the one DeviceInfo looks for.
            string dataFileNameChomped = current_info.GetDeviceSerial();
            string jsonFileName;

            if (addDate) {
                DateTime dateValue = DateTime.Now;
                String strDate = dateValue.ToString("_yyyy-MM-dd-HH_mm_ss");
                dataFileNameChomped += strDate;
            }
            dataFileNameChomped += ".json";
            jsonFileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GetSaveJsonPath());
            try
            {
                // A failure to create the folder is only logged; the write below then fails and
                // ends the process with 4001.
                if (!System.IO.Directory.Exists(jsonFileName))
                {
                    System.IO.Directory.CreateDirectory(jsonFileName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
            }
            var json_path = System.IO.Path.Combine(jsonFileName, dataFileNameChomped);

            // バックアップ（初回の時のみ）
            if (!addDate && System.IO.File.Exists(json_path)) {
                // The existing undated backup is left untouched and the device JSON is not read at
                // all.
                Console.WriteLine("Already ORG JSON File Exist: " + json_path);
                return;
            }

            LighthouseConsoleShell.ShellResultPack outReadJson;

            outReadJson = await LighthouseConsoleShell.ReadJson(lighthouseConsole).ConfigureAwait(false);
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
            {
                ErrorExit(ErrorCode.CouldNotReadData);
            }
            else if (string.IsNullOrEmpty(outReadJson.jsonOut))
            {
                ErrorExit(ErrorCode.CouldNotReadData);
            }

            string outReadJsonStream = outReadJson.jsonOut;

            if (await WriteJsonFile(json_path, outReadJsonStream).ConfigureAwait(false))
            {
                // make attr
                FileInfo fi = new FileInfo(json_path);
                // create (attr: hidden)
                FileAttributes a_attr = fi.Attributes;
                // The finished backup is marked read-only and hidden while its other attributes
                // are kept.
                a_attr |= FileAttributes.ReadOnly | FileAttributes.Hidden;
                fi.Attributes = a_attr;

                Console.WriteLine("Success Output Json File: " + json_path);
            }
            else
            {
                ErrorExit(ErrorCode.CouldNotCreateFile);
            }
        }


        /// <summary>
        /// Writes the text to the path, replacing any existing content, and returns true only if
        /// the write completed; every exception is logged and turned into false.
        /// </summary>
        private static async Task<bool> WriteJsonFile(string filePath, string json)
        {
            bool isRet = false;
            try
            {
                // Disposing the writer flushes and closes the file before the method reports
                // success, so the console never reads a partly written file.
                using (var writer = new StreamWriter(filePath))
                {
                    await writer.WriteAsync(json).ConfigureAwait(false);
                }
                isRet = true;
            }
            catch (System.UnauthorizedAccessException e)
            {
                Console.WriteLine("WriteJsonFile UnauthorizedAccessException " + e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
            }

            return isRet;
        }

        /// <summary>
        /// Returns false if any line of the console output from a write matches err_pattern, and
        /// true otherwise, including for empty output. Each line is tested separately, so the ^ and
        /// $ anchors apply per line.
        /// </summary>
        private static async Task<bool> CheckWrittenJsonResult(string cmdOut)
        {
            bool isRet = true;
            string line = string.Empty;

            using (StringReader reader = new StringReader(cmdOut))
            {
                // The pattern needs at least one character after the colon, so a line holding only
                // the prefix does not count as an error.
                string err_pattern = @"^(WARNING!  Error parsing config JSON:)(.+)$";
                while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                {
                    if (System.Text.RegularExpressions.Regex.Match(line, err_pattern).Success)
                    {
                        /* 書き込み失敗、ERRORを返却 
                        WARNING!  Error parsing config JSON: /lighthouse/config.json: 3: Json::...
                        Wrote new config
                        */
                        isRet = false;
                    }

                }
            }

            return isRet;
        }

        /// <summary>
        /// Codes are grouped by thousands: 1xxx for device detection, 2xxx for reading, 3xxx for
        /// writing and 4xxx for creating files. ErrorExit uses the value as the process exit code.
        /// </summary>
        public enum ErrorCode : int
        {
            // fatal 1XXX
            SteamVrWasNotFound = 1001,                 //SteamVRが発見できない
            OtherSteamVrTrackingSystemWasFound = 1002,  //他社対応しているSteamVRトラッキングデバイスであると推測された
            TargetHmdWasNotFound = 1003,                //設定対象ではないHMDである、もしくはHMDがない

            // Read system error 2XXX
            CouldNotReadData = 2001,
            ReadDataIsIncorrect = 2002,

            // writeなど 3XXX
            CouldNotWriteData = 3001,
            WriteDataIsIncorrect = 3002,

            // writeなど 4XXX
            CouldNotCreateFile = 4001,
        };

        /// <summary>
        /// Looks up the message for the code, writes it to standard error, shows it in a modal box
        /// and ends the process with the code's number, so CouldNotWriteData exits with 3001. The
        /// table covers all eight codes.
        /// </summary>
        public static void ErrorExit(ErrorCode errorCode)
        {
            Dictionary<ErrorCode, string> mesConv = new Dictionary<ErrorCode, string>
            {
                { ErrorCode.SteamVrWasNotFound, Properties.Resources.UNABLE_STEAMVR },
                { ErrorCode.OtherSteamVrTrackingSystemWasFound, Properties.Resources.OTHER_DEVICE_USB_MSG },
                { ErrorCode.TargetHmdWasNotFound, Properties.Resources.UNABLE_USB_CONNECT_MSG },
                { ErrorCode.CouldNotReadData, Properties.Resources.UNABLE_READ_DATA },
                { ErrorCode.ReadDataIsIncorrect, Properties.Resources.READ_DATA_INCORRECT },
                { ErrorCode.CouldNotWriteData, Properties.Resources.UNABLE_WRITE_DATA },
                { ErrorCode.WriteDataIsIncorrect, Properties.Resources.WRITE_DATA_INCORECT },
                { ErrorCode.CouldNotCreateFile, Properties.Resources.UNABLE_CREATE_DATA }
            };

            Console.Error.WriteLine(mesConv[errorCode]);
            MessageBox.Show(mesConv[errorCode], Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // The process ends here, so callers rely on this call never returning.
            System.Environment.Exit((int)errorCode);
        }

        /// <summary>
        /// Reads the info and the JSON, writes the same JSON back through a temporary file, and
        /// then requires the info output after the write to match the earlier one character for
        /// character.
        /// </summary>
        public static async Task TestMethod(string lighthouseConsole)
        {
            Console.WriteLine("---DeviceInfo Test---");

            LighthouseConsoleShell.ShellResultPack outDeviceInfoDetail;
            outDeviceInfoDetail = await LighthouseConsoleShell.DeviceInfo(lighthouseConsole).ConfigureAwait(false);
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outDeviceInfoDetail.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            string output_deviceinfo = outDeviceInfoDetail.cmdOut;
            CheckDeviceInfo before_info = new CheckDeviceInfo(output_deviceinfo);

            // Unlike DeviceInfo, a failed check here ends the process without trying a recovery.
            if (true == await before_info.ExecuteCheckData().ConfigureAwait(false))
            {
                Console.WriteLine(string.Format("success serial={0} device_class_name={1} device_class={2}",
                                before_info.GetDeviceSerial(),
                                before_info.GetDeviceClassName(),
                                before_info.GetDeviceClass()));
            }
            else
            {
                ErrorExit(ErrorCode.ReadDataIsIncorrect);
            }


            Console.WriteLine("---ReadJson Test---");

            LighthouseConsoleShell.ShellResultPack outReadJson;
            outReadJson = await LighthouseConsoleShell.ReadJson(lighthouseConsole).ConfigureAwait(false);
            string outReadJsonStream = outReadJson.jsonOut;
            if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
            {
                ErrorExit(ErrorCode.TargetHmdWasNotFound);
            }
            else
            {
                Console.WriteLine("success read json = " + outReadJsonStream);
            }

            Console.WriteLine("---write json Test---");
            string writeName = System.IO.Path.GetTempFileName();

            if (await WriteJsonFile(writeName, outReadJsonStream).ConfigureAwait(false))
            {
                outReadJson = await LighthouseConsoleShell.WriteJson(lighthouseConsole, writeName).ConfigureAwait(false);
                if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
                {
                    System.IO.File.Delete(writeName);
                    ErrorExit(ErrorCode.CouldNotWriteData);
                }
                else if (false == await CheckWrittenJsonResult(outReadJson.cmdOut).ConfigureAwait(false))
                {
                    System.IO.File.Delete(writeName);
                    ErrorExit(ErrorCode.WriteDataIsIncorrect);
                }

                System.IO.File.Delete(writeName);

                //after check
                outDeviceInfoDetail = await LighthouseConsoleShell.DeviceInfo(lighthouseConsole).ConfigureAwait(false);
                if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outDeviceInfoDetail.shellResult)
                {
                    ErrorExit(ErrorCode.TargetHmdWasNotFound);
                }
                string after_output_deviceinfo = outDeviceInfoDetail.cmdOut;
                CheckDeviceInfo after_info = new CheckDeviceInfo(after_output_deviceinfo);

                // Both conditions are needed: the second info must pass the check and also equal
                // the first text exactly, or the process exits with 2002.
                if (true == await after_info.ExecuteCheckData().ConfigureAwait(false) &&
                    after_output_deviceinfo.Equals(output_deviceinfo))
                {
                    Console.WriteLine(string.Format("success serial={0} device_class_name={1} device_class={2}",
                                    after_info.GetDeviceSerial(),
                                    after_info.GetDeviceClassName(),
                                    after_info.GetDeviceClass()));
                }
                else
                {
                    ErrorExit(ErrorCode.ReadDataIsIncorrect);
                }
            }
        }

        /// <summary>
        /// Writes deliberately broken JSON to the device to check that CheckWrittenJsonResult
        /// catches the console's parse warning. When it does, the test logs success and still ends
        /// the process with 3002.
        /// </summary>
        public static async Task TestMethodNgJsonWrite(string lighthouseConsole)
        {
            Console.WriteLine("---write json NG Test---");
            string writeNgName = System.IO.Path.GetTempFileName();

            string brokenJson = @"ZZZ{";

            if (await WriteJsonFile(writeNgName, brokenJson).ConfigureAwait(false))
            {

                LighthouseConsoleShell.ShellResultPack outReadJson;
                outReadJson = await LighthouseConsoleShell.WriteJson(lighthouseConsole, writeNgName).ConfigureAwait(false);
                if (LighthouseConsoleShell.ShellResult.ConnectSuccess != outReadJson.shellResult)
                {
                    System.IO.File.Delete(writeNgName);
                    ErrorExit(ErrorCode.CouldNotWriteData);
                }
                else if (false == await CheckWrittenJsonResult(outReadJson.cmdOut).ConfigureAwait(false))//ZZZがあるから失敗する
                {
                    Console.WriteLine("write json NG TEST OK");
                    System.IO.File.Delete(writeNgName);
                    ErrorExit(ErrorCode.WriteDataIsIncorrect);
                }

                System.IO.File.Delete(writeNgName);

                // Reached only when the device accepted the broken file without the warning, which
                // the test logs as a failure before returning normally.
                Console.WriteLine("write json NG TEST Failed Someting Wrong");

            }
        }
    }
}
