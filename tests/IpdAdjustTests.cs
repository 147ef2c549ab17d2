/*
 * The IPD program's jobs, through its MainForm as Program drives it (show, IPDInfoinit, then
 * UpdateSetting each tick), against the VR runtime stand-in in a scratch folder. No test reaches a
 * MessageBox.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IPD_Adjust;
using Valve.VR;
using Xunit;
using Images = IPD_Adjust_ex.Properties.Resources;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own StandIns and form, and
    /// Dispose releases the form before the StandIns.
    /// </summary>
    public sealed class IpdAdjustTests : IDisposable
    {
        private readonly StandIns stands = new StandIns();
        private MainForm? form;

        /// <summary>
        /// Builds settings.ini text with a headset section holding ipd and ipdStepMeters, then
        /// steamvr ipdOffset; naming another section leaves the stub with no headset. For example,
        /// Settings("0.063", "0.001") puts the stub's eye transforms 0.064 m apart.
        /// </summary>
        private static string Settings(string ipd, string offset, string section = "driver_HMD-VS1W")
        {
            return $"[{section}]\nipd={ipd}\nipdStepMeters=0.0005\n\n[steamvr]\nipdOffset={offset}\n";
        }

        /// <summary>
        /// A null text clears VR_RUNTIME_PATH, so the stub's Init reports no installation;
        /// otherwise the text goes into the runtime folder's settings.ini before the form is built.
        /// It then runs the steps Program runs before its loop, and each test calls UpdateSetting
        /// itself for every tick.
        /// </summary>
        private MainForm Start(string? settings)
        {
            if (settings == null)
                Environment.SetEnvironmentVariable("VR_RUNTIME_PATH", null);
            else
                File.WriteAllText(Path.Combine(stands.Runtime, "settings.ini"), settings);
            form = new MainForm();
            form.Show();
            form.IPDInfoinit();
            return form;
        }

        private string Text(string label) => Private.Get<Label>(form!, label).Text;

        private Button Button(string name) => Private.Get<Button>(form!, name);

        /// <summary>
        /// Reads back the ipdOffset that Sync last wrote; Sync ends every line with \n, so the
        /// regex group stops at the end of that value.
        /// </summary>
        private float SavedOffset()
        {
            string ini = File.ReadAllText(Path.Combine(stands.Runtime, "settings.ini"));
            return float.Parse(Regex.Match(ini, "ipdOffset=(.*)").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            form?.Dispose();
            stands.Dispose();
        }

        [Fact]
        public void B1_StartUpShowsDefaultIpdAndOffset()
        {
            Start(Settings("0.063", "0.001"));
            Assert.Equal("63.0 mm", Text("label_defaultIpd"));
            Assert.Equal("1.0 mm", Text("label_offsetvalue"));
            Assert.True(Button("button_plus").Enabled && Button("button_minus").Enabled && Button("button_reset").Enabled);
        }

        /// <summary>
        /// Null runs with no runtime folder; the other text gives a runtime without the headset
        /// section, so IsHmdPresent is false and Init reports no HMD.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("[steamvr]\nipdOffset=0.0\n")]
        public void B1_WithoutRuntimeOrHeadsetShowsZeroAndDisablesButtons(string? settings)
        {
            Start(settings);
            form!.UpdateSetting();
            Assert.Equal("0.0 mm", Text("label_value"));
            Assert.False(Button("button_plus").Enabled || Button("button_minus").Enabled || Button("button_reset").Enabled);
        }

        /// <summary>
        /// 0.063 plus the 0.001 offset gives eye x offsets of -0.032 and 0.032 m, 0.064 m apart,
        /// shown as 64.0 mm.
        /// </summary>
        [Fact]
        public void B2_EachTickMeasuresTheIpdFromTheEyeTransforms()
        {
            Start(Settings("0.063", "0.001")).UpdateSetting();
            Assert.Equal("64.0 mm", Text("label_value"));
            Assert.Equal("1.0 mm", Text("label_offsetvalue"));
        }

        /// <summary>
        /// The ipd argument is the total wanted: 0.080 writes an offset of about 0.017 and 0.050
        /// one of about -0.013, against which the expected labels and button states are checked.
        /// </summary>
        [Theory]
        [InlineData("0.080", "75.0 mm", "11.0 mm", false, true)]
        [InlineData("0.050", "55.0 mm", "-9.0 mm", true, false)]
        public void B2_IpdAndOffsetAreClampedAndTheButtonAtTheLimitDisabled(string ipd, string shown, string offset, bool plus, bool minus)
        {
            Start(Settings("0.063", (float.Parse(ipd, CultureInfo.InvariantCulture) - 0.063f).ToString("R", CultureInfo.InvariantCulture)));
            form!.UpdateSetting();
            Assert.Equal(shown, Text("label_value"));
            Assert.Equal(offset, Text("label_offsetvalue"));
            Assert.Equal((plus, minus), (Button("button_plus").Enabled, Button("button_minus").Enabled));
        }

        /// <summary>
        /// Each click moves the offset by ipdStepMeters, 0.0005: 0.001 becomes 0.0015 and then
        /// 0.0010, and reset writes 0.0; the checks allow five decimal places because the offset
        /// passes through float.
        /// </summary>
        [Fact]
        public void B3_PlusMinusAndResetWriteTheSteppedOffset()
        {
            Start(Settings("0.063", "0.001")).UpdateSetting();
            Button("button_plus").PerformClick();
            Assert.Equal(0.0015, SavedOffset(), 5);
            // The labels show the new total only after a tick: 0.063 + 0.0015 gives 64.5 mm.
            form!.UpdateSetting();
            Assert.Equal("64.5 mm", Text("label_value"));
            Assert.Equal("1.5 mm", Text("label_offsetvalue"));

            Button("button_minus").PerformClick();
            Assert.Equal(0.0010, SavedOffset(), 5);
            form.UpdateSetting();
            Button("button_reset").PerformClick();
            Assert.Equal(0.0, SavedOffset(), 5);
            form.UpdateSetting();
            Assert.Equal("63.0 mm", Text("label_value"));
        }

        [Fact]
        public void B4_ExitClosesLicenseOpensAndButtonsFollowTheMouse()
        {
            Start(Settings("0.063", "0.0"));
            // Buttons are told apart by the top-left pixel of their background image; each one
            // goes left, left_over, left_click, left_over, left as the mouse enters, presses,
            // releases and leaves.
            int Shade(string button) => ((Bitmap)Button(button).BackgroundImage).GetPixel(0, 0).ToArgb();
            int normal = ((Bitmap)Images.left).GetPixel(0, 0).ToArgb();
            int over = ((Bitmap)Images.left_over).GetPixel(0, 0).ToArgb();
            int click = ((Bitmap)Images.left_click).GetPixel(0, 0).ToArgb();
            foreach (var (button, handler) in new[] { ("button_minus", "minus"), ("button_plus", "plus"), ("button_reset", "reset"), ("button_exit", "exit") })
            {
                Assert.Equal(normal, Shade(button));
                Private.Click(form!, $"Button_{handler}_mouseover");
                Assert.Equal(over, Shade(button));
                Private.Click(form!, $"Button_{handler}_mousedown");
                Assert.Equal(click, Shade(button));
                Private.Click(form!, $"Button_{handler}_mouseup");
                Assert.Equal(over, Shade(button));
                Private.Click(form!, $"Button_{handler}_mouseleave");
                Assert.Equal(normal, Shade(button));
            }

            Private.Click(form!, "licenceToolStripMenuItem_Click");
            var license = Application.OpenForms.OfType<License>().Single();
            Assert.Equal(Images.LICENSE, license.Controls[0].Text);
            license.Dispose();

            // Created turns false once the form is closed, which is also what ends Program's loop.
            Button("button_exit").PerformClick();
            Assert.False(form!.Created);
        }

        /// <summary>
        /// The plus click syncs a new ipdOffset, so the stub queues one IpdChanged event carrying
        /// 0.063 + 0.0005 = 0.0635; the second tick must find nothing left to trace.
        /// </summary>
        [Fact]
        public void B5_RuntimeEventsAreDrainedAndAnIpdChangeTracedOnce()
        {
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            try
            {
                Start(Settings("0.063", "0.0")).UpdateSetting();
                Button("button_plus").PerformClick();
                form!.UpdateSetting();
                form.UpdateSetting();
            }
            finally
            {
                // Trace.Listeners is process-wide, so the listener is removed even when a step
                // throws.
                Trace.Listeners.Remove(listener);
            }
            var changes = trace.ToString().Split('\n').Where(line => line.StartsWith("Event HW IPD Change ")).ToArray();
            Assert.Single(changes);
            // Substring(20) skips the 20 characters of "Event HW IPD Change ".
            Assert.Equal(0.0635, double.Parse(changes[0].Substring(20), CultureInfo.InvariantCulture), 5);
            var next = new VREvent_t();
            Assert.False(OpenVR.System!.PollNextEvent(ref next, 0));
        }
    }
}
