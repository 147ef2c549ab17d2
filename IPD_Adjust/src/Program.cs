/*
 * Runs the window with a hand-written loop instead of Application.Run: it pumps messages with
 * DoEvents and calls UpdateSetting about 60 times a second until the form is closed.
 */
using System;


using System.Threading;
using System.Windows.Forms;

namespace IPD_Adjust
{
    internal static class Program
    {
        const double waitTime = 1000f / 60;
        /// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            double next_time;
            var clock = System.Diagnostics.Stopwatch.StartNew();

            MainForm mainForm = new MainForm();

            mainForm.Show();
            // next_time advances by a fixed step rather than from the current time, so after a
            // late tick the updates run back to back until they catch up.
            next_time = clock.ElapsedMilliseconds;
            next_time += waitTime;
            mainForm.IPDInfoinit();

            while (mainForm.Created)
            {
                if (clock.ElapsedMilliseconds >= next_time)
                {
                    mainForm.UpdateSetting();
                    next_time += waitTime;
                }
                Thread.Sleep(1);
                Application.DoEvents();
            }
        }
    }
}
