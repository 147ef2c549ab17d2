namespace HMD_VS1W_SettingApp
{
    public struct DeviceResultPack
    {
        public CheckDeviceInfo.DeviceClass deviceClassOut;
        public string serialStrOut;
    }

    public struct ManufacturerModelResultPack
    {
        public bool isTarget;
        public CheckJsonDataTargetHMD.Manufacturer manufacturerType;
        public CheckJsonDataTargetHMD.Model modelType;
        public string manufacturerStrOut;
        public string modelStrOut;
    }
}
