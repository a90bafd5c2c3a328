/*
 * Entry point that turns on Windows Forms visual styles and GDI+ text rendering on an STA thread.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace TimeAttendanceDAL
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
