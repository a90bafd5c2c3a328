/*
 * Shows one attendance device as a picture plus a radio button captioned with the device name,
 * inside a rounded panel. Callers set DeviceName first and then Model: the Model setter picks the
 * picture for that model and copies DeviceName into the radio button's caption at the same time.
 * Checking or unchecking the radio button by the user raises ChangeValue. SetCheckRDBTN changes
 * the check state without raising it.
 */
using DevComponents.DotNetBar;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using System;
using System.Windows.Forms;

namespace TimeAttendanceUI.UC.Base
{
    public partial class UCDeviceImg : UserControl
    {
        public delegate void HozorEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised with the radio button as sender on every CheckedChanged, so it fires for both
        /// checking and unchecking; handlers should read Checked to tell which.
        /// </summary>
        public event HozorEventHandler ChangeValue;
        /// <summary>
        /// Starts as NP2815, but the setter does not run for this default. Until Model is assigned,
        /// the designer's picture and "NP2815" caption stay shown.
        /// </summary>
        PacketParser.Entities.Attendance.DeviceModelEnumType _Model = DeviceModelEnumType.NP2815;

        public UCDeviceImg()
        {
            InitializeComponent();
        }

        public string DeviceName { get; set; }
        public PacketParser.Entities.Attendance.DeviceModelEnumType Model
        {
            get
            {
                return _Model;
            }
            // Models with no case here keep whatever picture was shown before. Some models share a
            // picture: ETC130 uses the ETC132 image, EN130 uses N1, and NP2000_CSL uses NP587.
            set
            {
                _Model = value;
                switch (_Model)
                {
                    case DeviceModelEnumType.EC160:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.EC160;
                        break;
                    case DeviceModelEnumType.ETC132:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.ETC132;
                        break;
                    case DeviceModelEnumType.N1Hozor:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.N1;
                        break;
                    case DeviceModelEnumType.ETC130:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.ETC132;
                        break;
                    case DeviceModelEnumType.EN130:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.N1;
                        break;
                    case DeviceModelEnumType.NP2815:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP2815;
                        break;
                    case DeviceModelEnumType.NP302:
                        PicBxHozor.Image = WeltaTix.ImageResourceManagement.Device302;
                        break;
                    case DeviceModelEnumType.NP261:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP261;
                        break;
                    case DeviceModelEnumType.NP395:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP395;
                        break;
                    case DeviceModelEnumType.NP587:
                    case DeviceModelEnumType.NP2000_CSL:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP587; 
                        break;
                    case DeviceModelEnumType.ZKTeco:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.ZKTeco;
                        break;
                    case DeviceModelEnumType.NP620:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP620;
                        break;
                    case DeviceModelEnumType.NP255:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP255;
                        break;
                    case DeviceModelEnumType.NP290:
                        PicBxHozor.Image = WeltaTix.ImageResourceManagement.NP290;
                        break;
                    case DeviceModelEnumType.NP550:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP550;
                        break;
                    case DeviceModelEnumType.NP770:
                        PicBxHozor.Image = WeltaTix.ImageResourceManagement.NP770;
                        break;
                    case DeviceModelEnumType.NP756:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP756_;
                        break;
                    case DeviceModelEnumType.NP245:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP245;
                        break;
                    case DeviceModelEnumType.NP761:
                        PicBxHozor.Image = TimeAttendanceUI.Properties.Resources.NP761p;
                        break;

                }
                // The caption is read from DeviceName only here, so setting DeviceName after Model
                // leaves the old caption. A null DeviceName gives an empty caption.
                GetRDBTN.Text = DeviceName;
            }
        }

        private void BtnClick(object sender, EventArgs e)
        {
            // Forwards the caller's own sender and args unchanged, and does nothing when no
            // handler is attached.
            if (ChangeValue != null)
            {
                ChangeValue(sender, e);
            }
        }

        private void RdBtnHozor_CheckedChanged(object sender, EventArgs e)
        {
            if (ChangeValue != null)
            {
                ChangeValue(sender, e);
            }
        }

        public  void SetCheckRDBTN(bool sw ) {
            try
            {
                // Detaching first keeps this programmatic change from reaching ChangeValue, then
                // reattaching restores user-driven events. For example, SetCheckRDBTN(false)
                // clears the button silently.
                GetRDBTN.CheckedChanged -= RdBtnHozor_CheckedChanged;
                GetRDBTN.Checked = sw;
                GetRDBTN.CheckedChanged += RdBtnHozor_CheckedChanged;
            }
            catch (Exception ex)
            {
                // Exceptions are passed to StartLog and not rethrown. If the assignment throws,
                // the handler stays detached, since the reattach line is skipped.
                ex.StartLog();
            }
            
        }
        /// <summary>
        /// Assigned once in InitializeComponent. The private setter keeps outside code from
        /// swapping the control, though callers can still change its properties directly.
        /// </summary>
        public RadioButton GetRDBTN { get; private set; }
    }
}
