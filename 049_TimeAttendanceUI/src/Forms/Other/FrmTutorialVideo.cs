/*
 * Lists the files in the TutorialVideo folder under the program's startup path, sorted by name,
 * and hands the chosen one to the operating system to open. The list is filled once in the
 * constructor, so files added later appear only after the form is reopened.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;

namespace TimeAttendanceUI.Forms.Other
{
    /// <summary>
    /// The tutorial videos (فیلم های آموزشی): the files of the TutorialVideo folder beside the program; Enter or a
    /// double click plays the chosen one in the system's player.
    /// </summary>
    public class FrmTutorialVideo : BaseForm
    {
        private readonly ListBox LstVideos = new ListBox { Dock = DockStyle.Fill };

        public static string DirectoryName => Path.Combine(Application.StartupPath, "TutorialVideo");

        public FrmTutorialVideo(string contextGuid) : base(contextGuid)
        {
            Text = "[فیلم های آموزشی]";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(500, 400);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(LstVideos);
            // When the folder is missing, the list stays empty and no error is raised.
            if (Directory.Exists(DirectoryName))
                LstVideos.Items.AddRange(Directory.GetFiles(DirectoryName).Select(Path.GetFileName).OrderBy(n => n).ToArray<object>());
            LstVideos.DoubleClick += (s, e) => Play();
            LstVideos.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) Play();
                else if (e.KeyCode == Keys.Escape) Close();
            };
        }

        private void Play()
        {
            try
            {
                // With no selection, nothing starts; if the file cannot be opened, the error is
                // logged rather than shown.
                if (LstVideos.SelectedItem is string name)
                    Process.Start(Path.Combine(DirectoryName, name));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
