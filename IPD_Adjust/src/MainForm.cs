/*
 * Holds the window that reads the driver's default IPD, the step size and the runtime's current
 * IPD offset once at start. On each tick after that, it recomputes the IPD actually in use from
 * the eye-to-head transforms and drains the runtime event queue. The plus, minus and reset buttons
 * change targetOffsetIpd and write it to the runtime's steamvr ipdOffset setting, followed by a
 * sync. IPDInfoinit must run once, after the form has loaded, before UpdateSetting is called
 * repeatedly, because MainForm_Load zeroes the same fields. defaultIpd, ipdStepMeters and
 * targetOffsetIpd are shared by all of these paths.
 */
using Valve.VR;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace IPD_Adjust
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// When false, success traces and button traces are skipped, but error traces, the
        /// IPD-change trace and the default-event trace are written regardless.
        /// </summary>
        private bool enableLog = false;

        /// <summary>
        /// Settings section of the headset driver that holds the two keys below; the code treats
        /// both values as meters and multiplies by 1000 for display.
        /// </summary>
        private const string DRIVER_SETTING_SECTION_NAME = "driver_HMD-VS1W";
        private const string DRIVER_SETTING_NAME_IPD = "ipd";
        private const string DRIVER_SETTING_NAME_IPD_STEP_METERS = "ipdStepMeters";

        /// <summary>
        /// Default IPD in meters from the driver settings; the measured IPD minus this value gives
        /// the offset.
        /// </summary>
        private float defaultIpd = 0.0f;
        /// <summary>
        /// Offset in meters that the buttons adjust and SendTargetIpd writes. IPDInfoUpdate
        /// overwrites it every tick with measured IPD minus defaultIpd, so each button press steps
        /// from the latest measurement.
        /// </summary>
        private float targetOffsetIpd = 0.0f;
        private float ipdStepMeters = 0.0f;
        /// <summary>
        /// Never assigned, so it keeps the default value with every element zero; an eye transform
        /// equal to it is treated as unreadable.
        /// </summary>
        private readonly HmdMatrix34_t zeroHmdMatrix34;

        public MainForm()
        {
            // MaximizeBox starts true, so negating it turns the maximize box off; together with
            // the fixed border, the window can't be resized.
            MaximizeBox = !MaximizeBox;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Load fires when the form is first shown, so these resets run before Program calls
            // IPDInfoinit and can't wipe the values it reads.
            defaultIpd = 0.0f;
            targetOffsetIpd = 0.0f;
            ipdStepMeters = 0.0f;
            // The silver back color matches the form background behind the stretched images; the
            // hover handlers below swap these images.
            button_minus.BackColor = Color.Silver;
            button_minus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.left;
            button_plus.BackColor = Color.Silver;
            button_plus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.right;
            button_reset.BackColor = Color.Silver;
            button_reset.BackgroundImage = IPD_Adjust_ex.Properties.Resources.reset;
            button_exit.BackColor = Color.Silver;
            button_exit.BackgroundImage = IPD_Adjust_ex.Properties.Resources.exit;
            // Clearing the active control keeps any button from holding focus at start.
            this.ActiveControl = null;
        }

        public void IPDInfoinit()
        {
            IPDInfoDefault();
        }

        public void UpdateSetting()
        {
            IPDInfoUpdate();
            ProcessEventCheck();
        }

        /// <summary>
        /// Initializes the runtime as a utility application, then reads the default IPD, the step
        /// size and the current offset. Each read reuses one error variable and reports its own
        /// failure with a trace and a dialog, but a failure doesn't stop the next read. Without a
        /// headset, the labels stay at 0.0 mm and the adjust buttons are disabled.
        /// </summary>
        private void IPDInfoDefault()
        {
            EVRInitError eError = EVRInitError.None;
            OpenVR.Init(ref eError, EVRApplicationType.VRApplication_Utility);
            // The F1 format shows 0 as 0.0 mm until real values arrive.
            int distanceValue = 0;
            label_value.Text = $"{distanceValue:F1} mm";
            label_defaultIpd.Text = $"{distanceValue:F1} mm";
            label_difference.Text = $"{distanceValue:F1} mm";
            if (OpenVR.IsHmdPresent() && OpenVR.System != null)
            {
                EVRSettingsError steamVrSettingsError = EVRSettingsError.None;
                defaultIpd = OpenVR.Settings.GetFloat(DRIVER_SETTING_SECTION_NAME, DRIVER_SETTING_NAME_IPD, ref steamVrSettingsError);
                if(steamVrSettingsError == EVRSettingsError.None)
                {
                    Trace.WriteLine("PTS IPD Default Value " + defaultIpd);
                }
                else
                {
                    Trace.WriteLine("PTS IPD Setting Error " + steamVrSettingsError);
                    MessageBox.Show("PTS IPD Setting Error " + steamVrSettingsError, IPD_Adjust_ex.Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
                ipdStepMeters = OpenVR.Settings.GetFloat(DRIVER_SETTING_SECTION_NAME, DRIVER_SETTING_NAME_IPD_STEP_METERS, ref steamVrSettingsError);
                if (steamVrSettingsError == EVRSettingsError.None)
                {
                    Trace.WriteLine("PTS IPD Step Meters Value " + ipdStepMeters);
                }
                else
                {
                    Trace.WriteLine("PTS IPD Step Meters Setting Error " + steamVrSettingsError);
                    MessageBox.Show("PTS IPD Step Meters Setting Error " + steamVrSettingsError, IPD_Adjust_ex.Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
               targetOffsetIpd = OpenVR.Settings.GetFloat("steamvr", "ipdOffset", ref steamVrSettingsError);
                if (steamVrSettingsError == EVRSettingsError.None)
                {
                    Trace.WriteLine("Steam IPD OffsetValue " + targetOffsetIpd);
                    // Settings are in meters, so multiplying by 1000 gives mm; for example, an
                    // offset of 0.0015 shows as 1.5 mm.
                    label_value.Text = $"{(targetOffsetIpd * 1000):F1} mm";
                    label_defaultIpd.Text = $"{(defaultIpd * 1000):F1} mm";
                    label_offsetvalue.Text = $"{(targetOffsetIpd * 1000):F1} mm";
                    // The step label is hidden in the designer, so this value only appears if that
                    // label is made visible.
                    label_difference.Text = $"{(ipdStepMeters * 1000):F1} mm";
                }
                else
                {
                    Trace.WriteLine("Steam IPD OffsetValue Setting Error " + steamVrSettingsError);
                    MessageBox.Show("Steam IPD OffsetValue Setting Error " + steamVrSettingsError, IPD_Adjust_ex.Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
             }
            else
            {
                // Only check_IPD_value re-enables these buttons, and it runs only while a headset
                // is present.
                button_reset.Enabled = false;
                button_plus.Enabled = false;
                button_minus.Enabled = false;
                return;
            }
        }
        /// <summary>
        /// Runs every tick: measures the IPD from both eye-to-head transforms, resets
        /// targetOffsetIpd to match, and refreshes the value and offset labels with clamped display
        /// values.
        /// </summary>
        private void IPDInfoUpdate()
        {
            if (OpenVR.IsHmdPresent() && OpenVR.System != null)
            {
                var matrixL = OpenVR.System.GetEyeToHeadTransform(EVREye.Eye_Left);
                var matrixR = OpenVR.System.GetEyeToHeadTransform(EVREye.Eye_Right);
                if (!matrixL.Equals(zeroHmdMatrix34) && !matrixR.Equals(zeroHmdMatrix34))
                {
                    // EyeToHeadTransform is also signed for left and right eye separately, so make sure
                    // to do the same in order to retrieve IPD.  If EyeToHeadTransform appears mirrored,
                    // the IPD will be negative.
                    float ipdValue = Math.Abs(matrixL.m3) + matrixR.m3;
                    // m3 is the X translation of the 3x4 transform. For example, left m3 -0.032
                    // and right m3 0.032 give 0.064 m; with defaultIpd 0.063, the offset becomes
                    // 0.001 m.
                    targetOffsetIpd = ipdValue - defaultIpd;
                    Trace.WriteLine("GetEyeToHead IPD Value L: " + matrixL.m3 + " R:" + matrixR.m3 + " = " + ipdValue);

                    // Clamping also enables or disables the plus and minus buttons at the 55 mm
                    // and 75 mm limits.
                    float distanceValue = check_IPD_value(ipdValue * 1000);
                    label_value.Text = $"{distanceValue:F1} mm";

                    // Only the displayed offset is clamped; targetOffsetIpd keeps the unclamped
                    // value.
                    float offsetValue = check_Offset_value(((ipdValue - defaultIpd) * 1000));
                    label_offsetvalue.Text = $"{offsetValue:F1} mm";
                }
                else
                {
                    label_value.Text = string.Empty;
                    label_offsetvalue.Text = string.Empty;

                    // The modal dialog blocks the update loop; dismissing it closes the form,
                    // which ends the loop in Program.
                    if (MessageBox.Show(IPD_Adjust_ex.Properties.Resources.CANNOTREAD + "\n" +
                        IPD_Adjust_ex.Properties.Resources.RECONNECT, IPD_Adjust_ex.Properties.Resources.WARNING,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes targetOffsetIpd to the runtime's steamvr ipdOffset setting, then forces a
        /// settings sync. A failed write skips the sync, and either failure produces a trace and an
        /// error dialog.
        /// </summary>
        private void SendTargetIpd()
        {
            EVRSettingsError steamVrSettingsError = EVRSettingsError.None;
            OpenVR.Settings.SetFloat("steamvr", "ipdOffset", targetOffsetIpd, ref steamVrSettingsError);
            if (steamVrSettingsError == EVRSettingsError.None)
            {
                if (enableLog)
                {
                    Trace.WriteLine("PTS IPD Offset Setting Write OK " + targetOffsetIpd);
                }
                OpenVR.Settings.Sync(true, ref steamVrSettingsError);
                
                if (steamVrSettingsError == EVRSettingsError.None)
                {
                    if (enableLog)
                    {
                        Trace.WriteLine("Setting Sync Ok");
                    }
                }
                else
                {
                    Trace.WriteLine("Setting Sync Error " + steamVrSettingsError);
                    MessageBox.Show("Setting Sync Error " + steamVrSettingsError, IPD_Adjust_ex.Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
            }
            else
            {
                Trace.WriteLine("PTS IPD Offset Setting Write Error " + steamVrSettingsError + " " + targetOffsetIpd);
                MessageBox.Show("PTS IPD Offset Setting Write Error " + steamVrSettingsError +" " + targetOffsetIpd, IPD_Adjust_ex.Properties.Resources.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Drains every queued runtime event each tick so the queue can't build up; events are only
        /// traced, and none changes state.
        /// </summary>
        private void ProcessEventCheck()
        {
            if (OpenVR.IsHmdPresent() && OpenVR.System != null)
            {
                // PollNextEvent needs the marshaled size of VREvent_t to fill the struct.
                uint eventSize = (uint)Marshal.SizeOf(typeof(VREvent_t));
                VREvent_t vrEvent = new VREvent_t();
                while (OpenVR.System.PollNextEvent(ref vrEvent, eventSize))
                {
                    if (enableLog)
                    {
                        Trace.WriteLine("Event idx:" + vrEvent.trackedDeviceIndex + " id: " + vrEvent.eventType + " " + (EVREventType)vrEvent.eventType);
                    }
                    switch ((EVREventType)vrEvent.eventType)
                    {
                        case EVREventType.VREvent_IpdChanged:
                            {
                                Trace.WriteLine("Event HW IPD Change " + vrEvent.data.ipd.ipdMeters);
                            }
                            break;

                        //
                        // Controller
                        //
                        case EVREventType.VREvent_ButtonPress:
                        case EVREventType.VREvent_ButtonUnpress:
                        case EVREventType.VREvent_ButtonTouch:
                        case EVREventType.VREvent_ButtonUntouch:
                            {
                                if (enableLog)
                                {
                                    Trace.WriteLine("Event " + (EVREventType)vrEvent.eventType + " " + vrEvent.data.controller.button);
                                }
                            }
                            break;
                        default:
                            {
                                Trace.WriteLine("Event " + (EVREventType)vrEvent.eventType + " ");
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The new offset is sent at once, but the next tick recomputes it from the eye transforms.
        /// For example, an offset of 0.001 with a step of 0.0005 sends 0.0005.
        /// </summary>
        private void Button_minus_Click(object sender, EventArgs e)
        {
            targetOffsetIpd -= ipdStepMeters;
            SendTargetIpd();
            if (enableLog)
            {
                Trace.WriteLine("OnClickMinus " + targetOffsetIpd);
            }
        }

        private void Button_plus_Click(object sender, EventArgs e)
        {
            // Mirrors the minus handler with the step added; for example, 0.001 becomes 0.0015.
            targetOffsetIpd += ipdStepMeters;
            SendTargetIpd();
            if (enableLog)
            {
                Trace.WriteLine("OnClickPlus " + targetOffsetIpd);
            }
        }

        private void Button_reset_Click(object sender, EventArgs e)
        {
            // By the relation IPDInfoUpdate uses, a zero offset means the measured IPD equals
            // defaultIpd.
            targetOffsetIpd = 0;
            SendTargetIpd();
            if (enableLog)
            {
                Trace.WriteLine("OnClickReset " + targetOffsetIpd);
            }
        }

        private void Button_exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The hover handlers swap images: enter and mouse up show the over image, mouse down shows
        /// the click image, and leave restores the normal one. Mouse up returns to the over image
        /// because the pointer is still on the button.
        /// </summary>
        private void Button_minus_mouseover(object sender, EventArgs e)
        {
            button_minus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.left_over;
        }
        private void Button_minus_mousedown(object sender, EventArgs e)
        {
            button_minus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.left_click;
        }

        private void Button_minus_mouseup(object sender, EventArgs e)
        {
            button_minus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.left_over;
        }
        private void Button_minus_mouseleave(object sender, EventArgs e)
        {
            button_minus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.left;
        }

        private void Button_plus_mouseover(object sender, EventArgs e)
        {
            button_plus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.right_over;
        }
        private void Button_plus_mousedown(object sender, EventArgs e)
        {
            button_plus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.right_click;
        }
        private void Button_plus_mouseup(object sender, EventArgs e)
        {
            button_plus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.right_over;
        }
        private void Button_plus_mouseleave(object sender, EventArgs e)
        {
            button_plus.BackgroundImage = IPD_Adjust_ex.Properties.Resources.right;
        }

        private void Button_reset_mouseover(object sender, EventArgs e)
        {
            button_reset.BackgroundImage = IPD_Adjust_ex.Properties.Resources.reset_over;
        }
        private void Button_reset_mousedown(object sender, EventArgs e)
        {
            button_reset.BackgroundImage = IPD_Adjust_ex.Properties.Resources.reset_click;
        }
        private void Button_reset_mouseup(object sender, EventArgs e)
        {
            button_reset.BackgroundImage = IPD_Adjust_ex.Properties.Resources.reset_over;
        }
        private void Button_reset_mouseleave(object sender, EventArgs e)
        {
            button_reset.BackgroundImage = IPD_Adjust_ex.Properties.Resources.reset;
        }

        private void Button_exit_mouseover(object sender, EventArgs e)
        {
            button_exit.BackgroundImage = IPD_Adjust_ex.Properties.Resources.exit_over;
        }
        private void Button_exit_mousedown(object sender, EventArgs e)
        {
            button_exit.BackgroundImage = IPD_Adjust_ex.Properties.Resources.exit_click;
        }
        private void Button_exit_mouseup(object sender, EventArgs e)
        {
            button_exit.BackgroundImage = IPD_Adjust_ex.Properties.Resources.exit_over;
        }
        private void Button_exit_mouseleave(object sender, EventArgs e)
        {
            button_exit.BackgroundImage = IPD_Adjust_ex.Properties.Resources.exit;
        }

        private void licenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            License license = new License();

            license.Show();
        }

        /// <summary>
        /// Clamps a displayed IPD in mm to the range 55 to 75 and disables the button that points
        /// past a reached limit; inside the range, both buttons are re-enabled. For example, 76.2
        /// returns 75.0 and disables plus.
        /// </summary>
        private float check_IPD_value(float IPD_value)
        {
            //IPD 範囲 最小 →　55 mm // Max → 75 mm
            if (IPD_value >= 75.0f)
            {
                button_plus.Enabled = false;
                return 75.0f;
            }
            else if (IPD_value <= 55.0f)
            {
                button_minus.Enabled = false;
                return 55.0f;
            }
            else
            {
                button_plus.Enabled = true;
                button_minus.Enabled = true;
                return IPD_value;
            }
        }

        /// <summary>
        /// Clamps a displayed offset in mm to the range -9 to 11 without touching any button; for
        /// example, -12.3 returns -9.0 and 4.5 is returned unchanged.
        /// </summary>
        private float check_Offset_value(float Offset_value)
        {
            if (Offset_value >= 11.0f)
            {
                return 11.0f;
            }
            else if (Offset_value <= -9.0f)
            {
                return -9.0f;
            }
            else
            {
                return Offset_value;
            }
        }

    }
}
