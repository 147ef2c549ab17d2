namespace HMD_VS1W_SettingApp
{
    public enum SerialManagerState
    {
        Initializing,
        Connected,
        DeviceNotFound,
        CannotOpen,
        CommandError
    }
}
