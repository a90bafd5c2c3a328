using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FormCustom.Cache;
using static PacketParser.ResourceManagement;

namespace CheckPrint
{
    /// <summary>
    /// درباره: the cheque printer's about box (its main window's menu opens it): the program's name and version, the
    /// brand's name, site and telephone, and the copyright, read from the running program and the brand texts.
    /// </summary>
    public class FRMAbout : CacheBaseForm
    {
        public FRMAbout(string contextGuid) : base(contextGuid)
        {
            var asm = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var copyright = asm.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? "";
            var text = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = $"{Application.ProductName}\r\nنسخه: {Application.ProductVersion}\r\n" +
                       $"{TextBrandResourceManagement.CompanyName}\r\n{TextBrandResourceManagement.Url1}\r\n" +
                       $"{TextBrandResourceManagement.Tel}\r\n{copyright}"
            };
            var ok = new Button { Text = "تایید", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 32 };
            Controls.Add(text);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
            Text = "درباره";
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(380, 220);
        }
    }
}
