using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;

namespace TimeAttendanceUI.Forms.Club
{
    /// <summary>
    /// The club wizard the main window's club button opens: it hosts the IClubForms pages one at a time, from the
    /// contract-type page FrmClubContractType on (each page's NextPage gives the next; Back returns to the one before),
    /// as FrmCheckoutMain hosts the settlement pages. All pages share one Club.
    /// </summary>
    public class FrmClubMain : CacheBaseForm
    {
        private readonly Stack<IClubForms> _pages = new Stack<IClubForms>();
        private readonly Panel pnlContent = new Panel { Dock = DockStyle.Fill };
        internal readonly DevComponents.DotNetBar.ButtonX btnBack = new DevComponents.DotNetBar.ButtonX { Text = "قبلی" };
        internal readonly DevComponents.DotNetBar.ButtonX btnNext = new DevComponents.DotNetBar.ButtonX { Text = "بعدی" };
        internal readonly DevComponents.DotNetBar.ButtonX BtnAccept = new DevComponents.DotNetBar.ButtonX { Text = "تایید", Enabled = false };
        internal readonly DevComponents.DotNetBar.ButtonX btnCancel = new DevComponents.DotNetBar.ButtonX { Text = "انصراف" };

        public FrmClubMain(string contextGuid, Font font) : base(contextGuid, false)
        {
            Font = font ?? Font;
            Text = "فرم ارتباط با نرم افزار کلاب";
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(582, 545);
            var pnlBottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 45, FlowDirection = FlowDirection.LeftToRight };
            foreach (var button in new[] { btnCancel, BtnAccept, btnNext, btnBack })
            {
                button.Size = new Size(90, 32);
                pnlBottom.Controls.Add(button);
            }
            Controls.Add(pnlContent);
            Controls.Add(pnlBottom);
            btnBack.Enabled = false;
            btnBack.Click += (s, e) => Back();
            btnNext.Click += (s, e) => Next();
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            BtnAccept.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            try
            {
                var club = new TimeAttendanceDAL.Dal.DALNENORClub.Club(ContextGuid);
                _pages.Push(new FrmClubContractType(ContextGuid, club));
                ShowTop();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>The page on top of the stack, in the content panel (the one before is removed, not disposed).</summary>
        internal IClubForms CurrentPage => _pages.Peek();

        private void ShowTop()
        {
            var page = _pages.Peek();
            page.TopLevel = false;
            page.AutoScroll = true;
            ((Form)page).Dock = DockStyle.Fill;
            pnlContent.Controls.Clear();
            pnlContent.Controls.Add((Form)page);
            page.Show();
        }

        private void Next()
        {
            var next = _pages.Peek().NextPage();
            if (next == null) return;
            _pages.Push(next);
            ShowTop();
            btnBack.Enabled = true;
            // The last page (no page after it) ends the wizard with Accept.
            var last = next.NextPage() == null;
            btnNext.Enabled = !last;
            BtnAccept.Enabled = last;
        }

        private void Back()
        {
            if (_pages.Count <= 1) return;
            _pages.Pop();
            ShowTop();
            btnBack.Enabled = _pages.Count > 1;
            btnNext.Enabled = true;
            BtnAccept.Enabled = false;
        }
    }
}
