/*
 * Drives the settings window's GSM save from start to end. The test points the MCORE_DEVICE_FILE
 * environment variable at a temp file holding one line, ticks GSM on, picks port 3 at 115200,
 * clicks save, and pumps messages until the window closes or hides. A 50 ms timer closes each
 * message box as it appears and records its title. Afterwards the dialog result must be OK and the
 * device file must record a disconnect from COM3. The finally block clears the variable, restores
 * the GSM flag and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace PayamakUi.Tests
{
    public class GsmSettingsSaveTests
    {
        [Fact]
        public void The_GSM_save_tests_the_modem_at_the_chosen_speed_and_closes_the_window()
        {
            // The modem is the mCore stand-in's device file; the port is one a machine with COM3 lists.
            var device = Path.GetTempFileName();
            File.WriteAllText(device, "TEST-MODEM" + Environment.NewLine);
            // The global GSM flag is kept here so that the finally block can put it back after the
            // save changes it.
            var gsmWas = PayamakSettings.CLSSMS.GsmEnable;
            var shown = new List<string>();
            Environment.SetEnvironmentVariable("MCORE_DEVICE_FILE", device);
            try
            {
                using (var frm = new FrmSetting(""))
                using (var timer = new Timer { Interval = 50 })
                {
                    // The tick finds the save's message boxes by type name among the open forms,
                    // records each title and closes the box so the save can go on. The list then
                    // shows how many boxes appeared.
                    timer.Tick += (s, e) =>
                    {
                        foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            shown.Add(box.Text);
                            box.Close();
                        }
                    };
                    timer.Start();
                    frm.Show();
                    Application.DoEvents();
                    ((CheckBoxX)frm.Controls.Find("CHBGSM", true).Single()).Checked = true;
                    var port = (ComboBox)frm.Controls.Find("CMB_PortNumber", true).Single();
                    // Add returns the new item's index, so selecting that index makes "3" the
                    // chosen port even on a machine whose port list lacks it.
                    port.SelectedIndex = port.Items.Add("3");
                    ((ComboBox)frm.Controls.Find("CMB_PortSpeed", true).Single()).Text = "115200";

                    ((Button)frm.Controls.Find("BTN_Save", true).Single()).PerformClick();
                    MainWindowTests.Pump(() => frm.IsDisposed || !frm.Visible);

                    Assert.Equal(DialogResult.OK, frm.DialogResult);
                }
                Assert.Equal(new[] { "پیغام سیستم", "پیغام سیستم" }, shown);
                Assert.Contains("DISCONNECT COM3", File.ReadAllText(device));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MCORE_DEVICE_FILE", null);
                PayamakSettings.CLSSMS.GsmEnable = gsmWas;
                File.Delete(device);
            }
        }
    }
}
