/*
 * Polls a stored email queue about every 20 seconds, sends each queued message over SMTP and
 * records the ones that succeed. Start loops forever and runs SendNext on a worker thread.
 * SendNext reads all queued emails, passes each one to SendEmailPrivate, and calls
 * ClsEmail.SaveEmail only when that returns true. Send results go to per-minute text files through
 * LogEmail, and unexpected exceptions go to WebErrorLog.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Entities.Other;

namespace PayamakWeb
{
    public class EmailSender
    {
        public static void Start()
        {
            try
            {
                int i = 0;
                Thread sendNextThread = null;
                while (true)
                {
                    // 100 waits of 200 ms make a pause of about 20 seconds between passes, and
                    // DoEvents keeps window messages pumping so that a form calling Start on its
                    // own thread stays responsive.
                    for (int j = 0; j < 100; j++)
                    {
                        Application.DoEvents(); Thread.Sleep(200); Application.DoEvents();
                    }
                    i++;
                    // Each pass runs on its own thread; a new pass starts only once the previous one
                    // has finished, so two passes never read the same queue at once.
                    if (sendNextThread != null && sendNextThread.IsAlive) { continue; }
                    sendNextThread = new Thread(new ThreadStart(SendNext));
                    sendNextThread.Start();
                }
            }
            catch (Exception x)
            {
                // The loop has no exit, so it ends only here, and after that no further passes
                // start.
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
        public static void SendNext()
        {
            try
            {
                List<ClsEmail> aList = ClsEmail.SelectAll();
                if (aList == null) { return; }
                if (aList.Count == 0) { return; }

                ClsEmail anEmail;
                for (int i = 0; i < aList.Count; i++)
                {
                    anEmail = aList[i];
                    if (anEmail == null) { continue; }
                    bool b = SendEmailPrivate(anEmail.EmailSender, anEmail.EmailPass, anEmail.EmailPerson, anEmail.TitrMessage, anEmail.BodyMessage);
                    // A failed send gets no SaveEmail call. An exception from SaveEmail reaches
                    // the outer catch and skips the rest of the list.
                    if (b == true)
                    {
                        ClsEmail.SaveEmail(anEmail.Id, anEmail.PersonId, anEmail.LogonId, DateTime.Now, anEmail.EmailSender, anEmail.EmailPass, anEmail.EmailPerson, anEmail.TitrMessage, anEmail.BodyMessage);
                    }
                }
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
        /// <summary>
        /// The sender address doubles as the SMTP login name.
        /// </summary>
        public static bool SendEmailPrivate(string EmailSender, string EmailPass, string EmailPerson, string Titr, string Body)
        {
            try
            {
                // Port 587 with EnableSsl switches the connection to TLS through STARTTLS before
                // the credentials are sent.
                SmtpClient smtp = new SmtpClient("smtp.gmail.com", 587);//creating a new smtp client 
                smtp.EnableSsl = true;
                smtp.Credentials = new NetworkCredential(EmailSender, EmailPass);
                MailAddress fromMail = new MailAddress(EmailSender);
                MailAddress toMail = new MailAddress(EmailPerson);
                MailMessage Email = new MailMessage(fromMail, toMail);//creating a MailMessage
                Email.Body = Body;// Create Body Email
                // UTF-8 lets non-ASCII subject and body text through.
                Email.BodyEncoding = Encoding.UTF8;
                Email.Subject = Titr;
                Email.SubjectEncoding = Encoding.UTF8;
                smtp.Send(Email);
                Email.Dispose();
                LogEmail(EmailPerson + "//" + Titr + "________Message Sent!");
                return true;
            }
            catch (Exception x)
            {
                // Any failure, such as a malformed address rejected by MailAddress or a refused
                // login, is logged and returned as false instead of thrown.
                LogEmail("Error______" + x.Message);
                return false;
            }
        }
        private static void LogEmail(string message)
        {
            try
            {
                string aFolder = Application.StartupPath + @"\Email_Log";
                if (Directory.Exists(aFolder) == false)
                {
                    Directory.CreateDirectory(aFolder);
                }
                // A new file starts each minute, and the parts are not zero-padded, so 9:05 gives
                // " 9_5".
                string aFileName = "Email_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day
                    + " " + DateTime.Now.Hour + "_" + DateTime.Now.Minute + ".txt";
                // The leading CRLF puts each entry on its own line.
                File.AppendAllText(aFolder + @"\" + aFileName, "\r\n" + message);
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
    }
}
