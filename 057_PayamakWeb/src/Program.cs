using System;

namespace PayamakWeb
{
    static class Program
    {
        /// <summary>
        /// PayamakWeb.exe, started by the SMS desktop: the email sender's loop runs until the process is stopped.
        /// </summary>
        [STAThread]
        static void Main()
        {
            EmailSender.Start();
        }
    }
}
