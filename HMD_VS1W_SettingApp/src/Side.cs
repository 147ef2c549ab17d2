namespace HMD_VS1W_SettingApp
{
    public enum Side
    {
        Left,
        Right
    }
}
