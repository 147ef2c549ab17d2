/*
 * Main settings window for the head-mounted display. It reads the device class through the
 * Lighthouse console and the live settings through a SerialManager, then shows them on two tabs:
 * brightness and presets, and system settings. Shared static Globals hold the current values, and
 * Restores holds the last saved values. The load sequence must finish before any handler runs,
 * because every handler uses the static serialManager and the console path found at load. Save
 * handlers write to the device, read the values back and update Restores. Closing compares the
 * controls against Restores to decide whether to ask first.
 */
using System;
using System.Collections.ObjectModel;
using static HMD_VS1W_SettingApp.Properties.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using static HMD_VS1W_SettingApp.HmdJsonDeviceClassReWrite;
using static HMD_VS1W_SettingApp.CheckDeviceInfo;

namespace HMD_VS1W_SettingApp
{
    public class MainForm : Form
    {
        /// <summary>
        /// Names used by Preset_Name_SetButton_Click for presets 1 and up, so it can hold at most
        /// five presets.
        /// </summary>
        public string[] Preset_Name = new string[5];

        /// <summary>
        /// Both paths are filled by Get_json_status and reused later by the system save and discard
        /// handlers.
        /// </summary>
        string vrRuntimePath = "";
        string lighthouseConsole = "";

        /// <summary>
        /// Created once in Get_HMD_status; every handler after load reads or writes the device
        /// through this instance.
        /// </summary>
        static SerialManager serialManager;

        private IContainer components;
        private TabControl tab_Brightness;
        private TabPage tab_Setting;
        private Button button_restore_bright;
        private Button button_save_bright;
        private TabPage tab_System;
        private Panel panel_direct;
        private Label label_direct;
        private RadioButton rb_dm_on;
        private RadioButton rb_dm_off;
        private Panel panel_frame;
        private Label label_frame;
        private RadioButton rb_60hz;
        private RadioButton rb_72hz;
        private Panel panel_sys;
        private Label label_sys;
        private RadioButton rb_HMD;
        private RadioButton rb_control;
        private Label label_max_R;
        private Label label1_track_L;
        private Label label1_track_R;
        private Label label_max_L;
        private Label label_min_L;
        private Label label_min_R;
        private Button button_preset;
        private Panel panel_bright;
        private Label label_bright;
        private Label label_bR;
        private Label label_bL;
        private ComboBox cb_bright;
        private TrackBar trackBar_R;
        private TrackBar trackBar_L;
        private Button button_restore_sys;
        private Button button_save_sys;
        private Button button_info;
        private MenuStrip menuStrip1;
        private Label label_bL_val;
        private Label label_bR_val;
        private Label label2;
        private Label label1;

        /// <summary>
        /// MaximizeBox starts true, so flipping it disables maximizing. InitializeComponent also
        /// wires up the Load handler, so the device is first read only when the form loads.
        /// </summary>
        public MainForm()
        {
            // ボタン有効・無効       
            MaximizeBox = !MaximizeBox;

            // スケーリングしない
            FormBorderStyle = FormBorderStyle.FixedSingle;
            
            //InitializeComponent内で必ず呼ばれる、画面デザイン初期化
            InitializeComponent();
        }
                
        /// <summary>
        /// Order matters: the device class is read first, then the serial settings are copied into
        /// Globals, the Restores snapshot is taken from Globals, and only then are the controls
        /// filled.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Get_json_status();
            Task.Delay(5000).Wait();

            Get_HMD_status();
            Set_HMD_restore_status();
            Reflect_HMD_status();
        }

        /// <summary>
        /// Finds the runtime and its Lighthouse console, checks that the connected tracked device
        /// is a supported target, and records whether it currently reports itself as a controller
        /// or a headset.
        /// </summary>
        private void Get_json_status()
        {
            // VRランタイムが見つからないとエラー終了
            vrRuntimePath = Valve.VR.OpenVR.RuntimePath();
            // OpenVR returns null here when no runtime is installed.
            if (vrRuntimePath == null)
            {
                ErrorExit(ErrorCode.SteamVrWasNotFound);
            }

            // Lighthouseコンソールが見つからないとエラー終了
            lighthouseConsole = vrRuntimePath + "\\tools\\lighthouse\\bin\\win64\\lighthouse_console.exe";
            if (!File.Exists(lighthouseConsole))
            {
                ErrorExit(ErrorCode.SteamVrWasNotFound);
            }

            // jsonファイル読み込み
            OutputCurrentJsonFile(lighthouseConsole, false).Wait();

            // HMDの対象確認
            Task<ManufacturerModelResultPack> checkTask = CheckRewritable(lighthouseConsole);
            // Each console task is waited on synchronously, so the form stays blocked until the
            // console run ends.
            checkTask.Wait(); //Taskが完了するまで待つ
            // The manufacturer and model found are logged either way, so a rejected device can be
            // identified from the console output.
            if (checkTask.Result.isTarget)
            {
                Console.WriteLine(String.Format("Check Target Success: manufacturer({0}) = {1} model({2}) = {3}", checkTask.Result.manufacturerType, checkTask.Result.manufacturerStrOut, checkTask.Result.modelType, checkTask.Result.modelStrOut));
            }
            else
            {
                Console.WriteLine(String.Format("Check Target Failed: manufacturer({0}) = {1} model({2}) = {3}", checkTask.Result.manufacturerType, checkTask.Result.manufacturerStrOut, checkTask.Result.modelType, checkTask.Result.modelStrOut));
                ErrorExit(ErrorCode.OtherSteamVrTrackingSystemWasFound);
            }

            Task<DeviceResultPack> readTask = DeviceInfo(lighthouseConsole);
            readTask.Wait(); //Taskが完了するまで待つ
            DeviceClass deviceClassOut = readTask.Result.deviceClassOut;
            // Any class other than CONTROLLER is shown as "HMD"; the same two strings are compared
            // in Reflect_HMD_status_system and the save handler.
            Globals.System = (deviceClassOut == DeviceClass.CONTROLLER) ? "controller" : "HMD";
        }

        /// <summary>
        /// Starts serial communication, waits until the device is ready, then copies frame rate,
        /// direct mode, presets, brightness and device details into Globals.
        /// </summary>
        private void Get_HMD_status()
        {
            // HMD接続状況を取得する
            serialManager = new SerialManager();
            serialManager.EnableDebug = true;
            serialManager.Start();
            
            // Polls the manager's state on the UI thread until it reaches Connected. CommandError or
            // DeviceNotFound shows a message and ends the process with exit code 1.
            do
            {
                // エラー終了
                if (serialManager.State == SerialManagerState.CommandError)
                {
                    MessageBox.Show(FATAL_ERROR_MSG, FATAL, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    Environment.Exit(1);
                }

                // 接続エラー終了
                if (serialManager.State == SerialManagerState.DeviceNotFound)
                {
                    MessageBox.Show(NO_CONNECT__MSG, ERROR, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    Environment.Exit(1);
                }
            } while (serialManager.State != SerialManagerState.Connected);

            Globals.FrameRate = serialManager.FrameRate;
            Globals.DirectMode = serialManager.DirectMode;
            Globals.CurrentPresetNumber = serialManager.CurrentPresetNumber;

            ReadOnlyCollection<Preset> preset = serialManager.Presets;
            Globals.Presets = preset.Count;
            // The Globals preset arrays must hold at least as many entries as the device reports.
            for (int i =0; i < Globals.Presets; i++)
            {
                Globals.Preset_name[i] = preset[i].Name;
                Globals.Preset_left[i] = preset[i].Left;
                Globals.Preset_right[i] = preset[i].Right;
            }

            Globals.BrightnessLeft = serialManager.BrightnessLeft;
            Globals.BrightnessRight = serialManager.BrightnessRight;

            // 基本情報取得
            Globals.ProductName = serialManager.ProductName;
            Globals.SerialNumber = serialManager.SerialNumber;
            Globals.LaunchCount = serialManager.LaunchCount;
            Globals.LightingTime = serialManager.LightingTime;
            Globals.FirmwareVersion = serialManager.FirmwareVersion;
            Globals.OcmVersionLeft = serialManager.OcmVersionLeft;
            Globals.OcmVersionRight = serialManager.OcmVersionRight;

            // The title is built from the product name read from the device.
            this.Text = Globals.ProductName + " Control software";
        }

        // 保存ボタンクリック
        private void button_save_Click(object sender, EventArgs e)
        {
            // 輝度設定確認ダイアログ表示
            if (MessageBox.Show(CHANGE_SAVE_MSG, SAVE,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // Writes the selected preset, then reads every preset and the brightness back from
                // the device. This lets Globals and the close check's Restores snapshot match what
                // the device holds, and it happens even when Set_HMD_status wrote nothing.
                Set_HMD_status();

                ReadOnlyCollection<Preset> preset = serialManager.Presets;
                Globals.Presets = preset.Count;
                for (int i = 0; i < Globals.Presets; i++)
                {
                    Globals.Preset_name[i] = preset[i].Name;
                    Globals.Preset_left[i] = preset[i].Left;
                    Globals.Preset_right[i] = preset[i].Right;

                    //画面戻し（初期条件保証用）
                    Restores.r_Preset_name[i] = Globals.Preset_name[i];
                    Restores.r_Preset_left[i] = Globals.Preset_left[i];
                    Restores.r_Preset_right[i] = Globals.Preset_right[i];
                }
                // The current preset number is taken from the device, not from the combo box.
                Restores.r_CurrentPresetNumber = serialManager.CurrentPresetNumber;
                Globals.BrightnessLeft= serialManager.BrightnessLeft;
                Globals.BrightnessRight = serialManager.BrightnessRight;

                //画面戻し（初期条件保証用）
                Restores.r_BrightnessLeft = Globals.BrightnessLeft;
                Restores.r_BrightnessRight = Globals.BrightnessRight;

            }
        }

        /// <summary>
        /// Brightness first, then system settings; the two halves can also be refreshed on their
        /// own by the discard and refresh paths.
        /// </summary>
        private void Reflect_HMD_status()
        {
            Reflect_HMD_status_bright();
            Reflect_HMD_status_system();
        }

        private void Reflect_HMD_status_bright()
        {
            // 画面反映 comboboxにプリセット名表示

            cb_bright.Items.Clear();
            // Items must be refilled before SelectedIndex is set below. Clearing leaves the index
            // at -1, so setting it afterwards always raises cb_bright_SelectedIndexChanged, which
            // moves the track bars to that preset's values and sends the preset number to the
            // device.
            for (int i = 0; i < Globals.Presets; i++)
            {                
                cb_bright.Items.Add(Globals.Preset_name[i]);
            }
            
            // 画面反映　輝度スクロールバー 左目
            label_bL_val.Text = Globals.BrightnessLeft.ToString();
            label_bR_val.Text = Globals.BrightnessRight.ToString();
            // The track bars accept 0 to 100, so device values outside that range throw. Setting
            // Value in code does not raise Scroll, so these lines send nothing to the device.
            trackBar_L.Value = Globals.BrightnessLeft;
            trackBar_R.Value = Globals.BrightnessRight;
            
            // プリセット名表示
            cb_bright.SelectedIndex = Globals.CurrentPresetNumber; 
        }

        /// <summary>
        /// Both radio buttons of each pair are set explicitly. Any frame rate other than 60 Hz is
        /// shown as 72 Hz.
        /// </summary>
        private void Reflect_HMD_status_system()
        {
            // 画面反映 システム設定--------------------
            if (Globals.System == "controller")
            {
                rb_HMD.Checked = false;
                rb_control.Checked = true;
            }
            else
            {
                rb_HMD.Checked = true;
                rb_control.Checked = false;
            }

            if (Globals.FrameRate == FrameRate._60Hz)
            {
                rb_60hz.Checked = true;
                rb_72hz.Checked = false;
            }
            else
            {
                rb_60hz.Checked = false;
                rb_72hz.Checked = true;
            }

            if (Globals.DirectMode)
            {
                rb_dm_on.Checked = true;
                rb_dm_off.Checked = false;
            }
            else
            {
                rb_dm_on.Checked = false;
                rb_dm_off.Checked = true;
            }
        }

        /// <summary>
        /// Preset index 0 is never written. Selecting it only shows a warning, and either dialog
        /// button just closes it. Any other index is overwritten with the current track bar values
        /// and keeps its existing name, and the write is waited on.
        /// </summary>
        private void Set_HMD_status()
        {
            // 変更した値をHMDに反映する（非選択はNullで変更しない）
            // 輝度値（プリセット番号、プリセット行首、プリセット左右、プリセット名要チェック）
            if (cb_bright.SelectedIndex == 0)
            {
                // プリセット0は動作不可、MessageBox放置（ユーザ側に処理指示委ねる）
                MessageBox.Show(CHANGE_BRIGHT_NONE_MSG, CAUTION,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                
            }
            else
            {
                serialManager.SetPresetAsync(cb_bright.SelectedIndex,
                    new Preset(trackBar_L.Value, trackBar_R.Value, Globals.Preset_name[cb_bright.SelectedIndex])).Wait();
                 
            }            
            return;
        }

        /// <summary>
        /// check_close_status runs first, so the confirmation appears only when a control differs
        /// from the Restores snapshot. Cancel keeps the window open; OK lets it close without
        /// saving.
        /// </summary>
        private void FormClosing_event(object sender, FormClosingEventArgs e)
        {
            //クローズ時の処理
            if (!check_close_status() &&
                MessageBox.Show(CLOSE_WINDOW_MSG, CAUTION,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                // 設定値と表示設定値が異なる　かつ 「キャンセル」の場合、クローズをキャンセル
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Opens a non-modal window showing the device details stored in Globals at load time.
        /// </summary>
        private void button_info_Click(object sender, EventArgs e)
        {
            // デバイス情報を取得

            Information frm = new Information(this);
            frm.ProductName = Globals.ProductName;
            frm.SerialNumber = Globals.SerialNumber;
            frm.LaunchCount = Globals.LaunchCount;
            frm.LightingTime = Globals.LightingTime;
            frm.FirmwareVersion = Globals.FirmwareVersion;
            frm.OcmVersionLeft = Globals.OcmVersionLeft;
            frm.OcmVersionRight = Globals.OcmVersionRight;

            frm.Show();
        }

        /// <summary>
        /// Each user drag sends the new left brightness to the device at once, so changes take
        /// effect before saving.
        /// </summary>
        private void Scroll_L_Bright(object sender, EventArgs e)
        {
            // 輝度表示を修正
            label_bL_val.Text = trackBar_L.Value.ToString();

            // 輝度抑制防止のためHMDに設定（試験評価中はコメントアウトすること）
            serialManager.BrightnessLeft = trackBar_L.Value;
        }

        /// <summary>
        /// Same as the left track bar, for the right eye.
        /// </summary>
        private void Scroll_R_Bright(object sender, EventArgs e)
        {
            // 輝度表示を修正
            label_bR_val.Text = trackBar_R.Value.ToString();

            // 輝度抑制防止のためHMDに設定（試験評価中はコメントアウトすること）
            serialManager.BrightnessRight = trackBar_R.Value;
        }

        /// <summary>
        /// プリセット設定ボタン クリックイベント
        /// </summary>
        private void button_preset_Click(object sender, EventArgs e)
        {
            // プリセット名などを取得
            ReadOnlyCollection<Preset> preset = serialManager.Presets;
            // Presets are re-read so the preset dialog starts from the device's current values,
            // not from earlier edits.
            Globals.Presets = preset.Count;
            for (int i = 0; i < Globals.Presets; i++)
            {
                Globals.Preset_name[i] = preset[i].Name;
                Globals.Preset_left[i] = preset[i].Left;
                Globals.Preset_right[i] = preset[i].Right;
            }

            BrightPreset frm = new BrightPreset(this);
            frm.Preset_Name = Globals.Preset_name;
            frm.Preset_Val_L = Globals.Preset_left;
            // Each pass finds the first null in the left values and writes 0 at that index through
            // the dialog's array.
            if (Array.IndexOf(Globals.Preset_left, null) > -1)
            {
                while (Array.IndexOf(Globals.Preset_left, null) > -1)
                {
                    int index = Array.IndexOf(Globals.Preset_left, null);
                    frm.Preset_Val_L[index] = 0;
                }
            }

            frm.Preset_Val_R = Globals.Preset_right;
            if (Array.IndexOf(Globals.Preset_right, null) > -1)
            {
                while (Array.IndexOf(Globals.Preset_right, null) > -1)
                {
                    int index = Array.IndexOf(Globals.Preset_right, null);
                    frm.Preset_Val_R[index] = 0;
                }
            }

            // The dialog opens modally, so this handler returns only after it closes.
            frm.Presets = Globals.Presets;

            // ダイアログ表示
            _ = frm.ShowDialog(this);
        }

        /// <summary>
        /// Writes presets 1 to Presets-1 back to the device, one waited call at a time. Each uses
        /// the current left and right values from Globals and the name from Preset_Name. Preset 0
        /// is skipped, just as Set_HMD_status skips it. The combo box is then rebuilt from the
        /// device.
        /// </summary>
        public void Preset_Name_SetButton_Click()
        {
            // プリセット保存
            for (int i = 1; i < Globals.Presets; i++)
            {
                serialManager.SetPresetAsync(i,
                    new Preset(Globals.Preset_left[i], Globals.Preset_right[i], Preset_Name[i])).Wait();

            }

            Combobox_Refresh();
        }

        /// <summary>
        /// Reloads all preset and brightness data from the device. The combo box filled here is
        /// cleared and refilled again by Reflect_HMD_status_bright.
        /// </summary>
        private void Combobox_Refresh()
        {
            // 画面反映 comboboxにプリセット名表示
            cb_bright.Items.Clear();

            ReadOnlyCollection<Preset> preset = serialManager.Presets;
            Globals.Presets = preset.Count;
            for (int i = 0; i < Globals.Presets; i++)
            {
                Globals.Preset_name[i] = preset[i].Name;
                Globals.Preset_left[i] = preset[i].Left;
                Globals.Preset_right[i] = preset[i].Right;

                cb_bright.Items.Add(Globals.Preset_name[i]);
            }
            Globals.CurrentPresetNumber = serialManager.CurrentPresetNumber;
            Globals.BrightnessLeft= serialManager.BrightnessLeft;
            Globals.BrightnessRight=serialManager.BrightnessRight;

            //反映
            Reflect_HMD_status_bright();
        }

        /// <summary>
        /// Records the baseline that check_close_status compares against. It runs once at load and
        /// is later updated only by the two save handlers.
        /// </summary>
        private void Set_HMD_restore_status()
        {
            // 初期条件 初回のみ保存
            Restores.r_System = Globals.System;
            Restores.r_FrameRate = Globals.FrameRate;
            Restores.r_DirectMode = Globals.DirectMode;
            Restores.r_CurrentPresetNumber = Globals.CurrentPresetNumber;

            Restores.r_Presets = Globals.Presets;            
            for (int i = 0; i < Globals.Presets; i++)
            {                
                Restores.r_Preset_name[i] = Globals.Preset_name[i];
                Restores.r_Preset_left[i] = Globals.Preset_left[i];
                Restores.r_Preset_right[i] = Globals.Preset_right[i];
            }
            Restores.r_BrightnessLeft = Globals.BrightnessLeft;
            Restores.r_BrightnessRight = Globals.BrightnessRight;

        }

        /// <summary>
        /// Applies frame rate and direct mode to the device. It changes the device class only when
        /// the selected system differs from the current one, then refreshes the Restores snapshot.
        /// The form's top-level controls are locked until the completion message is closed.
        /// </summary>
        private void button_save_sys_Click(object sender, EventArgs e)
        {
            // 輝度設定確認ダイアログ表示
            if (MessageBox.Show(CHANGE_SAVE_MSG, SAVE,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // 画面上のコントロールをロック
                foreach (Control control in Controls)
                {
                    // The form directly holds the tab control and the menu strip, so disabling
                    // them disables every control inside.
                    control.Enabled = false;
                }

                try
                {
                    // 値変更
                    FrameRate selectedFrameRate = (rb_60hz.Checked) ? FrameRate._60Hz : FrameRate._72Hz;
                    bool selectedDirectMode = rb_dm_on.Checked;

                    // The two settings are sent at the same time and both must finish before the
                    // device class is handled.
                    Task task1 = serialManager.SetFrameRateAsync(selectedFrameRate);
                    Task task2 = serialManager.SetDirectModeAsync(selectedDirectMode);
                    Task.WaitAll(task1, task2);

                    // statusフラグをセット。変更がなければ、空振ります。
                    string selectedSystem = (rb_HMD.Checked) ? "HMD" : "controller";

                    // Systemを切替えなければ、SteamVRの再通知処理の必要はありません。
                    if (Globals.System != selectedSystem)
                    {
                        // Lighthouseコンソールが見つからないとエラー終了
                        if (!File.Exists(lighthouseConsole))
                        {
                            ErrorExit(ErrorCode.SteamVrWasNotFound);
                        }

                        // systemを変更する
                        bool restartSteamVr = false;
                        // restartSteamVr is false, so the reboot below always follows a device class
                        // change.
                        var changeSystemTask = ChangeDataDeviceClass(lighthouseConsole, restartSteamVr);
                        changeSystemTask.Wait(); //Taskが完了するまで待つ
                        DeviceClass deviceClassOut = changeSystemTask.Result.deviceClassOut;
                        // The class reported after the change, not the radio button, decides the new
                        // system value.
                        Globals.System = (deviceClassOut == DeviceClass.CONTROLLER) ? "controller" : "HMD";

                        // デバイスを再起動して変更を通知する。
                        if (!restartSteamVr)
                        {
                            DeviceReboot(lighthouseConsole).Wait();
                        }
                    }

                    //画面戻し用更新（初期条件保証用）
                    Restores.r_System = Globals.System;
                    // Frame rate and direct mode are read back from the device, so the snapshot holds
                    // what the device accepted.
                    Globals.FrameRate = serialManager.FrameRate;
                    Globals.DirectMode = serialManager.DirectMode;
                    Restores.r_FrameRate = Globals.FrameRate;
                    Restores.r_DirectMode = Globals.DirectMode;

                    // ダイアログ表示
                    _ = MessageBox.Show(SAVE_COMP_MSG, COMPLETE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    // 画面上のコントロールのロックを解除
                    foreach (Control control in Controls)
                    {
                        control.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Discards brightness edits after confirmation.
        /// </summary>
        private void button_restore_Click(object sender, EventArgs e)
        {
            // 輝度関係破棄設定確認ダイアログ表示
            if (MessageBox.Show(DISCARD_MSG, DISCARD_SETTING,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                Discard_Status_Bright();
            }

        }

        /// <summary>
        /// Discards system edits after confirmation.
        /// </summary>
        private void button_restore_sys_Click(object sender, EventArgs e)
        {
            // システム関係破棄設定確認ダイアログ表示
            if (MessageBox.Show(DISCARD_MSG, DISCARD_SETTING,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                Discard_Status_System();
            }
        }

        /// <summary>
        /// Runs on user selection and also whenever code sets SelectedIndex, as in
        /// Reflect_HMD_status_bright.
        /// </summary>
        private void cb_bright_SelectedIndexChanged(object sender, EventArgs e)
        {
            // プリセットを反映して、設定した輝度をすぐに適用する
            // 輝度抑制防止のためHMDに設定（試験評価中はコメントアウトすること）
            int number = cb_bright.SelectedIndex;
            // The index is -1 after the items are cleared or when nothing is selected; the arrays
            // are not indexed then.
            if (number < 0)
            {
                return;
            }

            // 輝度表示を設定に従って変更
            label_bL_val.Text = Globals.Preset_left[number].ToString();
            label_bR_val.Text = Globals.Preset_right[number].ToString();
            label_bL_val.Refresh();
            label_bR_val.Refresh();

            // スクロールバーを設定に従って変更
            trackBar_L.Value = Globals.Preset_left[number];
            trackBar_R.Value = Globals.Preset_right[number];

            // 左右をHMDに指定
            serialManager.SetCurrentPresetAsync(number).Wait();
        }

        /// <summary>
        /// Returns true only when all six controls match Restores. For example, with a snapshot of
        /// preset 2 and left brightness 40, dragging the left bar to 45 returns false and closing
        /// asks first.
        /// </summary>
        private bool check_close_status()
        {
            // 終了時の確認　初期輝度設定と輝度設定が変わっていなければ true が変わればfalseを返す

            if (Restores.r_CurrentPresetNumber != cb_bright.SelectedIndex ||
                Restores.r_BrightnessLeft != trackBar_L.Value ||
                Restores.r_BrightnessRight != trackBar_R.Value)
            {
                return false;
            }

            string selectedSystem = (rb_HMD.Checked) ? "HMD" : "controller";
            FrameRate selectedFrameRate = (rb_60hz.Checked) ? FrameRate._60Hz : FrameRate._72Hz;
            bool selectedDirectMode = rb_dm_on.Checked;
            if (selectedSystem != Restores.r_System ||
                selectedFrameRate != Restores.r_FrameRate ||
                selectedDirectMode != Restores.r_DirectMode)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reloads the preset number, presets and brightness from the device rather than from
        /// Restores. Live brightness changes sent by the scroll handlers therefore appear as the
        /// device now holds them.
        /// </summary>
        private void Discard_Status_Bright()
        {
            // HMD輝度プリセット設定はコントロールでなく、破棄も対象外

            Globals.CurrentPresetNumber = serialManager.CurrentPresetNumber;

            ReadOnlyCollection<Preset> preset = serialManager.Presets;
            Globals.Presets = preset.Count;
            for (int i = 0; i < Globals.Presets; i++)
            {
                Globals.Preset_name[i] = preset[i].Name;
                Globals.Preset_left[i] = preset[i].Left;
                Globals.Preset_right[i] = preset[i].Right;
            }

            Globals.BrightnessLeft = serialManager.BrightnessLeft;
            Globals.BrightnessRight = serialManager.BrightnessRight;

            // 画面反映
            Reflect_HMD_status_bright();
        }

        /// <summary>
        /// Re-reads the device class through the Lighthouse console, and frame rate and direct mode
        /// from the serial manager, then redraws only the system tab.
        /// </summary>
        private void Discard_Status_System()
        {
            // システム設定値の取得
            Task<DeviceResultPack> readTask = DeviceInfo(lighthouseConsole);
            readTask.Wait(); //Taskが完了するまで待つ
            DeviceClass deviceClassOut = readTask.Result.deviceClassOut;
            Globals.System = (deviceClassOut == DeviceClass.CONTROLLER) ? "controller" : "HMD";

            Globals.FrameRate = serialManager.FrameRate;
            Globals.DirectMode = serialManager.DirectMode;

            Reflect_HMD_status_system();
        }

        /// <summary>
        /// Disposes the designer components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from the form's resources. Both track bars run from 0 to 100 with a
        /// step of 1 and ticks every 5. The combo box is a drop-down list, so names cannot be
        /// typed. The handlers for scrolling, buttons, preset selection, Load and FormClosing are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            tab_Brightness = new TabControl();
            tab_Setting = new TabPage();
            label_max_R = new Label();
            label_min_R = new Label();
            trackBar_L = new TrackBar();
            label_max_L = new Label();
            label_min_L = new Label();
            trackBar_R = new TrackBar();
            button_restore_bright = new Button();
            button_save_bright = new Button();
            label1_track_L = new Label();
            label1_track_R = new Label();
            button_preset = new Button();
            panel_bright = new Panel();
            label2 = new Label();
            label1 = new Label();
            label_bR_val = new Label();
            label_bL_val = new Label();
            label_bright = new Label();
            label_bR = new Label();
            label_bL = new Label();
            cb_bright = new ComboBox();
            tab_System = new TabPage();
            button_restore_sys = new Button();
            button_save_sys = new Button();
            button_info = new Button();
            panel_direct = new Panel();
            label_direct = new Label();
            rb_dm_on = new RadioButton();
            rb_dm_off = new RadioButton();
            panel_frame = new Panel();
            label_frame = new Label();
            rb_60hz = new RadioButton();
            rb_72hz = new RadioButton();
            panel_sys = new Panel();
            label_sys = new Label();
            rb_HMD = new RadioButton();
            rb_control = new RadioButton();
            menuStrip1 = new MenuStrip();
            tab_Brightness.SuspendLayout();
            tab_Setting.SuspendLayout();
            ((ISupportInitialize)trackBar_L).BeginInit();
            ((ISupportInitialize)trackBar_R).BeginInit();
            panel_bright.SuspendLayout();
            tab_System.SuspendLayout();
            panel_direct.SuspendLayout();
            panel_frame.SuspendLayout();
            panel_sys.SuspendLayout();
            SuspendLayout();

            // tab_Brightness
            resources.ApplyResources(tab_Brightness, "tab_Brightness");
            tab_Brightness.Controls.Add(tab_Setting);
            tab_Brightness.Controls.Add(tab_System);
            tab_Brightness.Name = "tab_Brightness";
            tab_Brightness.SelectedIndex = 0;

            // tab_Setting
            tab_Setting.Controls.Add(label_max_R);
            tab_Setting.Controls.Add(label_min_R);
            tab_Setting.Controls.Add(trackBar_L);
            tab_Setting.Controls.Add(label_max_L);
            tab_Setting.Controls.Add(label_min_L);
            tab_Setting.Controls.Add(trackBar_R);
            tab_Setting.Controls.Add(button_restore_bright);
            tab_Setting.Controls.Add(button_save_bright);
            tab_Setting.Controls.Add(label1_track_L);
            tab_Setting.Controls.Add(label1_track_R);
            tab_Setting.Controls.Add(button_preset);
            tab_Setting.Controls.Add(panel_bright);
            resources.ApplyResources(tab_Setting, "tab_Setting");
            tab_Setting.Name = "tab_Setting";
            tab_Setting.UseVisualStyleBackColor = true;

            // label_max_R
            resources.ApplyResources(label_max_R, "label_max_R");
            label_max_R.Name = "label_max_R";

            // label_min_R
            resources.ApplyResources(label_min_R, "label_min_R");
            label_min_R.Name = "label_min_R";

            // trackBar_L
            trackBar_L.BackColor = Color.White;
            trackBar_L.LargeChange = 1;
            resources.ApplyResources(trackBar_L, "trackBar_L");
            trackBar_L.Maximum = 100;
            trackBar_L.Name = "trackBar_L";
            trackBar_L.TickFrequency = 5;
            trackBar_L.TickStyle = TickStyle.Both;
            trackBar_L.Scroll += new EventHandler(Scroll_L_Bright);

            // label_max_L
            resources.ApplyResources(label_max_L, "label_max_L");
            label_max_L.Name = "label_max_L";

            // label_min_L
            resources.ApplyResources(label_min_L, "label_min_L");
            label_min_L.Name = "label_min_L";

            // trackBar_R
            trackBar_R.BackColor = SystemColors.Window;
            trackBar_R.LargeChange = 1;
            resources.ApplyResources(trackBar_R, "trackBar_R");
            trackBar_R.Maximum = 100;
            trackBar_R.Name = "trackBar_R";
            trackBar_R.TickFrequency = 5;
            trackBar_R.TickStyle = TickStyle.Both;
            trackBar_R.Scroll += new EventHandler(Scroll_R_Bright);

            // button_restore_bright
            resources.ApplyResources(button_restore_bright, "button_restore_bright");
            button_restore_bright.Name = "button_restore_bright";
            button_restore_bright.UseVisualStyleBackColor = true;
            button_restore_bright.Click += new EventHandler(button_restore_Click);

            // button_save_bright
            resources.ApplyResources(button_save_bright, "button_save_bright");
            button_save_bright.Name = "button_save_bright";
            button_save_bright.UseVisualStyleBackColor = true;
            button_save_bright.Click += new EventHandler(button_save_Click);

            // label1_track_L
            resources.ApplyResources(label1_track_L, "label1_track_L");
            label1_track_L.Name = "label1_track_L";

            // label1_track_R
            resources.ApplyResources(label1_track_R, "label1_track_R");
            label1_track_R.Name = "label1_track_R";

            // button_preset
            resources.ApplyResources(button_preset, "button_preset");
            button_preset.Name = "button_preset";
            button_preset.Text = PRESET_SETTING;
            button_preset.UseVisualStyleBackColor = true;
            button_preset.Click += new EventHandler(button_preset_Click);

            // panel_bright
            panel_bright.BorderStyle = BorderStyle.FixedSingle;
            panel_bright.Controls.Add(label2);
            panel_bright.Controls.Add(label1);
            panel_bright.Controls.Add(label_bR_val);
            panel_bright.Controls.Add(label_bL_val);
            panel_bright.Controls.Add(label_bright);
            panel_bright.Controls.Add(label_bR);
            panel_bright.Controls.Add(label_bL);
            panel_bright.Controls.Add(cb_bright);
            resources.ApplyResources(panel_bright, "panel_bright");
            panel_bright.Name = "panel_bright";

            // label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            // label_bR_val
            resources.ApplyResources(label_bR_val, "label_bR_val");
            label_bR_val.Name = "label_bR_val";

            // label_bL_val
            resources.ApplyResources(label_bL_val, "label_bL_val");
            label_bL_val.Name = "label_bL_val";

            // label_bright
            resources.ApplyResources(label_bright, "label_bright");
            label_bright.Name = "label_bright";

            // label_bR
            resources.ApplyResources(label_bR, "label_bR");
            label_bR.Name = "label_bR";

            // label_bL
            resources.ApplyResources(label_bL, "label_bL");
            label_bL.Name = "label_bL";

            // cb_bright
            cb_bright.BackColor = Color.White;
            cb_bright.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_bright.FormattingEnabled = true;
            resources.ApplyResources(cb_bright, "cb_bright");
            cb_bright.Name = "cb_bright";
            cb_bright.SelectedIndexChanged += new EventHandler(cb_bright_SelectedIndexChanged);

            // tab_System
            tab_System.Controls.Add(button_restore_sys);
            tab_System.Controls.Add(button_save_sys);
            tab_System.Controls.Add(button_info);
            tab_System.Controls.Add(panel_direct);
            tab_System.Controls.Add(panel_frame);
            tab_System.Controls.Add(panel_sys);
            resources.ApplyResources(tab_System, "tab_System");
            tab_System.Name = "tab_System";
            tab_System.UseVisualStyleBackColor = true;

            // button_restore_sys
            resources.ApplyResources(button_restore_sys, "button_restore_sys");
            button_restore_sys.Name = "button_restore_sys";
            button_restore_sys.UseVisualStyleBackColor = true;
            button_restore_sys.Click += new EventHandler(button_restore_sys_Click);

            // button_save_sys
            resources.ApplyResources(button_save_sys, "button_save_sys");
            button_save_sys.Name = "button_save_sys";
            button_save_sys.UseVisualStyleBackColor = true;
            button_save_sys.Click += new EventHandler(button_save_sys_Click);

            // button_info
            resources.ApplyResources(button_info, "button_info");
            button_info.Name = "button_info";
            button_info.UseVisualStyleBackColor = true;
            button_info.Click += new EventHandler(button_info_Click);
            button_info.Text = INFO;

            // panel_direct
            panel_direct.BorderStyle = BorderStyle.FixedSingle;
            panel_direct.Controls.Add(label_direct);
            panel_direct.Controls.Add(rb_dm_on);
            panel_direct.Controls.Add(rb_dm_off);
            resources.ApplyResources(panel_direct, "panel_direct");
            panel_direct.Name = "panel_direct";

            // label_direct
            resources.ApplyResources(label_direct, "label_direct");
            label_direct.Name = "label_direct";

            // rb_dm_on
            resources.ApplyResources(rb_dm_on, "rb_dm_on");
            rb_dm_on.Name = "rb_dm_on";
            rb_dm_on.UseVisualStyleBackColor = true;

            // rb_dm_off
            resources.ApplyResources(rb_dm_off, "rb_dm_off");
            rb_dm_off.Name = "rb_dm_off";
            rb_dm_off.UseVisualStyleBackColor = true;

            // panel_frame
            panel_frame.BorderStyle = BorderStyle.FixedSingle;
            panel_frame.Controls.Add(label_frame);
            panel_frame.Controls.Add(rb_60hz);
            panel_frame.Controls.Add(rb_72hz);
            resources.ApplyResources(panel_frame, "panel_frame");
            panel_frame.Name = "panel_frame";

            // label_frame
            resources.ApplyResources(label_frame, "label_frame");
            label_frame.Name = "label_frame";
            label_frame.Text = PANEL;

            // rb_60hz
            resources.ApplyResources(rb_60hz, "rb_60hz");
            rb_60hz.Name = "rb_60hz";
            rb_60hz.UseVisualStyleBackColor = true;

            // rb_72hz
            resources.ApplyResources(rb_72hz, "rb_72hz");
            rb_72hz.Name = "rb_72hz";
            rb_72hz.UseVisualStyleBackColor = true;

            // panel_sys
            panel_sys.BackColor = Color.Transparent;
            panel_sys.BorderStyle = BorderStyle.FixedSingle;
            panel_sys.Controls.Add(label_sys);
            panel_sys.Controls.Add(rb_HMD);
            panel_sys.Controls.Add(rb_control);
            resources.ApplyResources(panel_sys, "panel_sys");
            panel_sys.Name = "panel_sys";

            // label_sys
            resources.ApplyResources(label_sys, "label_sys");
            label_sys.Name = "label_sys";

            // rb_HMD
            resources.ApplyResources(rb_HMD, "rb_HMD");
            rb_HMD.Name = "rb_HMD";
            rb_HMD.UseVisualStyleBackColor = true;

            // rb_control
            resources.ApplyResources(rb_control, "rb_control");
            rb_control.Name = "rb_control";
            rb_control.UseVisualStyleBackColor = true;

            // menuStrip1
            resources.ApplyResources(menuStrip1, "menuStrip1");
            menuStrip1.Name = "menuStrip1";

            // MainForm
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tab_Brightness);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "MainForm";
            FormClosing += new FormClosingEventHandler(FormClosing_event);
            Load += new EventHandler(MainForm_Load);
            tab_Brightness.ResumeLayout(false);
            tab_Setting.ResumeLayout(false);
            tab_Setting.PerformLayout();
            ((ISupportInitialize)trackBar_L).EndInit();
            ((ISupportInitialize)trackBar_R).EndInit();
            panel_bright.ResumeLayout(false);
            panel_bright.PerformLayout();
            tab_System.ResumeLayout(false);
            panel_direct.ResumeLayout(false);
            panel_direct.PerformLayout();
            panel_frame.ResumeLayout(false);
            panel_frame.PerformLayout();
            panel_sys.ResumeLayout(false);
            panel_sys.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
