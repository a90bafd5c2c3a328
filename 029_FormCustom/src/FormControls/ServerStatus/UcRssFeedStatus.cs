/*
 * Shows one status entry as a full-size button. Its text is the link on one line and the message
 * on the next, shown in green when the server is up and in the designer's red otherwise.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Diagnostics;

namespace FormCustom.FormControls.ServerStatus
{
    public partial class UcRssFeedStatus : UserControl
    {
        private string Link { get; set; }
        public UcRssFeedStatus(bool pIsup,string pLink,string Message)
        {
            InitializeComponent();

            StringBuilder title = new StringBuilder();

            if (pIsup)
            {
                buttonX1.TextColor = System.Drawing.Color.Green;
            }
            title.AppendLine(pLink);
            title.AppendLine(Message);

            Link = pLink;
            this.buttonX1.Click += ButtonX1_Click;
            this.buttonX1.Text = title.ToString();
        }

        /// <summary>
        /// Passes the link to Process.Start only when it is an absolute http or https URI; any
        /// other value is ignored.
        /// </summary>
        private void ButtonX1_Click(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(Link)
                && Uri.TryCreate(Link, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            Process.Start(uri.AbsoluteUri);

        }
    }
}
