/*
 * Holds two hardware-code button handlers for the personnel form. One opens a dialog to define a
 * new code for the current person, but only once that person has been saved, and then reloads the
 * hardware-code grid. The other opens a modal biometric-device scan dialog and lists its results
 * in a message box. Both handlers catch exceptions and log them instead of letting them escape.
 */
using BehComponents;
using DevComponents.DotNetBar;
using Microsoft.Extensions.Configuration.Json;
using PacketParser.Attendance.Entities;
using SBXPCSampleCSharp;
using System;
using System.CodeDom;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using TimeAttendanceDAL.Dal.Device;

using Form = System.Windows.Forms.Form;
using Microsoft.AspNetCore.SignalR.Client;



using TimeAttendanceUI.Forms.Person;
using PacketParser.Entities;
using TimeAttendanceUI.Forms.HardwareCode;

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// Save Person
    /// </summary>
    public partial class FrmPersonel : FormCustom.BaseForm
    {
        /// <summary>
        /// This is an async void event handler, so the try/catch here is the only place its
        /// exceptions are handled.
        /// </summary>
        private async void BtnCreateAndSelectNewCode_Click(object sender, EventArgs e)
        {
            try
            {
                // A person with no object or an Id of 0 or less has no saved record to attach a
                // code to, so the handler warns and stops.
                if (ClsPerson == null || ClsPerson.Id <= 0)
                {
                    MessageBoxFarsi.Show("ابتدا شخص را تعریف و ذخیره کنید . سپس جهت اختصاص کد سخت افزاری اقدام کنید");
                    return;
                }

                FrmDefinitionNewCode frm = new FrmDefinitionNewCode(this.ContextGuid, ClsPerson);
                await frm.ShowAsync(this);

                // The grid reloads once the dialog finishes, so a newly created code shows up
                // without a manual refresh.
                await FillGridHardwareCodesAsync();
            }
            catch (System.Exception exception)
            {
                exception.StartLog();
            }
        }

       

        private void BtnGetHardwareByDevice_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new FrmScanBiometricDevice(this.ContextGuid,ClsPerson))
                {
                    frm.ShowDialog(this);   // مدال
                    // The results are read after the modal dialog closes but before the using
                    // block disposes it.
                    var list = frm.Results;

                    // تصمیم‌گیری در UI مبدا
                    var sb = new System.Text.StringBuilder();
                    foreach (var r in list)
                    {
                        sb.AppendLine($"DeviceId={r.DeviceId}, " +
                                      $"Type={r.ScanType}, " +
                                      $"Finger={r.FingerIndex}, " +
                                      $"HW={r.HardwareCode}");
                    }

                    // With an empty result list the builder stays empty, so no message box
                    // appears.
                    if (sb.Length > 0)
                    {
                        MessageBox.Show(sb.ToString()); // فقط نمونه‌ی نمایش
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
