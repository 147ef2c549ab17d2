/*
 * Selects between the two refresh rates, 60 Hz and 72 Hz.
 */
namespace HMD_VS1W_SettingApp
{
    public enum FrameRate
    {
        _60Hz,
        _72Hz
    }
}
