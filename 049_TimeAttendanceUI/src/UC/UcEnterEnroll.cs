/*
 * Hosts the enrollment buttons for one device and person. The face, palm and ten finger buttons
 * each route through Scan, which validates the hardware code in the text box, asks a Sybenix
 * device to start enrollment for that code, then reports the outcome. On success it raises
 * ScanCompleted with the device id, code, scan type and finger number, appends the code to the
 * button text and turns the button green. On failure it shows the collected errors and turns the
 * button pink. Load must run before the finger buttons work, because it assigns their Tag numbers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDevices.IxvaTec;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceDAL.Dal.DALNENORPerson;


namespace TimeAttendanceUI.UC
{
    public partial class UcEnterEnroll : UserControl
    {
       

        #region فیلدها و خواص
        private readonly int _deviceId;
        private readonly Person _person;
        /// <summary>
        /// May be null. Load then shows a fallback name, and ScanDirectlyFromDevice returns an
        /// error instead of scanning, so RaiseScanCompleted is never reached with a null device.
        /// </summary>
        private readonly DeviceInfo _deviceInfo;
        public string ContextGuid { get; }

        /// <summary>
        /// کد سخت‌افزاری واردشده؛ در صورت نامعتبر بودن -> 1
        /// </summary>
        public int HardwareCode
        {
            // Reading the property also rewrites the box: the text is trimmed and written back,
            // and anything that does not parse to at least 1 is replaced by "1". For example, "  7
            // " returns 7 and leaves "7", while "0" or "abc" returns 1.
            get
            {
                TbxHardwareCode.Text = TbxHardwareCode.Text.Trim();
                if (int.TryParse(TbxHardwareCode.Text, out var code) && code >= 1)
                    return code;
                TbxHardwareCode.Text = "1";
                return 1;
            }
            
        }

        // رویدادی که پس از اسکن موفق رخ می‌دهد
        public event EventHandler<ScanEventArgs> ScanCompleted;
        #endregion

        /// <summary>
        /// Only stores state and seeds the text box; setup that depends on the device waits for the
        /// Load handler.
        /// </summary>
        public UcEnterEnroll(string contextGuid, DeviceInfo device, Person person, int hardwareCode)
        {
          
            InitializeComponent();
            _deviceInfo = device;
            _person = person;
            ContextGuid = contextGuid;
            TbxHardwareCode.Text = hardwareCode.ToString();
        }

        #region Events
        private void UcEnterEnroll_Load(object sender, EventArgs e)
        {
            try
            {
                LblDeviceName.Text = _deviceInfo?.DeviceName ?? "نامشخص";


                // A null device also lands here, since the null-propagated model is not equal to
                // Hw_9. All scan buttons are then disabled and the status label is shown.
                if (_deviceInfo?.Model != PacketParser.Entities.Attendance.DeviceModelEnumType.Hw_9)
                {
                    panel1.Enabled = false;
                    LblStatuse.Visible = true;
                }

                // Tag کردن دکمه‌ها (شماره خود دکمه)
                BtnFp1.Tag = 1;
                BtnFp2.Tag = 2;
                BtnFp3.Tag = 3;
                BtnFp4.Tag = 4;
                BtnFp5.Tag = 5;
                BtnFp6.Tag = 6;
                BtnFp7.Tag = 7;
                BtnFp8.Tag = 8;
                BtnFp9.Tag = 9;
                BtnFp10.Tag = 10;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnFinger_Click(object sender, EventArgs e)
        {
            try
            {
                var btn = sender as Button;
                // The pattern match needs the int Tag set in Load, and a button without it is
                // ignored without any message. Tag 3 on BtnFp3 becomes finger number 3.
                if (btn?.Tag is int fingerNumber)
                {

                    Scan(EnrollScanType.Finger, btn, fingerNumber);

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnFace_Click(object sender, EventArgs e)
        {
            try
            {
                // Face and palm pass no finger index, so the event reports finger number 0 for
                // them.
                Scan(EnrollScanType.Face, BtnFace);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnPalm_Click(object sender, EventArgs e)
        {
            try
            {
                Scan(EnrollScanType.Palm, BtnPalm);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private bool TryGetHardwareCode(out int hardwareCode)
        {
            // TryParse overwrites this initial 1. A failed parse leaves 0 and a parsed value below
            // 1 stays as parsed, so callers must ignore the out value when false is returned.
            hardwareCode = 1;
            try
            {
                if (!int.TryParse(TbxHardwareCode.Text.Trim(), out hardwareCode) || hardwareCode < 1)
                {
                    FMessageBox.Show("لطفاً یک کد سخت‌افزاری عددی معتبر وارد کنید", "خطا",
                        FMessageBox.FMessageBoxButtons.OK, FMessageBox.FMessageBoxIcon.Warning);
                    TbxHardwareCode.Text = "1";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        
        }

        private static void ShowErrors(ReturnedSaveFuncInfo res)
        {
            try
            {
                var sb = new StringBuilder();
                // Each error goes on its own line of a single message box.
                foreach (var error in res.Errors) sb.AppendLine(error.ToString());
                FMessageBox.Show(sb.ToString(), "خطا", FMessageBox.FMessageBoxButtons.OK, FMessageBox.FMessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static void SetButtonError(Button btn)
        {
            try
            {
                btn.BackColor = Color.LightPink;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static void SetButtonSuccess(Button btn, int hardwareCode)
        {
            try
            {
                // The check stops repeated successes with the same code from stacking duplicate
                // lines. A different code adds another line, so scanning with 5 and then 6 leaves
                // both marks.
                if (!btn.Text.Contains($"کد {hardwareCode} ✔"))
                    btn.Text += $"\r\nکد {hardwareCode} ✔";

                btn.BackColor = Color.LightGreen;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region اسکن مستقیم از دستگاه (فقط برای Sybenix)

        private ReturnedSaveFuncInfo ScanDirectlyFromDevice(EnrollScanType scanType, int fingerNumber)
        {
            var res = new ReturnedSaveFuncInfo();
            clsSybenix sybenix = null;

            try
            {
                if (_deviceInfo == null)
                    return res.AddError("اطلاعات دستگاه معتبر نیست");

                // Face and palm map to fixed codes and fingers become zero-based, so finger 1
                // becomes 0 and finger 10 becomes 9. A finger number of 0 gives -1 and is rejected
                // below.
                int userKind = scanType switch
                {
                    EnrollScanType.Face => 12,
                    EnrollScanType.Palm => 13,
                    EnrollScanType.Finger => fingerNumber - 1,
                    _ => -1
                };

                if (userKind < 0) return res.AddError("نوع اسکن نامعتبر است");

                // Non-Sybenix devices get an empty result with no error, so Scan treats them as a
                // success, raises ScanCompleted and marks the button green without talking to any
                // device.
                if (_deviceInfo.TypeDeviceManufacture != PacketParser.Entities.Attendance.DeviceManufacture.Sybenix)
                    return res;

                sybenix = CreateSybenix();
                // A failed connection still passes through the finally block, so the object is
                // disconnected even though it never connected.
                if (!sybenix.Conected)
                    return res.AddError($"ارتباط با دستگاه {_deviceInfo.DeviceName} برقرار نشد");

                // نام کاربر موقت
                var nameResult = sybenix.SetUserName(HardwareCode, $"user{userKind}");
                // A naming failure stops the scan before enrollment starts and copies its errors
                // into the result.
                if (nameResult.HasError)
                    return res.AddReturnedValue(nameResult, ReturnedState.Bug);

                // HardwareCode is read again through the property, which may rewrite the text box.
                // Scan already checked that the trimmed text parses to at least 1, so the property
                // yields that same value.
                int ret = sybenix.EnterEnroll(HardwareCode.ToString(), userKind, 0);

                //نمایش نتایج برگشتی 
                if (ret == 1)
                {
                    return res;
                }
                // Any return code other than 1 is turned into text by the device class and
                // reported as the error.
                return res.AddError(sybenix.GetResultMessage(ret));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "ScanDirectlyFromDevice");
                // Exceptions, including a non-numeric CommunicationPass from CreateSybenix, become
                // an error entry, so Scan shows them in a message box instead of throwing.
                return res.AddError(ex.Message);
            }
            finally
            {
                // Runs on every exit, including the early returns after creation. Before
                // CreateSybenix, sybenix is still null and nothing is disconnected. A failing
                // disconnect is only logged, so it never replaces the returned result.
                try { sybenix?.Disconnect(); } catch (Exception ex) { Log.Error(ex, "Sybenix disconnect failed"); }
            }
        }

        private clsSybenix CreateSybenix()
        {
            // USB devices need only the context and device number. Other transfer modes also pass
            // the parsed communication password, the IP and the TCP port.
            return _deviceInfo.TransferMode == TypeConnection.Usb
                ? new clsSybenix(ContextGuid, (int)_deviceInfo.DeviceNo)
                : new clsSybenix(ContextGuid, (int)_deviceInfo.DeviceNo,
                    int.Parse(_deviceInfo.CommunicationPass), _deviceInfo.Ip, _deviceInfo.TcpPort, false);
        }

        #endregion

        // ارسال رویداد با کد سخت‌افزاری به کنترل پدر
        private void RaiseScanCompleted(EnrollScanType scanType, int fingerIndex, int hardwareCode)
        {
            // With no subscribers the null-conditional call does nothing, and Scan still turns the
            // button green.
            ScanCompleted?.Invoke(this, new ScanEventArgs(_deviceInfo.Id, hardwareCode, scanType, fingerIndex));
        }

        private void Scan(EnrollScanType scanType, Button btn, int fingerIndex = 0)
        {
            try
            {
                // خواندن کد سخت‌افزاری از کاربر
                if (!TryGetHardwareCode(out int hardwareCode))
                    return; // اگر کد نامعتبر بود، خارج شو

                // The device step runs only after the code is valid, and the event fires only when
                // this step reports no errors.
                var result = ScanDirectlyFromDevice(scanType, fingerIndex);
                if (result?.HasError == true)
                {
                    ShowErrors(result);
                    SetButtonError(btn);
                    return;
                }

                // ارسال کد سخت‌افزاری به کنترل پدر
                RaiseScanCompleted(scanType, fingerIndex, hardwareCode);

                // Coloring comes after the event, so a subscriber that throws skips it; the catch
                // below logs that exception.
                SetButtonSuccess(btn, hardwareCode);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Scan failed");
            }
        }
    }

    /// <summary>
    /// Immutable data handed to ScanCompleted subscribers. FingerNumber is 1 to 10 for the finger
    /// buttons and 0 for face and palm.
    /// </summary>
    public class ScanEventArgs : EventArgs
    {
        public int DeviceId { get; }
        public int HardwareCode { get; }
        public EnrollScanType ScanType { get; }
        public int FingerNumber { get; }

        public ScanEventArgs(int deviceId, int hardwareCode, EnrollScanType scanType, int fingerNumber)
        {
            DeviceId = deviceId;
            HardwareCode = hardwareCode;
            ScanType = scanType;
            FingerNumber = fingerNumber;
        }
    }
}
