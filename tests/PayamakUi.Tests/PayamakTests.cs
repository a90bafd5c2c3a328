using System;
using System.Linq;
using System.Windows.Forms;
using PayamakDAL;
using PayamakDAL.Business;
using PayamakSettings.Hesabdari;
using PayamakUi;
using PayamakUi.Forms.FRMOprate;
using Tele;
using Xunit;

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
            var phone = new TelvebexPhone("/dev/ttyNONE9", 115200, 8, System.IO.Ports.StopBits.One, System.IO.Ports.Parity.None, System.IO.Ports.Handshake.None, 3);
            phone.TResetConnection.Stop();
            phone.TReadLine.Stop();
            Assert.False(phone.Connect());
            Assert.Equal(ENStatus.Dissconnectd, phone.Status);
            Assert.Equal("", phone.ExecCommnad("AT"));
        }
    }

    public class ComposerTests
    {
        [Fact]
        public void A_message_to_two_numbers_is_counted_in_parts_and_sent_to_each_number_once()
        {
            using (var frm = new FRMSend(""))
            {
                frm.Message = new string('a', 200);
                frm.Mobiles = "09121111111;09122222222,09121111111";
                var count = frm.Controls.Find("LblCount", true).Single();
                Assert.Contains("/306", count.Text);
                Assert.Contains("2/10", count.Text);
                Assert.Equal(new[] { "09121111111", "09122222222" }, frm.Numbers);

                frm.Message = "سلام";
                Assert.Contains("/70", count.Text);
            }
        }
    }

    public class MainWindowTests
    {
        [Fact]
        public void The_main_window_opens_with_its_boxes_and_the_menus_switch_the_box_shown()
        {
            using (var frm = new Form1(""))
            {
                frm.Show();
                Application.DoEvents();
                Assert.NotEmpty(frm.Controls.Find("TV", true));
                var inbox = frm.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<PayamakUi.UC.UCSMS.UCInbox>()).Single();
                Assert.True(inbox.Visible);

                var menu = frm.Controls.OfType<MenuStrip>().Single();
                var templates = menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                    .Single(i => i.Text == "الگوهای پیام");
                templates.PerformClick();
                Assert.NotEmpty(frm.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<PayamakMain.Ui.UC.UCTemplateList>()));
                frm.Close();
            }
        }

        [Fact]
        public void The_accounting_desktop_s_inbox_tab_holds_the_inbox_control()
        {
            using (var frm = new FrmPayamakMain("", FrmPayamakMain.Enuc.Inbox))
            {
                var tabs = frm.Controls.OfType<TabControl>().Single();
                Assert.Equal((int)FrmPayamakMain.Enuc.Inbox, tabs.SelectedIndex);
                Assert.IsType<PayamakUi.UC.UCSMS.UCInbox>(tabs.TabPages[2].Controls[0]);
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
            Assert.Equal("علی 12345 " + 1500000m.ToString("N0"), item.MessageCalced);
        }
    }
}
