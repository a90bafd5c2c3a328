using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Net.NetworkInformation;
using System.Management;
using Sms_Ban.Business;
using FormCustom;
using PayamakDAL.Business;
namespace Sms_Ban.UI
{
    public partial class FrmImportMessages : Form
    {
        public List<MessageDetails> MessageList { get; set; }

        public FrmImportMessages(List<MessageDetails> messages = null)
        {
            InitializeComponent();

            MessageList = new List<MessageDetails>();

            if (messages != null && messages.Count > 0)
            {
                MessageList.AddRange(messages);
            }
            FillGrid();
        }

        /// <summary>
        /// Detaching and then reattaching the list makes the grid pick up rows that a List&lt;T&gt;
        /// cannot announce.
        /// </summary>
        private void FillGrid()
        {
            try
            {
                GridMessages.DataSource = null;
                GridMessages.DataSource = MessageList;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// A missing path, an empty file or a read error all give an empty list, never an
        /// exception.
        /// </summary>
        public List<string> ReadMessagesFromFile(string fileName)
        {
            List<string> fileData = new List<string>();
            try
            {
                if (string.IsNullOrEmpty(fileName)) return fileData;
                if (!File.Exists(fileName)) return fileData;

                var tmp = File.ReadAllLines(fileName);

                if (tmp == null || tmp.Length == 0)
                    return fileData;

                fileData = tmp.ToList();
            }
            catch { }

            return fileData;
        }

        /// <summary>
        /// Each row is awaited and saved in file order. An exception ends the loop with the earlier
        /// rows already saved and listed. Escape sequences are not converted here.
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
                        string number = Utility.FixMobileNumber(s[0].Trim());
                        string message = s[1].Trim();

                        if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(message))
                        {
                            MessageDetails msg = new MessageDetails()
                            {
                                Number = number,
                                Message = message
                            };

                            if (s.Length > 2)
                            {
                                var senderNumber = Utility.FixMobileNumber(s[2].Trim());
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
        /// Each line is "receiver;message;sender", and the sender is optional. A line is skipped
        /// when it has fewer than two fields, its receiver does not normalize, or its message is
        /// empty. Fields after the third are ignored, and new rows are appended to the existing
        /// ones.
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
                        string number = Utility.FixMobileNumber(s[0].Trim());
                        string message = s[1].Trim();
                        // Lines are already split on real line breaks, so a \n written in the file
                        // becomes a line break in the message. A literal \r is removed.
                        message = message.Replace("\\r", "").Replace("\\n", "\n");
                        if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(message))
                        {
                            MessageDetails msg = new MessageDetails()
                            {
                                Number = number,
                                Message = message
                            };

                            // A sender that does not normalize leaves SenderNumber null and keeps
                            // the row.
                            if (s.Length > 2)
                            {
                                var senderNumber = Utility.FixMobileNumber(s[2].Trim());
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
    }
}
