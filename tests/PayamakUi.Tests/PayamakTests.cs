/*
 * Checks the SMS program's UI and modem parts. These are parsing modem replies in
 * ATCommandManager, a TelvebexPhone with no modem on its port, the send window's character and
 * number counting, the phone-book list's operator counts, the main windows, the font save in the
 * settings window, and reading an outbox row and a cheque template. Window tests build a form,
 * usually show it, find controls by name with Controls.Find and drive them directly. Pump runs the
 * message loop until a condition holds or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PayamakDAL;
using PayamakDAL.Business;
using PayamakSettings.Hesabdari;
using PayamakUi;
using PayamakUi.Forms.FRMOprate;
using Tele;
using Xunit;

// Windows built on several threads at once crash Mono's GDI+ (seen in a form's constructor): the classes run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PayamakUi.Tests
{
    public class ModemReplyTests
    {
        [Fact]
        public void The_number_and_tones_are_read_from_the_modem_reply_and_dial_commands_wait_for_none()
        {
            // The caller-ID line a voice modem sends after RING, and a DTMF tone framed by DLE (0x10) and '~'.
            Assert.Equal("09121234567", ATCommandManager.GetInputNumber("NMBR = 09121234567"));
            Assert.Equal("5", ATCommandManager.GetInputNumber("\u00105\u0010~"));
            Assert.Equal("09121234567\r\n", ATCommandManager.RemoveNotValidCharacters("09121234567\r\n\u0010"));
            Assert.True(ATCommandManager.IsNoResponseCommand("ATD09121234567"));
            Assert.False(ATCommandManager.IsNoResponseCommand("ATZ"));
        }

        [Fact]
        public void With_no_modem_on_the_port_the_phone_reports_itself_disconnected()
        {
            // No device exists at the port path, so Connect fails. Both timers are stopped first,
            // so only the test's own calls act on the phone during the asserts.
            var phone = new TelvebexPhone("/dev/ttyNONE9", 115200, 8, System.IO.Ports.StopBits.One, System.IO.Ports.Parity.None, System.IO.Ports.Handshake.None, 3);
            phone.TResetConnection.Stop();
            phone.TReadLine.Stop();
            Assert.False(phone.Connect());
            Assert.Equal(ENStatus.Dissconnectd, phone.Status);
            // With the phone disconnected, a command returns an empty string instead of throwing.
            Assert.Equal("", phone.ExecCommnad("AT"));
        }

        [Fact]
        public void A_connection_quiet_for_over_two_minutes_is_reset()
        {
            var phone = new TelvebexPhone("/dev/ttyNONE9", 115200, 8, System.IO.Ports.StopBits.One, System.IO.Ports.Parity.None, System.IO.Ports.Handshake.None, 3);
            phone.TResetConnection.Stop();
            phone.TReadLine.Stop();
            phone.Status = ENStatus.Ready;
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Setting the private _lastDate three minutes back and invoking the private tick
            // handler by reflection runs the reset check at once, without waiting for the timer.
            typeof(TelvebexPhone).GetField("_lastDate", flags).SetValue(phone, DateTime.Now.AddMinutes(-3));
            typeof(TelvebexPhone).GetMethod("t_Tick", flags).Invoke(phone, new object[] { null, EventArgs.Empty });
            // The reset closes and reopens the port; with no modem there it finds the phone gone.
            Assert.Equal(ENStatus.Dissconnectd, phone.Status);
        }
    }

    public class ComposerTests
    {
        [Fact]
        public void A_message_to_two_numbers_is_counted_in_parts_and_sent_to_each_number_once()
        {
            using (var frm = new FRMSend(""))
            {
                // 200 Latin characters need two parts, and the total 306 is two parts of 153
                // characters each, the size of one part of a split GSM message.
                frm.Message = new string('a', 200);
                // Numbers may be separated by ';' or ','. The repeated number is dropped, so
                // Numbers holds each number once, in the order first seen.
                frm.Mobiles = "09121111111;09122222222,09121111111";
                var count = frm.Controls.Find("LblCount", true).Single();
                Assert.Contains("/306", count.Text);
                Assert.Contains("2/10", count.Text);
                Assert.Equal(new[] { "09121111111", "09122222222" }, frm.Numbers);

                // Persian text switches the count to 70, the single-message limit for Unicode
                // text.
                frm.Message = "سلام";
                Assert.Contains("/70", count.Text);
            }
        }
    }

    public class PhoneBookListTests
    {
        [Fact]
        public void Numbers_pasted_with_the_country_code_are_counted_by_their_operator()
        {
            using (var frm = new PayamakUi.Forms.FRMPhoneBook.FRMPhoneBook_AddList(""))
            {
                // The three lines carry the leading 98 country code. The first two count as
                // correct, one for each operator, and the third counts as incorrect.
                frm.Controls.Find("TXTMob", true).Single().Text = "989121234567\r\n989351234567\r\n981234567890";
                Assert.Equal(3, frm.Number_Total);
                Assert.Equal(2, frm.Number_Currect);
                Assert.Equal(1, frm.Number_InCorrect);
                Assert.Equal(1, frm.Number_HamraheAval);
                Assert.Equal(1, frm.Number_IranCell);
            }
        }
    }

    public class MainWindowTests
    {
        /// <summary>Runs the window messages until the condition holds or ten seconds pass.</summary>
        internal static void Pump(Func<bool> done)
        {
            // Each pass handles pending window messages, then sleeps 20 ms. The ten-second limit
            // ends the loop even if the condition never holds, and the caller's asserts then fail.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void The_main_window_opens_with_its_boxes_and_the_menus_switch_the_box_shown()
        {
            using (var frm = new FrmSmsMain(""))
            {
                frm.Show();
                Application.DoEvents();
                Assert.NotEmpty(frm.Controls.Find("TV", true));
                // The inbox user control sits inside one of the form's direct child controls, and
                // Single requires exactly one such control.
                var inbox = frm.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<PayamakUi.UC.UCSMS.UCInbox>()).Single();
                Assert.True(inbox.Visible);

                var menu = frm.Controls.OfType<MenuStrip>().Single();
                // The menu item is found by its text among the drop-down items of every top-level
                // menu. Clicking it must put a template-list control into one of the form's
                // panels.
                var templates = menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                    .Single(i => i.Text == "الگوهای پیام");
                templates.PerformClick();
                Assert.NotEmpty(frm.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<PayamakMain.Ui.UC.UCTemplateList>()));
                frm.Close();
            }
        }

        [Fact]
        public void The_main_window_starts_the_web_engine_that_its_PayamakWeb_folder_holds()
        {
            // The engine's folder beside the running program (here the test runner) holds a script of the test's under
            // the engine's name, which leaves a mark when it is started; what the test adds there, it removes.
            var folder = Path.Combine(Application.StartupPath, "PayamakWeb");
            var mark = Path.Combine(Path.GetTempPath(), "PayamakWeb_" + Guid.NewGuid().ToString("N"));
            // The folder must not exist before the test, because the finally block deletes it with
            // everything inside.
            Assert.False(Directory.Exists(folder));
            Directory.CreateDirectory(folder);
            try
            {
                var engine = Path.Combine(folder, "PayamakWeb.exe");
                // The engine file is a shell script that writes the mark file. chmod makes it
                // executable so that the window can start it.
                File.WriteAllText(engine, "#!/bin/sh\necho started > '" + mark + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x \"" + engine + "\"").WaitForExit();
                using (var frm = new FrmSmsMain(""))
                {
                    frm.Show();
                    // The loop stops once the mark exists, that is, once the window has started
                    // the engine, or after ten seconds.
                    Pump(() => File.Exists(mark));
                    frm.Close();
                }
                Assert.True(File.Exists(mark));
            }
            finally
            {
                Directory.Delete(folder, true);
                File.Delete(mark);
            }
        }

        [Fact]
        public void The_accounting_desktop_s_inbox_tab_holds_the_inbox_control()
        {
            using (var frm = new FrmPayamakMain("", FrmPayamakMain.Enuc.Inbox))
            {
                var tabs = frm.Controls.OfType<TabControl>().Single();
                // The selected tab index equals the Enuc value given to the constructor, and the
                // third tab holds the inbox control as its first child.
                Assert.Equal((int)FrmPayamakMain.Enuc.Inbox, tabs.SelectedIndex);
                Assert.IsType<PayamakUi.UC.UCSMS.UCInbox>(tabs.TabPages[2].Controls[0]);
            }
        }
    }

    public class SettingsWindowTests
    {
        [Fact]
        public void The_font_tab_s_save_keeps_the_font_shown_and_closes_the_window()
        {
            var font = new Font(FontFamily.GenericSansSerif, 13f, FontStyle.Italic);
            var shown = new List<string>();
            using (var frm = new FrmSetting(""))
            using (var timer = new Timer { Interval = 50 })
            {
                // The save's message is answered as it shows.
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
                // The font tab is selected by its text so that the save acts on the font settings.
                // The preview label's font is the value the save takes.
                var tabs = (DevComponents.DotNetBar.TabControl)frm.Controls.Find("TabControl1", true).Single();
                tabs.SelectedTab = tabs.Tabs.Single(t => t.Text == "فونت");
                frm.Controls.Find("LBLPreviwe", true).Single().Font = font;

                ((Button)frm.Controls.Find("BtnSave", true).Single()).PerformClick();
                MainWindowTests.Pump(() => frm.IsDisposed || !frm.Visible);

                Assert.Equal(DialogResult.OK, frm.DialogResult);
                Assert.Equal(new[] { "پیغام سیستم" }, shown);
                // Assert.Same checks that the font object itself, not an equal one, ends up in the
                // program's font setting.
                Assert.Same(font, PayamakSettings.Font._FontProgram);
            }
        }
    }

    public class DataTests
    {
        [Fact]
        public void An_outbox_row_read_by_its_procedure_is_read_back_into_the_message()
        {
            // The typed DataSet as DbObject.RunProcedure fills it (SqlDataAdapter.Fill puts the rows into the table of that name).
            var ds = new DSSMS();
            var row = ds.SMSOutBox.NewRow();
            row["ID"] = 7;
            row["Message"] = "test";
            row["Number"] = "+989121234567";
            row["DateM"] = new DateTime(2024, 3, 5);
            row["Priority"] = (short)2;
            row["RStr2"] = "True";
            row["SchadulingType"] = (short)0;
            row["ST"] = true;
            row["AccountID"] = 3;
            ds.SMSOutBox.Rows.Add(row);

            // SmsOutBox reads row 0 of the SMSOutBox table. The number's +98 prefix becomes a
            // leading 0, and the "True" in RStr2 becomes Delivery. Columns left unset in the row
            // come back as 0 or an empty string.
            var sms = new SmsOutBox(ds, 0);
            Assert.Equal(7, sms.ID);
            Assert.Equal("09121234567", sms.Number);
            Assert.Equal((short)2, sms.Priority);
            Assert.True(sms.Delivery);
            Assert.Equal(3, sms.AccountId);
            Assert.Equal(0, sms.DraftId);
            Assert.Equal("", sms.SenderNumber);
        }

        [Fact]
        public void A_cheque_reminder_fills_the_template_with_the_cheque()
        {
            var item = new CheckItem(1, "12345", new DateTime(2024, 3, 20), 1500000m, "علی", "09121234567")
            {
                Message = "[نام طرف حساب] [شماره چک] [مبلغ چک]"
            };
            // Each bracketed placeholder is replaced by the matching cheque value, with the values
            // separated by single spaces and the amount formatted with N0 group separators.
            Assert.Equal("علی 12345 " + 1500000m.ToString("N0"), item.MessageCalced);
        }
    }
}
