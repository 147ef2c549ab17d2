/*
 * Starts a Windows Forms app whose main window is MainForm, and wraps an external console tool
 * whose path the caller passes in. Each wrapper starts the tool once with a single verb
 * (deviceinfo, reboot, downloadconfig or uploadconfig), blocks until the tool exits and returns
 * what it printed or the file it wrote. The methods share no state, so they can be called in any
 * order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace HMD_VS1W_SettingApp
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features such as the
        /// clipboard and common dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, so it stays ahead of constructing
            // MainForm.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }

    internal static class LighthouseConsoleApi
    {
        /// <summary>
        /// Returns the tool's whole standard output for the deviceinfo verb, or an empty string if
        /// it printed nothing.
        /// </summary>
        public static string DeviceInfo(string lighthouseConsole)
        {
            string ret = string.Empty;
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = lighthouseConsole;
            processStartInfo.Arguments = "deviceinfo";
            processStartInfo.UseShellExecute = false;
            processStartInfo.RedirectStandardOutput = true;

            using (var p = Process.Start(processStartInfo))
            {
                // Standard output is read to the end before waiting, so a full output pipe cannot
                // block the child while this thread waits for it to exit.
                ret = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            return ret;
        }

        public static string DeviceReboot(string lighthouseConsole)
        {
            string ret = string.Empty;
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = lighthouseConsole;
            processStartInfo.Arguments = "reboot";
            processStartInfo.UseShellExecute = false;
            processStartInfo.RedirectStandardOutput = true;

            using (var p = Process.Start(processStartInfo))
            {
                ret = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            return ret;
        }

        /// <summary>
        /// Has the tool write its config into a fresh temp file and returns that file's text,
        /// ignoring what the tool prints.
        /// </summary>
        public static string ReadJson(string lighthouseConsole)
        {
            // print config.json
            string outFile = System.IO.Path.GetTempFileName();
            string outReadJsonStream = string.Empty;

            try
            {
                var processStartInfo = new ProcessStartInfo();
                processStartInfo.FileName = lighthouseConsole;
                // The path is quoted so that a temp folder containing spaces stays one argument.
                processStartInfo.Arguments = "downloadconfig " + "\"" + outFile + "\"";
                processStartInfo.UseShellExecute = false;
                processStartInfo.RedirectStandardOutput = true;

                using (var p = Process.Start(processStartInfo))
                {
                    p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }

                outReadJsonStream = File.ReadAllText(outFile);
            }
            finally
            {
                // The temp file is deleted even when starting the tool or reading the file throws.
                System.IO.File.Delete(outFile);
            }

            return outReadJsonStream;
        }


        /// <summary>
        /// Passes the caller's file path, quoted, to the uploadconfig verb and returns the tool's
        /// printed output.
        /// </summary>
        public static string WriteJson(string lighthouseConsole, string jsonFile)
        {
            string ret = string.Empty;

            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = lighthouseConsole;
            processStartInfo.Arguments = "uploadconfig " + "\"" + jsonFile + "\"";
            processStartInfo.UseShellExecute = false;
            processStartInfo.RedirectStandardOutput = true;

            using (var p = Process.Start(processStartInfo))
            {
                ret = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }

            return ret;
        }
    }

}
