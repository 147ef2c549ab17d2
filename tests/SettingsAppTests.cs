/*
 * The settings program's jobs, through its own MainForm as started by Program, against the headset,
 * port lookup, VR runtime and Lighthouse console stand-ins. The handlers run on the form's own UI
 * thread; no test reaches a MessageBox.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using HMD_VS1W_SettingApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One fixture serves all SettingsAppTests, so the form, its serial link and the headset on
    /// COM7 live for the whole class, and each test sees the device as earlier tests left it.
    /// </summary>
    public sealed class SettingsApp : IDisposable
    {
        public readonly StandIns Stands = new StandIns().WithHeadset("COM7");
        public MainForm Form = null!;

        /// <summary>
        /// The form runs its own message loop on an STA thread, as WinForms needs; the thread is a
        /// background one so it does not keep the process alive, and the constructor fails if Shown
        /// has not fired within 60 seconds.
        /// </summary>
        public SettingsApp()
        {
            var shown = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                Form = new MainForm();
                Form.Shown += (sender, e) => shown.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.Wait(TimeSpan.FromSeconds(60)));
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the form's thread and waits, returning the Func's
        /// result as object, hence the cast.
        /// </summary>
        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public T Control<T>(string name)
        {
            return Private.Get<T>(Form, name);
        }

        public SerialManager Serial => Private.Get<SerialManager>(Form, "serialManager");

        public void Dispose()
        {
            // The program's serial reads stop first, so no read meets the closed terminal.
            Private.Get<System.Threading.Timer>(Serial, "timer").Dispose();
            // Taking the lock on the serialCommand object means the StandIns are disposed only
            // when no other thread holds that object's lock.
            lock (Private.Get<SerialCommand>(Serial, "serialCommand"))
            {
                Stands.Dispose();
            }
        }
    }

    public class SettingsAppTests : IClassFixture<SettingsApp>
    {
        private readonly SettingsApp app;
        private readonly StandIns stands;

        public SettingsAppTests(SettingsApp app)
        {
            this.app = app;
            stands = app.Stands;
        }

        /// <summary>
        /// Tests touch these controls only inside app.Ui, since WinForms controls belong to the
        /// thread that created them.
        /// </summary>
        private TrackBar BarL => app.Control<TrackBar>("trackBar_L");
        private TrackBar BarR => app.Control<TrackBar>("trackBar_R");
        private ComboBox Presets => app.Control<ComboBox>("cb_bright");

        [Fact]
        public void A1_StartUpBacksUpConfigAndShowsTheDeviceSettings()
        {
            // The backup sits under the scratch data folder and is named by the config's
            // device_serial_number.
            string backup = System.IO.Path.Combine(stands.Scratch, "data/EXAMPLEVENDOR/HMD-VS1W/HMD_VS1W_SettingApp/LHR-1A2B3C4D.json");
            Assert.Contains("\"device_serial_number\": \"LHR-1A2B3C4D\"", System.IO.File.ReadAllText(backup));
            Assert.Equal("HMD-VS1W Control software", app.Ui(() => app.Form.Text));
            Assert.Equal(new[] { "Standard", "Dark", "Indoor", "Bright", "Max" }, app.Ui(() => Presets.Items.Cast<string>().ToArray()));
            Assert.True(app.Ui(() => app.Control<RadioButton>("rb_HMD").Checked && app.Control<RadioButton>("rb_60hz").Checked
                && app.Control<RadioButton>("rb_dm_off").Checked));
            Assert.Equal((1, "VS1W0012"), (Globals.LaunchCount, Globals.SerialNumber));
        }

        /// <summary>
        /// Setting SelectedIndex raises the combo's change handler on the UI thread; the device
        /// then holds preset 3 with left brightness 70, and both bars and the left label follow it.
        /// </summary>
        [Fact]
        public void A2_ChoosingAPresetSelectsItOnTheDevice()
        {
            app.Ui(() => Presets.SelectedIndex = 3);
            Assert.Equal(3, stands.HeadsetValue("\"pr\": (\\d)"));
            Assert.Equal(70, stands.HeadsetValue("\"br\": \\{\\s*\"l\": (\\d+)"));
            Assert.Equal((70, 70, "70"), app.Ui(() => (BarL.Value, BarR.Value, app.Control<Label>("label_bL_val").Text)));
        }

        /// <summary>
        /// Setting TrackBar.Value in code raises no Scroll event, so the test calls the
        /// Scroll_R_Bright handler by name; WaitFor polls because the headset may receive the value
        /// later.
        /// </summary>
        [Fact]
        public void A3_DraggingABarSendsThatEyesBrightness()
        {
            app.Ui(() =>
            {
                BarR.Value = 37;
                Private.Click(app.Form, "Scroll_R_Bright");
            });
            StandIns.WaitFor(() => stands.HeadsetValue("\"r\": (\\d+)") == 37);
        }

        /// <summary>
        /// With preset 1, Dark, selected, Set_HMD_status stores the two bar values as that preset
        /// both on the device and in the serial manager's Presets list.
        /// </summary>
        [Fact]
        public void A4_SaveWritesTheBarsIntoTheSelectedPreset()
        {
            app.Ui(() =>
            {
                Presets.SelectedIndex = 1;
                BarL.Value = 33;
                BarR.Value = 44;
                Private.Call(app.Form, "Set_HMD_status");
            });
            Assert.Matches("\\[\\s*33,\\s*44,\\s*\"Dark\"\\s*\\]", stands.HeadsetState);
            Assert.Equal(new Preset(33, 44, "Dark"), app.Serial.Presets[1]);
        }

        [Fact]
        public void A5_DiscardReloadsPresetsAndBrightness()
        {
            app.Ui(() =>
            {
                Presets.SelectedIndex = 2;
                BarL.Value = 99;
                Private.Call(app.Form, "Discard_Status_Bright");
            });
            // The pattern skips the first two preset entries and captures the first number of the
            // third, preset 2's left brightness, which discarding must put back on the left bar in
            // place of 99.
            int left = stands.HeadsetValue("\"presets\": \\[(?:\\s*\\[[^\\]]*\\],){2}\\s*\\[\\s*(\\d+)");
            Assert.Equal(left, app.Ui(() => BarL.Value));
        }

        [Fact]
        public void A6_PresetSettingsWritesTheNames()
        {
            // The click is queued with BeginInvoke, so this Ui call returns even if the handler
            // does not return until the dialog closes; the test then polls until a BrightPreset
            // window is visible.
            app.Ui(() => app.Form.BeginInvoke(new Action(() => Private.Click(app.Form, "button_preset_Click"))));
            StandIns.WaitFor(() => app.Ui(() => Application.OpenForms.OfType<BrightPreset>().Any(f => f.Visible)));
            var dialog = app.Ui(() => Application.OpenForms.OfType<BrightPreset>().Single());
            app.Ui(() =>
            {
                Assert.Equal("Dark", Private.Get<TextBox>(dialog, "text_preset_1").Text);
                Private.Get<TextBox>(dialog, "text_preset_4").Text = "Cinema";
                Private.Click(dialog, "button_P_set_Click");
            });
            // Polling waits until the new name reaches the preset combo, after which the device
            // state is checked.
            StandIns.WaitFor(() => app.Ui(() => Presets.Items.Contains("Cinema")));
            Assert.Contains("\"Cinema\"", stands.HeadsetState);
        }

        [Fact]
        public async Task A7_SaveSystemWritesFrameRateDirectModeAndClass()
        {
            await app.Serial.SetFrameRateAsync(FrameRate._72Hz);
            await app.Serial.SetDirectModeAsync(true);
            Assert.Contains("\"fr\": \"72Hz\"", stands.HeadsetState);
            Assert.Contains("\"dm\": \"on\"", stands.HeadsetState);

            // Each call flips the device class, so the first turns hmd into controller and the
            // second turns it back, leaving the config as the later tests expect.
            var result = await HmdJsonDeviceClassReWrite.ChangeDataDeviceClass(stands.Console, false);
            Assert.Equal(CheckDeviceInfo.DeviceClass.CONTROLLER, result.deviceClassOut);
            Assert.Contains("\"device_class\": \"controller\"", stands.DeviceConfig);
            await HmdJsonDeviceClassReWrite.ChangeDataDeviceClass(stands.Console, false);
            Assert.Contains("\"device_class\": \"hmd\"", stands.DeviceConfig);
        }

        /// <summary>
        /// Both system radios are set against the device, controller instead of HMD and the 72 Hz
        /// radio opposite to the device's frame rate, so Discard_Status_System must reread both
        /// from the device.
        /// </summary>
        [Fact]
        public void A8_DiscardSystemRereadsTheDevice()
        {
            app.Ui(() =>
            {
                app.Control<RadioButton>("rb_control").Checked = true;
                app.Control<RadioButton>("rb_72hz").Checked = app.Serial.FrameRate == FrameRate._60Hz;
                Private.Call(app.Form, "Discard_Status_System");
            });
            Assert.True(app.Ui(() => app.Control<RadioButton>("rb_HMD").Checked));
            Assert.Equal(app.Serial.FrameRate == FrameRate._72Hz, app.Ui(() => app.Control<RadioButton>("rb_72hz").Checked));
        }

        [Fact]
        public void A9_InformationShowsTheDeviceAndOpensItsWindows()
        {
            var info = app.Ui(() =>
            {
                Private.Click(app.Form, "button_info_Click");
                // Last picks the newest Information window, since windows opened by earlier calls
                // may still be open.
                return Application.OpenForms.OfType<Information>().Last();
            });
            app.Ui(() =>
            {
                Assert.Equal("HMD-VS1W Information", Private.Get<Label>(info, "label_title").Text);
                Assert.Equal("VS1W0012", Private.Get<Label>(info, "label_no").Text);
                Assert.Equal("1", Private.Get<Label>(info, "label_count_val").Text);
                Assert.Equal("1.0.0", Private.Get<Label>(info, "label_ver_val").Text);
                Private.Click(info, "button1_Click");
                Private.Click(info, "button2_Click");
                Assert.Contains(Application.OpenForms.OfType<SoftwareLicenseAgreement>(), f => f.Text == "Software Licensing Agreement");
                Assert.Contains(Application.OpenForms.OfType<Important_Notice_on_Software>(), f => f.Text == "Important notice on software");
            });
        }

        /// <summary>
        /// check_close_status is expected to return true while every control matches the Restores
        /// values and false once one of them differs.
        /// </summary>
        [Fact]
        public void A10_ClosingAsksOnlyWhenAControlDiffersFromTheSavedValues()
        {
            app.Ui(() =>
            {
                Presets.SelectedIndex = Restores.r_CurrentPresetNumber;
                BarL.Value = Restores.r_BrightnessLeft;
                BarR.Value = Restores.r_BrightnessRight;
                app.Control<RadioButton>("rb_HMD").Checked = Restores.r_System == "HMD";
                app.Control<RadioButton>("rb_control").Checked = Restores.r_System != "HMD";
                app.Control<RadioButton>("rb_60hz").Checked = Restores.r_FrameRate == FrameRate._60Hz;
                app.Control<RadioButton>("rb_72hz").Checked = Restores.r_FrameRate != FrameRate._60Hz;
                app.Control<RadioButton>("rb_dm_on").Checked = Restores.r_DirectMode;
                app.Control<RadioButton>("rb_dm_off").Checked = !Restores.r_DirectMode;
                Assert.True((bool)Private.Call(app.Form, "check_close_status"));
                // Adding one modulo 101 keeps the value within 0 to 100, so 100 wraps to 0 and 37
                // becomes 38; the next line puts the saved value back for the tests that follow.
                BarL.Value = (Restores.r_BrightnessLeft + 1) % 101;
                Assert.False((bool)Private.Call(app.Form, "check_close_status"));
                BarL.Value = Restores.r_BrightnessLeft;
            });
        }

        /// <summary>
        /// A config of "{" cannot be parsed, so rereading the system settings must restore the
        /// backup made at start-up with the same text and still show HMD.
        /// </summary>
        [Fact]
        public void A11_ABrokenConfigIsRestoredFromTheBackup()
        {
            string good = stands.DeviceConfig;
            stands.DeviceConfig = "{";
            app.Ui(() => Private.Call(app.Form, "Discard_Status_System"));
            Assert.Equal(good, stands.DeviceConfig);
            Assert.True(app.Ui(() => app.Control<RadioButton>("rb_HMD").Checked));
        }
    }
}
