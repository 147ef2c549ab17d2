/*
 * Keeps a cached copy of the device's settings and counters and keeps it current from background
 * work. A 5-second timer finds and opens the port, reads everything once, then polls the launch
 * count and lighting time. The Set*Async methods write a setting and read it back, and two worker
 * loops push brightness changes. Every serial exchange runs under a lock on the SerialCommand
 * instance. ReadWriteActionCatch turns communication failures into a closed port plus a new State.
 * Readers get the cached fields, which are volatile because these other threads write them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace HMD_VS1W_SettingApp
{
    public class SerialManager
    {
        public static readonly int ReadPresetNumberMin = SerialCommand.ReadPresetNumberMin;
        public static readonly int ReadPresetNumberMax = SerialCommand.ReadPresetNumberMax;
        public static readonly int WritePresetNumberMin = SerialCommand.WritePresetNumberMin;
        public static readonly int WritePresetNumberMax = SerialCommand.WritePresetNumberMax;

        private SerialCommand serialCommand = new SerialCommand();

        /// <summary>
        /// This field changes only through the State setter. The setter is called from the timer's
        /// connect path and from ReadWriteActionCatch.
        /// </summary>
        private volatile SerialManagerState state = SerialManagerState.Initializing;
        private volatile FrameRate frameRate;
        private volatile bool directMode;
        private volatile int currentPresetNumber;
        /// <summary>
        /// Wraps an empty list until the first full read. The capacity covers the five preset slots
        /// 0..4, but Count stays 0, so callers must not index into it before connection.
        /// </summary>
        private volatile ReadOnlyCollection<Preset> presets =
            new ReadOnlyCollection<Preset>(new List<Preset>(SerialCommand.ReadPresetNumberMax - SerialCommand.ReadPresetNumberMin + 1));
        private volatile int brightnessLeft;
        private int brightnessLeftCount;
        private Task? brightnessLeftTask;
        /// <summary>
        /// This is an auto-reset event, so several setter calls before the worker wakes leave a
        /// single signal. They produce one write of the latest value.
        /// </summary>
        private AutoResetEvent brightnessLeftEvent = new AutoResetEvent(false);
        private volatile int brightnessRight;
        private int brightnessRightCount;
        private Task? brightnessRightTask;
        private AutoResetEvent brightnessRightEvent = new AutoResetEvent(false);
        private volatile string productName = "";
        private volatile string serialNumber = "";
        private volatile int launchCount = int.MaxValue;
        /// <summary>
        /// Held as a boxed object because C# does not allow a volatile TimeSpan field. LightingTime
        /// unboxes it on every read and every comparison.
        /// </summary>
        private volatile object lightingTime = TimeSpan.MaxValue;
        private volatile string firmwareVersion = "";
        private volatile string ocmVersionLeft = "";
        private volatile string ocmVersionRight = "";

        /// <summary>
        /// Non-null only while the timer attempts a connection. Change events raised during that
        /// attempt are collected here, and the HashSet keeps each handler once. They run after
        /// State is settled.
        /// </summary>
        private HashSet<Action>? reservedEvents;

        private Timer? timer;

        public bool EnableDebug { get => serialCommand.EnableDebug; set => serialCommand.EnableDebug = value; }

        public SerialManagerState State
        {
            get => state;
            private set
            {
                if (state != value)
                {
                    state = value;
                    OnStateChanged();
                }
            }
        }

        public bool IsConnected => State == SerialManagerState.Connected;

        public FrameRate FrameRate => frameRate;

        public bool DirectMode => directMode;

        public int CurrentPresetNumber => currentPresetNumber;

        public ReadOnlyCollection<Preset> Presets => presets;

        public int BrightnessLeft
        {
            get => brightnessLeft;
            // Validates and stores the value, then signals the worker loop. The device write
            // happens later on that thread, so this setter returns at once, and a failed write
            // shows up only as a State change.
            set
            {
                if (value < Preset.BrightnessMin || value > Preset.BrightnessMax) throw new ArgumentOutOfRangeException();

                brightnessLeft = value;
                Interlocked.Increment(ref brightnessLeftCount);
                brightnessLeftEvent.Set();
            }
        }

        public int BrightnessRight
        {
            get => brightnessRight;
            set
            {
                if (value < Preset.BrightnessMin || value > Preset.BrightnessMax) throw new ArgumentOutOfRangeException();

                brightnessRight = value;
                Interlocked.Increment(ref brightnessRightCount);
                brightnessRightEvent.Set();
            }
        }

        public string ProductName => productName;

        public string SerialNumber => serialNumber;

        public int LaunchCount
        {
            get => launchCount;
            private set
            {
                if (launchCount != value)
                {
                    launchCount = value;
                    // The event is raised directly once connected. During a connect attempt the
                    // handler is deferred, so listeners see it after StateChanged has reported
                    // Connected.
                    if (IsConnected)
                        OnLaunchCountChanged();
                    else
                        reservedEvents?.Add(OnLaunchCountChanged);
                }
            }
        }

        public TimeSpan LightingTime
        {
            get => (TimeSpan)lightingTime;
            private set
            {
                if ((TimeSpan)lightingTime != value)
                {
                    lightingTime = value;
                    if (IsConnected)
                        OnLightingTimeChanged();
                    else
                        reservedEvents?.Add(OnLightingTimeChanged);
                }
            }
        }

        public string FirmwareVersion => firmwareVersion;

        public string OcmVersionLeft => ocmVersionLeft;

        public string OcmVersionRight => ocmVersionRight;

        public event EventHandler? StateChanged;

        protected virtual void OnStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler? LaunchCountChanged;

        protected virtual void OnLaunchCountChanged()
        {
            LaunchCountChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler? LightingTimeChanged;

        protected virtual void OnLightingTimeChanged()
        {
            LightingTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        public SerialManager()
        {
        }

        public void Start()
        {
            // The timer fires immediately and then every 5000 ms. Each brightness loop runs for
            // the life of the process on a pool thread.
            timer = new Timer(Timer, null, 0, 5000);
            brightnessLeftTask = Task.Run(() => BrightnessLeftAction());
            brightnessRightTask = Task.Run(() => BrightnessRightAction());
        }

        public Task SetFrameRateAsync(FrameRate frameRate)
        {
            // Writes the setting, then reads it back, so the cache holds what the device reports
            // rather than what was requested. A communication failure is absorbed into State,
            // while an argument or lookup error faults the returned task.
            return Task.Run(() =>
            {
                lock (serialCommand)
                {
                    ReadWriteActionCatch(() =>
                    {
                        serialCommand.WriteFrameRate(frameRate);

                        this.frameRate = serialCommand.ReadFrameRate();
                    });
                }
            });
        }

        public Task SetDirectModeAsync(bool directMode)
        {
            return Task.Run(() =>
            {
                lock (serialCommand)
                {
                    ReadWriteActionCatch(() =>
                    {
                        serialCommand.WriteDirectMode(directMode);

                        this.directMode = serialCommand.ReadDirectMode();
                    });
                }
            });
        }

        public Task SetCurrentPresetAsync(int currentPresetNumber)
        {
            return Task.Run(() =>
            {
                lock (serialCommand)
                {
                    ReadWriteActionCatch(() =>
                    {
                        // Brightness is reread after switching presets, so both cached sides match
                        // the device for the newly selected preset.
                        serialCommand.WriteCurrentPresetNumber(currentPresetNumber);

                        this.currentPresetNumber = serialCommand.ReadCurrentPresetNumber();

                        brightnessLeft = serialCommand.ReadBrightness(Side.Left);
                        brightnessRight = serialCommand.ReadBrightness(Side.Right);
                    });
                }
            });
        }

        public Task SetPresetAsync(int presetNumber, Preset preset)
        {
            return Task.Run(() =>
            {
                lock (serialCommand)
                {
                    ReadWriteActionCatch(() =>
                    {
                        // After a write, all five presets (0 through 4) are reread and swapped in
                        // as a new collection. Readers holding the old collection never see it
                        // change.
                        serialCommand.WritePreset(presetNumber, preset);

                        var read = new List<Preset>();

                        for (int i = SerialCommand.ReadPresetNumberMin; i <= SerialCommand.ReadPresetNumberMax; i++)
                        {
                            read.Add(serialCommand.ReadPreset(i));
                        }
                        presets = new ReadOnlyCollection<Preset>(read);

                        brightnessLeft = serialCommand.ReadBrightness(Side.Left);
                        brightnessRight = serialCommand.ReadBrightness(Side.Right);
                    });
                }
            });
        }

        private void BrightnessLeftAction()
        {
            while (true)
            {
                // Blocks until a setter signals, then sends the newest brightnessLeft under the
                // shared lock. Because of the lock, this write cannot interleave with a timer poll
                // or another command.
                brightnessLeftEvent.WaitOne();
                lock (serialCommand)
                {
                    ReadWriteActionCatch(() => serialCommand.WriteBrightness(Side.Left, brightnessLeft));
                    Interlocked.Exchange(ref brightnessLeftCount, 0);
                }
            }
        }

        private void BrightnessRightAction()
        {
            while (true)
            {
                // Follows the same pattern as BrightnessLeftAction for the right side. A failed
                // write is recorded in State, and the loop keeps waiting.
                brightnessRightEvent.WaitOne();
                lock (serialCommand)
                {
                    ReadWriteActionCatch(() => serialCommand.WriteBrightness(Side.Right, brightnessRight));
                    Interlocked.Exchange(ref brightnessRightCount, 0);
                }
            }
        }

        /// <summary>
        /// Returns true only if the action completed. InvalidOperationException, which SerialPort
        /// throws when the port is not open, maps to DeviceNotFound. Timeouts and
        /// InvalidDataException map to CommandError. Each of these cases closes the port first, and
        /// any other exception propagates.
        /// </summary>
        private bool ReadWriteActionCatch(Action action)
        {
            try
            {
                action();
            }
            catch (InvalidOperationException)
            {
                serialCommand.Close();
                State = SerialManagerState.DeviceNotFound;
                return false;
            }
            catch (TimeoutException)
            {
                serialCommand.Close();
                State = SerialManagerState.CommandError;
                return false;
            }
            catch (System.IO.InvalidDataException)
            {
                serialCommand.Close();
                State = SerialManagerState.CommandError;
                return false;
            }
            return true;
        }

        private void Timer(object? dummy)
        {
            // Performs the full read after opening, in a fixed order of commands. The first
            // failure stops it, leaving the fields read so far updated.
            bool ReadAfterConnect() => ReadWriteActionCatch(() =>
            {
                frameRate = serialCommand.ReadFrameRate();

                directMode = serialCommand.ReadDirectMode();

                currentPresetNumber = serialCommand.ReadCurrentPresetNumber();

                var read = new List<Preset>();

                for (int i = SerialCommand.ReadPresetNumberMin; i <= SerialCommand.ReadPresetNumberMax; i++)
                {
                    read.Add(serialCommand.ReadPreset(i));
                }
                presets = new ReadOnlyCollection<Preset>(read);

                brightnessLeft = serialCommand.ReadBrightness(Side.Left);
                brightnessRight = serialCommand.ReadBrightness(Side.Right);

                productName = serialCommand.ReadProductName();

                serialNumber = serialCommand.ReadSerialNumber();

                firmwareVersion = serialCommand.ReadFirmwareVersion();

                ocmVersionLeft = serialCommand.ReadOcmVersion(Side.Left);

                ocmVersionRight = serialCommand.ReadOcmVersion(Side.Right);
            });

            bool ReadConstantInterval() => ReadWriteActionCatch(() =>
            {
                LaunchCount = serialCommand.ReadLaunchCount();

                LightingTime = serialCommand.ReadLightingTime();
            });

            lock (serialCommand)
            {
                // Once connected, each tick only polls the two counters. A failure there changes
                // State, and the next tick then tries to reconnect, unless the new state is
                // CommandError.
                if (state == SerialManagerState.Connected)
                {
                    ReadConstantInterval();

                    return;
                }

                // CommandError is never left here, so after a command error the timer stops trying
                // to reconnect.
                if (state != SerialManagerState.CommandError)
                {
                    reservedEvents = new HashSet<Action>();

                    // The && order is deliberate: the port must open before the full read, and
                    // Connected is set only if all three steps succeed. The deferred events run
                    // afterwards even when a step failed.
                    if (OpenConnectedSerialPort()
                        && ReadAfterConnect()
                        && ReadConstantInterval())
                        State = SerialManagerState.Connected;

                    foreach (var action in reservedEvents)
                    {
                        action();
                    }
                    reservedEvents = null;
                }
            }
        }

        private bool OpenConnectedSerialPort()
        {
            // Searches by the device's bus-reported description. For example, a port whose name
            // contains COM5 yields "COM5".
            string? portName = FindComPort.FindFromDeviceBusReportedDeviceDesc("HMD-VS1W Virtual ComPort");
            if (portName == null)
            {
                State = SerialManagerState.DeviceNotFound;
                return false;
            }

            // UnauthorizedAccessException maps to CannotOpen. Argument and I/O errors, including
            // those from the initial write in SerialTerminal.Open, map to DeviceNotFound.
            try
            {
                serialCommand.Open(portName);
            }
            catch (UnauthorizedAccessException)
            {
                State = SerialManagerState.CannotOpen;
                return false;
            }
            catch (ArgumentException)
            {
                State = SerialManagerState.DeviceNotFound;
                return false;
            }
            catch (System.IO.IOException)
            {
                State = SerialManagerState.DeviceNotFound;
                return false;
            }
            return true;
        }
    }
}
