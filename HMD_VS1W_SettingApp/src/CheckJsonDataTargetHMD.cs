/*
 * Reads the manufacturer and model_number values from a JSON text line by line. It classifies each
 * value as the target value, an empty value or some other value. Values are compared with their
 * surrounding quotes, so every table string carries quotes. ExecuteCheckData fills the type
 * fields, plus the raw strings for other values, and the name getters return either the table
 * string or that raw string. Both keys must be found for success; otherwise both types fall back
 * to UNKNOWN.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace HMD_VS1W_SettingApp
{
    public class CheckJsonDataTargetHMD
    {
        public enum Manufacturer { UNKNOWN, TARGET_ALDEVIK, OTHER_VENDOR };
        public enum Model { UNKNOWN, TARGET_HMD, OTHER_MODEL };
        /// <summary>
        /// Table strings include the double quotes because the regex kind group captures them;
        /// UNKNOWN maps to an empty quoted string.
        /// </summary>
        private static Dictionary<Manufacturer, string> manufacturerDic = new Dictionary<Manufacturer, string> { { Manufacturer.UNKNOWN, "\"\"" }, { Manufacturer.TARGET_ALDEVIK, "\"EXAMPLEVENDOR\"" }, { Manufacturer.OTHER_VENDOR, "\"other vendor\"" } };
        private static Dictionary<Model, string> modelDic = new Dictionary<Model, string> { { Model.UNKNOWN, "\"\"" }, { Model.TARGET_HMD, "\"HMD-VS1W\"" }, { Model.OTHER_MODEL, "\"other model\"" } };

        private bool isSuccess;

        private Manufacturer manufacturerType;
        public Manufacturer GetManufacturerType()
        {
            return manufacturerType;
        }
        public string GetManufacturerName()
        {
            // For OTHER_VENDOR this returns the raw captured value with its quotes, e.g. `"Foo"`,
            // so the table text stored for OTHER_VENDOR is never returned.
            return manufacturerType == Manufacturer.OTHER_VENDOR ? manufacturerName : manufacturerDic[manufacturerType];
        }
        private Model modelType;
        public Model GetModelType()
        {
            return modelType;
        }
        public string GetModelName()
        {
            // Follows the same rule as GetManufacturerName: OTHER_MODEL returns the captured text
            // with its quotes.
            return modelType == Model.OTHER_MODEL ? modelName : modelDic[modelType];
        }


        private string jsonInputData = string.Empty;
        private string manufacturerName = string.Empty;
        private string modelName = string.Empty;

        public CheckJsonDataTargetHMD(string json)
        {
            this.jsonInputData = json;
        }
        public async Task<bool> ExecuteCheckData()
        {
            bool res = await CheckData(this.jsonInputData).ConfigureAwait(false);
            this.isSuccess = res;
            return res;
        }
        public bool IsSuccess()
        {
            return this.isSuccess;
        }
        private async Task<bool> CheckData(string jsonData)
        {
            bool isReadManufactureName = false;
            bool isReadModelName = false;
            string manufacturerStr = string.Empty;
            string modelStr = string.Empty;

            using (StringReader reader = new StringReader(jsonData))
            {
                string inputline;
                // The value must be a quoted string at the end of the line, optionally followed by
                // one comma; an unquoted value or trailing text prevents a match.
                string pattern_manufacturer = @"^(?<prestr>\s*""manufacturer""\s*:\s*)(?<kind>"".*"")(?<comma>,?)$";
                string pattern_model = @"^(?<prestr>\s*""model_number""\s*:\s*)(?<kind>"".*"")(?<comma>,?)$";
                while ((inputline = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                {
                    // A line that matches the manufacturer pattern is not tested for model_number,
                    // and with repeated keys the last matching line wins.
                    Match match_manufacturer = Regex.Match(inputline, pattern_manufacturer);
                    if (match_manufacturer.Success)
                    {
                        manufacturerStr = match_manufacturer.Groups["kind"].Value;
                        isReadManufactureName = true;
                    }
                    else
                    {
                        Match match_model = Regex.Match(inputline, pattern_model);
                        if (match_model.Success)
                        {
                            modelStr = match_model.Groups["kind"].Value;
                            isReadModelName = true;
                        }
                    }
                }
            }

            bool isRet = false;
            // Both keys must have been seen. The kind group always holds at least the two quotes,
            // so both strings are non-empty here.
            if (isReadManufactureName && isReadModelName)
            {
                // read name is ok
                if(!String.IsNullOrEmpty(manufacturerStr))
                {
                    // An empty value `""` maps to UNKNOWN, and any other value becomes
                    // OTHER_VENDOR with its raw text kept for GetManufacturerName.
                    if (manufacturerStr == manufacturerDic[Manufacturer.TARGET_ALDEVIK])
                    {
                        manufacturerType = Manufacturer.TARGET_ALDEVIK;
                    }
                    else if (manufacturerStr == manufacturerDic[Manufacturer.UNKNOWN])
                    {
                        manufacturerType = Manufacturer.UNKNOWN;
                    }
                    else
                    {
                        manufacturerType = Manufacturer.OTHER_VENDOR;
                        manufacturerName = manufacturerStr;
                    }
                }
                if (!String.IsNullOrEmpty(modelStr))
                {
                    if (modelStr == modelDic[Model.TARGET_HMD])
                    {
                        modelType = Model.TARGET_HMD;
                    }
                    else if (modelStr == modelDic[Model.UNKNOWN])
                    {
                        modelType = Model.UNKNOWN;
                    }
                    else
                    {
                        modelType = Model.OTHER_MODEL;
                        modelName = modelStr;
                    }
                }
                isRet = true;
            }
            else
            {
                // On failure the types are reset, but manufacturerName and modelName keep any
                // earlier values.
                modelType = Model.UNKNOWN;
                manufacturerType = Manufacturer.UNKNOWN;

            }

            return isRet;
        }
    }
}
