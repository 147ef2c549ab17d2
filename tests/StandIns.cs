/*
 * Test helpers: a scratch folder with a copy of the runtime template (VR runtime and Lighthouse
 * console stand-ins), the headset stand-in on a pseudo-terminal, and reflection on private members.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Construction changes process-wide state: three environment variables and the current
    /// directory. Dispose only stops the headset process, so the scratch folder and those settings
    /// remain.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        /// <summary>
        /// Four directory levels above the test assembly's folder; the stubs templates are resolved
        /// from here.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        /// <summary>
        /// The Guid in "N" form gives each instance its own folder name, so separate instances
        /// never share files.
        /// </summary>
        public readonly string Scratch = Path.Combine(Path.GetTempPath(), "hmdvs1w-test-" + Guid.NewGuid().ToString("N"));
        private Process? socat;

        public StandIns()
        {
            // The ports folder must exist before WithHeadset, which waits for a file to appear in
            // it; HMDVS1W_PORTS points the program at it.
            Directory.CreateDirectory(Path.Combine(Scratch, "ports"));
            // Runtime does not exist yet, so cp -r creates it as a copy of the template, and tests
            // may alter files there freely.
            Run("cp", "-r", Path.Combine(Root, "stubs/runtime"), Runtime);
            Environment.SetEnvironmentVariable("VR_RUNTIME_PATH", Runtime);
            Environment.SetEnvironmentVariable("HMDVS1W_PORTS", Path.Combine(Scratch, "ports"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Scratch, "data"));
            // Relative paths used by the program under test now resolve inside the scratch folder.
            Environment.CurrentDirectory = Scratch;
        }

        public string Runtime => Path.Combine(Scratch, "runtime");

        public string ConsoleDir => Path.Combine(Runtime, "tools/lighthouse/bin/win64");

        public string Console => Path.Combine(ConsoleDir, "lighthouse_console.exe");

        public string DeviceConfig
        {
            get => File.ReadAllText(Path.Combine(ConsoleDir, "config.json"));
            set => File.WriteAllText(Path.Combine(ConsoleDir, "config.json"), value);
        }

        public string HeadsetState => File.ReadAllText(Path.Combine(Scratch, "headset.json"));

        /// <summary>Starts the headset stand-in on the pseudo-terminal named port, in this scratch folder.</summary>
        public StandIns WithHeadset(string port, string? initialState = null)
        {
            if (initialState != null) File.WriteAllText(Path.Combine(Scratch, "headset.json"), initialState);
            // socat creates a pseudo-terminal, links it at Scratch/port, and runs the headset
            // script with that port and the state file; raw and echo=0 keep bytes unaltered.
            socat = Process.Start(new ProcessStartInfo("socat",
                $"PTY,link={Scratch}/{port},raw,echo=0 EXEC:\"{Root}/stubs/headset/headset.py {port} {Scratch}/headset.json\"")
            { UseShellExecute = false });
            // The headset counts as ready once a file named after the port appears in the ports
            // folder; otherwise WaitFor throws after 10 s.
            WaitFor(() => File.Exists(Path.Combine(Scratch, "ports", port)));
            return this;
        }

        /// <summary>
        /// Polls every 50 ms. The condition is tested before the deadline, so a condition that
        /// becomes true on the last poll still succeeds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Thread.Sleep(50);
            }
        }

        public int HeadsetValue(string pattern)
        {
            // The pattern needs a capture group 1. With no match the group value is empty and
            // int.Parse throws FormatException.
            return int.Parse(Regex.Match(HeadsetState, pattern).Groups[1].Value);
        }

        public static void Run(string file, params string[] args)
        {
            // Arguments are joined with single spaces and no quoting, and the call blocks until
            // the process exits.
            using (var process = Process.Start(new ProcessStartInfo(file, string.Join(" ", args)) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            if (socat != null && !socat.HasExited) socat.Kill();
        }
    }

    public static class Private
    {
        /// <summary>
        /// Public, non-public, instance and static members are all matched, so one lookup finds any
        /// member by name.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        public static object Call(object target, string name, params object?[] args)
        {
            return Invoke(target.GetType(), target, name, args);
        }

        public static object CallStatic(Type type, string name, params object?[] args)
        {
            return Invoke(type, null, name, args);
        }

        private static object Invoke(Type type, object? target, string name, object?[] args)
        {
            try
            {
                return type.GetMethod(name, Any).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwrapping the reflection wrapper lets Assert.Throws see the real exception
                // type, such as ArgumentOutOfRangeException.
                throw e.InnerException;
            }
        }

        public static void Click(object form, string handler)
        {
            // Calls a handler method by name with a null sender and EventArgs.Empty, as a click
            // event would.
            Call(form, handler, null, EventArgs.Empty);
        }
    }
}
