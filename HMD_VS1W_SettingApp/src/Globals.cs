/*
 * Static holders of the main window: Globals keeps the values last read from the device, Restores
 * the last saved ones that closing compares against. Each preset array holds presets 0 to 4.
 */
using System;

namespace HMD_VS1W_SettingApp
{
    public static class Globals
    {
        public static string System = "";
        public static FrameRate FrameRate;
        public static bool DirectMode;
        public static int CurrentPresetNumber;
        public static int Presets;
        public static string[] Preset_name = new string[5];
        public static int[] Preset_left = new int[5];
        public static int[] Preset_right = new int[5];
        public static int BrightnessLeft;
        public static int BrightnessRight;
        public static string ProductName = "";
        public static string SerialNumber = "";
        public static int LaunchCount;
        public static TimeSpan LightingTime;
        public static string FirmwareVersion = "";
        public static string OcmVersionLeft = "";
        public static string OcmVersionRight = "";
    }

    public static class Restores
    {
        public static string r_System = "";
        public static FrameRate r_FrameRate;
        public static bool r_DirectMode;
        public static int r_CurrentPresetNumber;
        public static int r_Presets;
        public static string[] r_Preset_name = new string[5];
        public static int[] r_Preset_left = new int[5];
        public static int[] r_Preset_right = new int[5];
        public static int r_BrightnessLeft;
        public static int r_BrightnessRight;
    }
}
