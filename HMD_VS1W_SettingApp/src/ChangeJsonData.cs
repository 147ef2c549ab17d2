/*
 * Rewrites a JSON text line by line with regular expressions instead of a JSON parser, so it only
 * recognises keys that sit on their own line in the expected form. One pass swaps the
 * "device_class" value between "hmd" and "controller". Another pass overwrites the manufacturer,
 * model number and aspect-ratio values with fixed literals. Both passes read the text given to the
 * constructor and write to the same output field, so running both leaves only the last pass's
 * result, not a chained edit. Each Execute method also stores its outcome in one success flag that
 * IsSuccess reads.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace HMD_VS1W_SettingApp
{
    internal class ChangeJsonData
    {
        /// <summary>
        /// UNKOWN is the default of both DeviceClass fields, so the check after the swap pass reads
        /// it as "no device_class line was seen".
        /// </summary>
        public enum DeviceClass { UNKOWN, HMD, CONTROLLER };
        /// <summary>
        /// Overwritten by whichever Execute method ran last, and false until one has run.
        /// </summary>
        private bool isSuccess;

        private string jsonInputData = string.Empty;
        /// <summary>
        /// Stays empty until a pass finishes without an exception; a failed pass leaves the earlier
        /// value in place.
        /// </summary>
        private string jsonChangeData = string.Empty;

        private DeviceClass deviceInputName;
        private DeviceClass deviceChangeName;

        public ChangeJsonData(string json)
        {
            this.jsonInputData = json;
        }

        public async Task<bool> ExecuteChangeDataDeviceClass()
        {
            bool res = await ChangeDataDeviceClassAsync().ConfigureAwait(false);
            this.isSuccess = res;
            return res;
        }
        public async Task<bool> ExecuteChangeDataFixedParamter()
        {
            bool res = await ChangeDataFixedParamterAsync().ConfigureAwait(false);
            this.isSuccess = res;
            return res;
        }
        public bool IsSuccess()
        {
            return isSuccess;
        }
        /// <summary>
        /// Copies every line to the output and swaps the value on lines that match the device_class
        /// pattern. It reports success only if a class was both read and changed.
        /// </summary>
        private async Task<bool> ChangeDataDeviceClassAsync()
        {
            bool isRet = false;
            try
            {
                using (StringReader reader = new StringReader(this.jsonInputData))
                using (StringWriter writer = new StringWriter())
                {
                    string inputline;
                    // The pattern has no end anchor, so any text after the value and optional
                    // comma is kept, and prestr keeps the indentation; e.g. `  "device_class":
                    // "hmd" }` becomes `  "device_class": "controller" }`.
                    string patternDeviceClass = @"^(?<prestr>\s*""device_class""\s*:\s*)(?<kind>""hmd""|""controller"")(?<comma>,?)";
                    string replacementHmd = "${prestr}\"hmd\"${comma}";
                    string replacementController = "${prestr}\"controller\"${comma}";

                    // ReadLineAsync splits on \r, \n or \r\n, and WriteLineAsync appends the
                    // writer's NewLine, so output line endings follow that setting rather than the
                    // input.
                    while ((inputline = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                    {
                        Match match = Regex.Match(inputline, patternDeviceClass);
                        if (match.Success)
                        {
                            string replaceData = string.Empty;
                            // The comparison includes the quotes because the kind group captures
                            // them.
                            if (match.Groups["kind"].Value.Equals("\"hmd\""))
                            {
                                // input data is hmd
                                deviceInputName = DeviceClass.HMD;
                                replaceData = Regex.Replace(inputline, patternDeviceClass, replacementController);
                                // A matched line always differs after the swap, so this sets the
                                // change target on every match; with several device_class lines,
                                // the last one decides both fields.
                                if (!inputline.Equals(replaceData))
                                {
                                    this.deviceChangeName = DeviceClass.CONTROLLER;
                                }
                            }
                            else
                            {
                                // input data is controller
                                deviceInputName = DeviceClass.CONTROLLER;
                                replaceData = Regex.Replace(inputline, patternDeviceClass, replacementHmd);
                                if (!inputline.Equals(replaceData))
                                {
                                    this.deviceChangeName = DeviceClass.HMD;
                                }
                            }
                            await writer.WriteLineAsync(replaceData).ConfigureAwait(false);
                        }
                        else
                        {
                            await writer.WriteLineAsync(inputline).ConfigureAwait(false);
                        }
                    }
                    await writer.FlushAsync().ConfigureAwait(false);
                    this.jsonChangeData = writer.ToString();
                    isRet = true;
                }
            }
            catch (Exception e)
            {
                // Errors are only printed; isRet stays false and jsonChangeData keeps its earlier
                // value.
                Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
            }
            finally
            {
                if (isRet)
                {
                    // Rejects a run where no device_class line matched (input still UNKOWN) or
                    // where both classes are equal. A text without that key therefore returns
                    // false even though it was copied unchanged.
                    if (this.deviceInputName == this.deviceChangeName || this.deviceInputName == DeviceClass.UNKOWN || this.deviceChangeName == DeviceClass.UNKOWN)
                    {
                        isRet = false;
                    }
                }

            }
            return isRet;
        }
        /// <summary>
        /// Replaces three values with fixed literals and reports success whenever the text was read
        /// without an exception, even if none of the keys appeared. The device class fields are
        /// left untouched.
        /// </summary>
        private async Task<bool> ChangeDataFixedParamterAsync()
        {
            bool isRet = false;
            try
            {
                using (StringReader reader = new StringReader(this.jsonInputData))
                using (StringWriter writer = new StringWriter())
                {
                    string inputline;
                    // The greedy quoted group, the optional comma and the $ anchor split
                    // `"manufacturer": "A",` into kind `"A"` and comma `,`, so the comma survives
                    // the replacement; an unquoted value does not match.
                    string patternManufacturer = @"^(?<prestr>\s*""manufacturer""\s*:\s*)(?<kind>"".*"")(?<comma>,?)$";
                    string patternModel = @"^(?<prestr>\s*""model_number""\s*:\s*)(?<kind>"".*"")(?<comma>,?)$";
                    // The lazy .+? lets the comma group take a trailing comma:
                    // `"physical_aspect_x_over_y": 1.5,` gives kind `1.5` and comma `,`, and
                    // becomes the fixed number with the comma kept. Any non-empty value matches,
                    // quoted or not.
                    string patternAspect = @"^(?<prestr>\s*""physical_aspect_x_over_y""\s*:\s*)(?<kind>.+?)(?<comma>,?)$";
                    string replacementManufacturer = "${prestr}\"EXAMPLEVENDOR\"${comma}";
                    string replacementModel = "${prestr}\"HMD-VS1W\"${comma}";
                    string replacementAspect = "${prestr}1.777777777777778${comma}";

                    while ((inputline = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                    {
                        // The patterns are tested in this order, and only the first one that
                        // matches is applied to a line.
                        if (Regex.Match(inputline, patternManufacturer).Success)
                        {
                            string replaceData = Regex.Replace(inputline, patternManufacturer, replacementManufacturer);
                            await writer.WriteLineAsync(replaceData).ConfigureAwait(false);

                        }
                        else if (Regex.Match(inputline, patternModel).Success)
                        {
                            string replaceData = Regex.Replace(inputline, patternModel, replacementModel);
                            await writer.WriteLineAsync(replaceData).ConfigureAwait(false);
                        }
                        else if (Regex.Match(inputline, patternAspect).Success)
                        {
                            string replaceData = Regex.Replace(inputline, patternAspect, replacementAspect);
                            await writer.WriteLineAsync(replaceData).ConfigureAwait(false);
                        }
                        else
                        {
                            await writer.WriteLineAsync(inputline).ConfigureAwait(false);
                        }
                    }
                    await writer.FlushAsync().ConfigureAwait(false);
                    this.jsonChangeData = writer.ToString();
                    isRet = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
            }
            return isRet;
        }

        public DeviceClass GetInputDeviceClass()
        {
            return this.deviceInputName;
        }
        public string GetInputJsonData()
        {
            return this.jsonInputData;
        }
        public DeviceClass GetChangeDeviceClass()
        {
            return this.deviceChangeName;
        }
        public string GetChangeJsonData()
        {
            return this.jsonChangeData;
        }
    }

}
