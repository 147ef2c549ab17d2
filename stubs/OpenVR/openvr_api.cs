/*
 * Stand-in for the OpenVR API (namespace Valve.VR) of the VR runtime, a host program that is not
 * rebuilt here. It holds only the members that the two programs call. The runtime folder is named
 * by the environment variable VR_RUNTIME_PATH; the runtime's settings are kept by section and key
 * in the file settings.ini inside it: "[section]" lines, each followed by "key=value" lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Valve.VR
{
    public enum EVRInitError { None = 0, Init_InstallationNotFound = 100, Init_HmdNotFound = 108 }

    public enum EVRApplicationType { VRApplication_Utility = 4 }

    public enum EVRSettingsError { None = 0, WriteFailed = 2, ReadFailed = 3, UnsetSettingHasNoDefault = 5 }

    public enum EVREye { Eye_Left = 0, Eye_Right = 1 }

    public enum EVREventType
    {
        VREvent_IpdChanged = 105,
        VREvent_ButtonPress = 200,
        VREvent_ButtonUnpress = 201,
        VREvent_ButtonTouch = 202,
        VREvent_ButtonUntouch = 203
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HmdMatrix34_t
    {
        public float m0, m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, m11;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VREvent_Controller_t
    {
        public uint button;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VREvent_Ipd_t
    {
        public float ipdMeters;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct VREvent_Data_t
    {
        [FieldOffset(0)] public VREvent_Controller_t controller;
        [FieldOffset(0)] public VREvent_Ipd_t ipd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VREvent_t
    {
        public uint eventType;
        public uint trackedDeviceIndex;
        public VREvent_Data_t data;
    }

    public static class OpenVR
    {
        internal const string HeadsetSection = "driver_HMD-VS1W";

        internal static readonly Queue<VREvent_t> Events = new Queue<VREvent_t>();

        public static CVRSystem? System { get; private set; }

        public static CVRSettings Settings { get; } = new CVRSettings();

        public static string? RuntimePath()
        {
            string? path = Environment.GetEnvironmentVariable("VR_RUNTIME_PATH");
            return string.IsNullOrEmpty(path) ? null : path;
        }

        /// <summary>
        /// eApplicationType is not read in this stub, while OpenVR uses it to decide how the
        /// process connects to the runtime; here the result depends only on VR_RUNTIME_PATH and
        /// whether settings.ini has the headset section.
        /// </summary>
        public static CVRSystem? Init(ref EVRInitError peError, EVRApplicationType eApplicationType)
        {
            System = null;
            Events.Clear();
            string? path = RuntimePath();
            Settings.Load(path == null ? null : Path.Combine(path, "settings.ini"));
            if (path == null)
            {
                peError = EVRInitError.Init_InstallationNotFound;
            }
            else if (!IsHmdPresent())
            {
                peError = EVRInitError.Init_HmdNotFound;
            }
            else
            {
                peError = EVRInitError.None;
                System = new CVRSystem();
            }
            return System;
        }

        public static bool IsHmdPresent()
        {
            return RuntimePath() != null && Settings.HasSection(HeadsetSection);
        }
    }

    public class CVRSystem
    {
        /// <summary>
        /// OpenVR takes this matrix from the headset's driver; this stub builds it from
        /// settings.ini instead, as an identity rotation with an x offset of half of ipd plus
        /// steamvr ipdOffset, negative for the left eye, and returns an all-zero matrix when ipd is
        /// unset or unreadable.
        /// </summary>
        public HmdMatrix34_t GetEyeToHeadTransform(EVREye eEye)
        {
            var matrix = new HmdMatrix34_t();
            float? ipd = OpenVR.Settings.CurrentIpd();
            if (ipd != null)
            {
                matrix.m0 = matrix.m5 = matrix.m10 = 1.0f;
                matrix.m3 = (eEye == EVREye.Eye_Left ? -ipd.Value : ipd.Value) / 2;
            }
            return matrix;
        }

        /// <summary>
        /// uncbVREvent is ignored here; OpenVR takes it as the size of the event struct the caller
        /// passes in.
        /// </summary>
        public bool PollNextEvent(ref VREvent_t pEvent, uint uncbVREvent)
        {
            if (OpenVR.Events.Count == 0) return false;
            pEvent = OpenVR.Events.Dequeue();
            return true;
        }
    }

    public class CVRSettings
    {
        private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
        private string? file;
        private string? syncedIpdOffset;

        internal void Load(string? settingsFile)
        {
            file = settingsFile;
            sections.Clear();
            if (file != null && File.Exists(file))
            {
                Dictionary<string, string>? section = null;
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = Section(line.Substring(1, line.Length - 2));
                    }
                    else if (section != null && line.Contains("="))
                    {
                        int split = line.IndexOf('=');
                        section[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                    }
                }
            }
            syncedIpdOffset = Value("steamvr", "ipdOffset");
        }

        internal bool HasSection(string section)
        {
            return sections.ContainsKey(section);
        }

        internal float? CurrentIpd()
        {
            var error = EVRSettingsError.None;
            float ipd = GetFloat(OpenVR.HeadsetSection, "ipd", ref error);
            if (error != EVRSettingsError.None) return null;
            float offset = GetFloat("steamvr", "ipdOffset", ref error);
            return error == EVRSettingsError.None ? ipd + offset : ipd;
        }

        private Dictionary<string, string> Section(string name)
        {
            if (!sections.TryGetValue(name, out var section))
            {
                section = new Dictionary<string, string>();
                sections[name] = section;
            }
            return section;
        }

        private string? Value(string section, string key)
        {
            return sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value) ? value : null;
        }

        public float GetFloat(string pchSection, string pchSettingsKey, ref EVRSettingsError peError)
        {
            string? value = Value(pchSection, pchSettingsKey);
            if (value == null)
            {
                peError = EVRSettingsError.UnsetSettingHasNoDefault;
                return 0.0f;
            }
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
            {
                peError = EVRSettingsError.ReadFailed;
                return 0.0f;
            }
            peError = EVRSettingsError.None;
            return result;
        }

        public void SetFloat(string pchSection, string pchSettingsKey, float flValue, ref EVRSettingsError peError)
        {
            Section(pchSection)[pchSettingsKey] = flValue.ToString("R", CultureInfo.InvariantCulture);
            peError = EVRSettingsError.None;
        }

        public bool Sync(bool bForce, ref EVRSettingsError peError)
        {
            var text = new System.Text.StringBuilder();
            foreach (var section in sections)
            {
                text.Append('[').Append(section.Key).Append("]\n");
                foreach (var key in section.Value)
                {
                    text.Append(key.Key).Append('=').Append(key.Value).Append('\n');
                }
                text.Append('\n');
            }
            try
            {
                File.WriteAllText(file ?? throw new IOException("no runtime folder"), text.ToString());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                peError = EVRSettingsError.WriteFailed;
                return false;
            }
            peError = EVRSettingsError.None;

            string? ipdOffset = Value("steamvr", "ipdOffset");
            float? ipd = CurrentIpd();
            if (ipdOffset != syncedIpdOffset && ipd != null)
            {
                var ipdChanged = new VREvent_t { eventType = (uint)EVREventType.VREvent_IpdChanged };
                ipdChanged.data.ipd.ipdMeters = ipd.Value;
                OpenVR.Events.Enqueue(ipdChanged);
            }
            syncedIpdOffset = ipdOffset;
            return true;
        }
    }
}
