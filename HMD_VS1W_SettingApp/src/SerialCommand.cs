/*
 * Turns device settings into short text commands and parses the replies, on top of a
 * SerialTerminal that does the echo-checked line exchange. Each read sends a command and takes one
 * reply line, while each write sends the command with its argument and reads nothing back. Replies
 * that fail to parse or fall outside the expected range become InvalidDataException. Arguments out
 * of range are rejected with ArgumentOutOfRangeException before anything is sent. No locking
 * happens here; SerialManager serializes calls with a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace HMD_VS1W_SettingApp
{
    public class SerialCommand
    {
        public static readonly int ReadPresetNumberMin = 0;
        public static readonly int ReadPresetNumberMax = 4;
        public static readonly int WritePresetNumberMin = 1;
        public static readonly int WritePresetNumberMax = 4;

        /// <summary>
        /// Counts above this limit arrive as "5000000+", which is LaunchCountMax + 1 followed by
        /// '+'. ReadLaunchCount turns that reply into int.MaxValue.
        /// </summary>
        public static readonly int LaunchCountMax = 4999999;
        /// <summary>
        /// new TimeSpan(60000, -1, 0) is 59999 hours 59 minutes. TotalHours is about 59999.98, the
        /// int cast gives 59999, and adding one gives "60000h+", the overflow reply that
        /// ReadLightingTime maps to TimeSpan.MaxValue.
        /// </summary>
        public static readonly TimeSpan LightingTimeMax = new TimeSpan(60000, -1, 0);

        private SerialTerminal serialTerminal = new SerialTerminal();

        private readonly Dictionary<Side, string> sideToString =
            new Dictionary<Side, string>()
            {
                { Side.Left, "l" },
                { Side.Right, "r" }
            };

        /// <summary>
        /// Read replies carry an "Hz" suffix, while frameRateToString below writes only the digits;
        /// for example, FrameRate._72Hz is sent as "fr 72".
        /// </summary>
        private readonly Dictionary<string, FrameRate> stringToFrameRate =
            new Dictionary<string, FrameRate>()
            {
                { "60Hz", FrameRate._60Hz },
                { "72Hz", FrameRate._72Hz }
            };
        private readonly Dictionary<FrameRate, string> frameRateToString =
            new Dictionary<FrameRate, string>()
            {
                { FrameRate._60Hz, "60" },
                { FrameRate._72Hz, "72" }
            };

        private readonly Dictionary<bool, string> directModeToString =
            new Dictionary<bool, string>()
            {
                { false, "off" },
                { true, "on" }
            };

        public bool EnableDebug { get => serialTerminal.EnableDebug; set => serialTerminal.EnableDebug = value; }

        private string ReadString(string command)
        {
            serialTerminal.Send(command);
            return serialTerminal.Receive();
        }

        /// <summary>
        /// Parses the reply as a decimal int and checks it against the inclusive range. For
        /// example, "br l" answered with "abc", or with a value above valueMax, throws
        /// InvalidDataException quoting both the command and the reply.
        /// </summary>
        private int ReadInt(string command, int valueMin, int valueMax)
        {
            string stringValue = ReadString(command);
            if (!int.TryParse(stringValue, out int intValue)
                || intValue < valueMin || intValue > valueMax)
            {
                throw new InvalidDataException("Unknown result: '" + command + "' command -> '" + stringValue + "'");
            }
            return intValue;
        }

        private void WriteInt(string command, int value, int valueMin, int valueMax)
        {
            if (value < valueMin || value > valueMax) throw new ArgumentOutOfRangeException(nameof(value));

            // Sends the command and the value separated by one space, for example "br r 12".
            serialTerminal.Send(string.Format("{0} {1}", command, value));
        }

        public void Open(string portName)
        {
            serialTerminal.Open(portName);
        }

        public void Close()
        {
            serialTerminal.Close();
        }

        public FrameRate ReadFrameRate()
        {
            string command = "fr";
            string arguments = ReadString(command);

            try
            {
                // A missing key throws KeyNotFoundException. It is rewrapped so that
                // ReadWriteActionCatch in SerialManager treats it as a command error.
                return stringToFrameRate[arguments];
            }
            catch (KeyNotFoundException)
            {
                throw new InvalidDataException("Unknown result: '" + command + "' command -> '" + arguments + "'");
            }
        }

        public void WriteFrameRate(FrameRate frameRate)
        {
            serialTerminal.Send("fr " + frameRateToString[frameRate]);
        }

        public bool ReadDirectMode()
        {
            string command = "dm";
            string arguments = ReadString(command);
            try
            {
                // This is a reverse lookup over the two entries, and First throws
                // InvalidOperationException when nothing matches. Rewrapping matters here, because
                // SerialManager would otherwise take that exception as a lost device.
                var directMode = directModeToString.First(n => n.Value == arguments);
                return directMode.Key;
            }
            catch (InvalidOperationException)
            {
                throw new InvalidDataException("Unknown result: '" + command + "' command -> '" + arguments + "'");
            }
        }

        public void WriteDirectMode(bool directMode)
        {
            serialTerminal.Send("dm " + directModeToString[directMode]);
        }

        public int ReadCurrentPresetNumber()
        {
            return ReadInt("pr", ReadPresetNumberMin, ReadPresetNumberMax);
        }

        public void WriteCurrentPresetNumber(int currentPresetNumber)
        {
            WriteInt("pr", currentPresetNumber, ReadPresetNumberMin, ReadPresetNumberMax);
        }

        public Preset ReadPreset(int presetNumber)
        {
            // Each preset takes three round trips; for example, preset 2 sends "pr 2 l", "pr 2 r"
            // and "pr 2 n". The name is taken as sent back, with no checks.
            if (presetNumber < ReadPresetNumberMin || presetNumber > ReadPresetNumberMax) throw new ArgumentOutOfRangeException(nameof(presetNumber));

            int left = ReadInt($"pr {presetNumber} l", Preset.BrightnessMin, Preset.BrightnessMax);
            int right = ReadInt($"pr {presetNumber} r", Preset.BrightnessMin, Preset.BrightnessMax);
            string name = ReadString($"pr {presetNumber} n");
            return new Preset(left, right, name);
        }

        public void WritePreset(int presetNumber, Preset preset)
        {
            if (presetNumber < WritePresetNumberMin || presetNumber > WritePresetNumberMax) throw new ArgumentOutOfRangeException(nameof(presetNumber));
            if (preset == null) throw new ArgumentNullException(nameof(preset));
            if (preset.Left < Preset.BrightnessMin || preset.Left > Preset.BrightnessMax) throw new ArgumentOutOfRangeException("preset.Left");
            if (preset.Right < Preset.BrightnessMin || preset.Right > Preset.BrightnessMax) throw new ArgumentOutOfRangeException("preset.Right");
            if (preset.Name == null) throw new ArgumentNullException("preset.Name");
            // Only '!' through '~' are accepted, which excludes spaces and control characters.
            // This keeps the name one space-separated token at the end of the command.
            if (preset.Name.Any(c => c < '!' || c > '~')) throw new ArgumentOutOfRangeException("preset.Name");
            if (preset.Name.Length < Preset.NameLengthMin || preset.Name.Length > Preset.NameLengthMax) throw new ArgumentOutOfRangeException("preset.Name");

            // All fields go in one command, for example "pr 3 10 20 Home", and nothing is read
            // back here.
            serialTerminal.Send($"pr {presetNumber} {preset.Left} {preset.Right} {preset.Name}");
        }

        public int ReadBrightness(Side side)
        {
            return ReadInt("br " + sideToString[side], Preset.BrightnessMin, Preset.BrightnessMax);
        }

        public void WriteBrightness(Side side, int brightness)
        {
            WriteInt("br " + sideToString[side], brightness, Preset.BrightnessMin, Preset.BrightnessMax);
        }

        public string ReadProductName()
        {
            return ReadString("nm");
        }

        public string ReadSerialNumber()
        {
            return ReadString("sn");
        }

        public int ReadLaunchCount()
        {
            string command = "cnt";
            string stringValue = ReadString(command);
            // The overflow reply is checked before parsing, because "5000000+" would fail
            // int.TryParse.
            if (stringValue == (LaunchCountMax + 1) + "+") return int.MaxValue;

            if (!int.TryParse(stringValue, out int intValue)
                || intValue < 0 || intValue > LaunchCountMax)
            {
                throw new InvalidDataException("Unknown result: '" + command + "' command -> '" + stringValue + "'");
            }

            return intValue;
        }

        public TimeSpan ReadLightingTime()
        {
            string command = "tm";
            string stringValue = ReadString(command);
            if (stringValue == ((int)LightingTimeMax.TotalHours + 1) + "h+") return TimeSpan.MaxValue;

            // The pattern is not anchored, so it matches anywhere in the reply. For example,
            // "123h45m" gives 123 hours and 45 minutes.
            var match = Regex.Match(stringValue, @"(\d{2,})h(\d{2})m");
            if (!match.Success)
            {
                throw new InvalidDataException("Unknown result: '" + command + "' command -> '" + stringValue + "'");
            }

            return new TimeSpan(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value), 0);
        }

        public string ReadFirmwareVersion()
        {
            return ReadString("ver");
        }

        public string ReadOcmVersion(Side side)
        {
            return ReadString("ocm " + sideToString[side]);
        }
    }

}
