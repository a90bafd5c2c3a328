using System;
using System.Reflection;
using System.Windows.Forms;
using AccountingUi.UC;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// درباره نرم افزار: the program's name, version, build date and copyright, read from the
    /// running program.
    /// </summary>
    public class FRMAbout : Form
    {
        public FRMAbout()
        {
            // GetEntryAssembly can return null, for example when the process was not started by a
            // managed entry point. The executing assembly then stands in.
            var asm = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var copyright = asm.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? "";
            // Location is empty when the assembly has no file on disk, and File.Exists then
            // returns false. In that case the current time stands in for the build date.
            var built = System.IO.File.Exists(asm.Location) ? System.IO.File.GetLastWriteTime(asm.Location) : DateTime.Now;
            var text = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Text = $"{Application.ProductName}\r\n{PacketParser.Utilities.GetTranslate("نسخه")}: {Application.ProductVersion}\r\n" +
                       $"{PacketParser.Utilities.GetTranslate("تاریخ ساخت")}: {PacketParser.Calendar.MiladiToShamsi(built)}\r\n{copyright}"
            };
            var ok = ListFormParts.NewButton("تایید");
            ok.DialogResult = DialogResult.OK;
            var buttons = ListFormParts.NewButtonBar();
            buttons.Controls.Add(ok);
            Controls.Add(text);
            Controls.Add(buttons);
            // Assigning the same button to both properties makes Escape close the form with OK.
            AcceptButton = CancelButton = ok;
            ListFormParts.SetDialogLook(this, "درباره نرم افزار", 420, 240);
        }
    }
}
