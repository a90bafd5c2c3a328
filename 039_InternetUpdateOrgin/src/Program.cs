using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Internet_UpdateOrgin
{
    static class Program
    {
        /// <summary>The programs named on the command line (FileManagement_Parts names), whose files are updated.</summary>
        internal static List<FileManagement_Parts> parts = new List<FileManagement_Parts>();

        /// <summary>
        /// The updater's start: FrmCheckSelfUpdate first brings the updater itself to the newest version, then
        /// opens FrmUpdate for the programs named in args.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            foreach (var arg in args)
                if (Enum.TryParse(arg, true, out FileManagement_Parts part))
                    parts.Add(part);
            Application.Run(new FrmCheckSelfUpdate(args));
        }

        internal static DialogResult ShowMessage(string message, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, @" ", MessageBoxButtons.OK, icon);
        }
    }
}
