using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers.UC
{
    /// <summary>
    /// The person windows' similar-name panel: while a name and family are typed, it shows another person saved with
    /// the same name and family (not the one being edited), so that a person is not entered twice.
    /// </summary>
    public class UCName_Family : UserControl
    {
        private readonly Label _lblTitle;
        private readonly Label _lblFound;

        public string ContextGuid { get; set; }

        public string Family { get; set; }

        public UCName_Family()
        {
            _lblFound = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.TopRight };
            _lblTitle = new Label { Dock = DockStyle.Top, Height = 24, Text = Utilities.GetTranslate("اشخاص هم نام") };
            Controls.Add(_lblFound);
            Controls.Add(_lblTitle);
        }

        public void Clear() => _lblFound.Text = "";

        /// <summary>Shown over the fields it stands on in its window.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                BringToFront();
        }

        /// <summary>Looks up another person (not excludeGuid) named name family and shows it; a newer call's token cancels this one.</summary>
        public async Task RefreshName(string contextGuid, string name, string family, Guid excludeGuid, CancellationToken token)
        {
            try
            {
                ContextGuid = contextGuid;
                Family = family;
                var found = await CusBusiness.GetByNameAsync(contextGuid, name, family, excludeGuid, token);
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                var text = found == null
                    ? Utilities.GetTranslate("شخصی با این نام ثبت نشده است")
                    : found.FullName;
                if (InvokeRequired)
                    BeginInvoke(new Action(() => _lblFound.Text = text));
                else
                    _lblFound.Text = text;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
