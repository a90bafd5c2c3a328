using System.Windows.Forms;
using Serilog;
using System.Collections.Generic;
using System.IO;
using PayamakDAL.Business;
using System.Linq;
using System.Threading.Tasks;
using System;
using FormCustom;

namespace Sms_Ban
{
    public partial class FrmGetMessageList : Form
    {
        public List<ClsMessages> MessageList { get; set; }

        public FrmGetMessageList(List<ClsMessages> messages = null)
        {
            InitializeComponent();

            MessageList = new List<ClsMessages>();

            if (messages != null && messages.Count > 0)
            {
                MessageList.AddRange(messages);
            }
            FillGrid();
        }

        private async void BtnSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                // If the dialog is cancelled, nothing is read and the list is left as it is.
                if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                TbxMessagesFile.Text = openFileDialog1.FileName;
                // Rows are appended to MessageList and never cleared, so loading a second file
                // adds to the rows already shown. Each row is written to the outbox as it is read.
                List<string> msgs = ReadMessagesFromFile(TbxMessagesFile.Text);
                await SaveMessagesAsync(msgs);
                FillGrid();
            }
            catch (Exception) { throw; }
        }



        private void FillGrid()
        {
            try
            {
                // A List<T> raises no change events, so the grid is detached and reattached to
                // make it re-read rows that were added since the last bind.
                GridMessages.DataSource = null;
                GridMessages.DataSource = MessageList;
            }
            catch (Exception) { throw; }
        }

        public List<string> ReadMessagesFromFile(string fileName)
        {
            List<string> fileData = new List<string>();
            try
            {
                // A missing file, an empty file and any read error all give an empty list rather
                // than an exception.
                if (string.IsNullOrEmpty(fileName)) return fileData;
                if (!File.Exists(fileName)) return fileData;

                var tmp = File.ReadAllLines(fileName);

                if (tmp == null || tmp.Length == 0)
                    return fileData;

                fileData = tmp.ToList();
            }
            catch
            {

            }

            return fileData;
        }

        /// <summary>
        /// Rows are saved one at a time in file order. If a save throws, the loop stops, and the
        /// rows before it are already in MessageList and in the outbox. Escape sequences in the
        /// message are kept exactly as typed.
        /// </summary>
        public async Task SaveMessagesAsync(List<string> messageList)
        {
            try
            {
                if (!messageList.Any())
                {
                    return;
                }

                foreach (string item in messageList)
                {
                    string[] s = item.ToString().Split(';');
                    if (s.Length >= 2)
                    {
                        string number = FixPhone(s[0].Trim());
                        string message = s[1].Trim();

                        if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(message))
                        {
                            ClsMessages msg = new ClsMessages()
                            {
                                Number = number,
                                Message = message
                            };

                            if (s.Length > 2)
                            {
                                var senderNumber = FixPhone(s[2].Trim());
                                if (!string.IsNullOrEmpty(senderNumber))
                                    msg.SenderNumber = senderNumber;
                            }

                            MessageList.Add(msg);

                            SmsOutBox smsOutBox = new SmsOutBox(message, number, msg.SenderNumber);
                            await smsOutBox.SaveAsync();
                        }
                    }
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Each line is "receiver;message;sender", and the sender is optional. A line with fewer
        /// than two fields, or one whose receiver does not normalize or whose message is empty, is
        /// skipped without notice. Because of the split on ';', a message cannot contain ';':
        /// anything after the third field is dropped.
        /// </summary>
        public void FillMessageList(List<string> messageList)
        {
            try
            {
                if (!messageList.Any())
                {
                    return;
                }

                foreach (string item in messageList)
                {
                    string[] s = item.ToString().Split(';');
                    if (s.Length >= 2)
                    {
                        string number = FixPhone(s[0].Trim());
                        string message = s[1].Trim();
                        // ReadAllLines has already split on real line breaks, so a multi-line
                        // message is written in the file as the two-character sequence \n. A
                        // literal \r is removed.
                        message = message.Replace("\\r", "").Replace("\\n", "\n");
                        if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(message))
                        {
                            ClsMessages msg = new ClsMessages()
                            {
                                Number = number,
                                Message = message
                            };

                            // If the sender does not normalize, SenderNumber stays null instead of
                            // failing the row.
                            if (s.Length > 2)
                            {
                                var senderNumber = FixPhone(s[2].Trim());
                                if (!string.IsNullOrEmpty(senderNumber))
                                    msg.SenderNumber = senderNumber;
                            }

                            MessageList.Add(msg);
                        }
                    }
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Keeps only the digits and accepts three mobile forms, all returned as 11 digits starting
        /// "09". Anything else gives "", which callers treat as "skip this row". Examples:
        /// "0912-000-0001" gives "09120000001"; "9120000001" gives "09120000001"; "+98 912 000
        /// 0001" becomes "989120000001" and then "09120000001".
        /// </summary>
        string FixPhone(string phone)
        {
            try
            {
                if (phone == null || phone.Length == 0) return "";

                string ph = "";

                foreach (char item in phone)
                {
                    if ("0123456789".Contains(item.ToString()))
                    {
                        ph += item.ToString();
                    }
                }

                // An 11-digit value that does not start with "09", and 10- or 12-digit values
                // without the right prefix, match no branch and fall through to "".
                if (ph.Length == 11 && ph.Substring(0, 2) == "09")
                {
                    return ph;
                }
                if (ph.Length == 10 && ph.Substring(0, 1) == "9")
                {
                    return $"0{ph}";
                }
                if (ph.Length == 12 && ph.Substring(0, 3) == "989")
                {
                    // Drops the leading "98" and keeps the 10 digits after it.
                    return $"0{ph.Substring(2, 10)}";
                }
                if (ph.Length > 12)
                {
                    return "";
                }
                if (ph.Length < 10)
                {
                    return "";
                }
            }
            catch { }
            return "";
        }

        private void GridMessages_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex >= 0)
                {
                    var iii = e.RowIndex;
                }
            }
            catch { }
        }
    }
}
