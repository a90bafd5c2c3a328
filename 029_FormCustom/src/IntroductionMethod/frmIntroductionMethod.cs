/*
 * Shows the context's introduction methods in a list and lets the user pick one. The items are
 * read from the cache only when the form loads, sorted by Name and bound to the list. Either the
 * OK button or a double-click runs Accept, which stores the selected item in Current and sets
 * DialogResult to OK. Escape reaches a hidden cancel button and ends with Cancel, so Current stays
 * null.
 */
using EntityCache;
using EntityCache.Business.Global;
using FormCustom.Cache;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.IntroductionMethod
{
    /// <summary>
    /// Picks how the customer came to know the shop (the active introduction methods), asked when a sale is
    /// saved without one and the settings require it. OK leaves the chosen method in Current.
    /// </summary>
    public class frmIntroductionMethod : CacheBaseForm
    {
        /// <summary>
        /// DisplayMember makes each row show the item's Name rather than its ToString text.
        /// </summary>
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(IntroductionMethodBusiness.Name) };

        public frmIntroductionMethod(string contextGuid, Font font, Font regularFont) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("نحوه آشنایی");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(300, 320);
            if (font != null) Font = font;
            if (regularFont != null) _list.Font = regularFont;
            var ok = new Button { Dock = DockStyle.Bottom, Text = PacketParser.Utilities.GetTranslate("تایید") };
            // CancelButton needs a real button, so this invisible one gives Escape a Cancel result
            // without showing a second button.
            var cancel = new Button { DialogResult = DialogResult.Cancel, Visible = false };
            ok.Click += (s, e) => Accept();
            _list.DoubleClick += (s, e) => Accept();
            Controls.AddRange(new Control[] { _list, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // The load runs when the form is shown, not in the constructor. LoadAsync catches its
            // own exceptions, so a failed read only logs and leaves the list empty.
            Load += async (s, e) => await LoadAsync();
        }

        /// <summary>The chosen method (null until OK).</summary>
        public IntroductionMethodBusiness Current { get; private set; }

        private async Task LoadAsync()
        {
            try
            {
                var items = await ClsCache.GetCache(ContextGuid).CacheRepository.IntroductionMethod.GetAllAsync(true, default);
                // A null result binds null, which leaves the list empty, so Accept can never
                // succeed.
                _list.DataSource = items?.OrderBy(p => p.Name).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Accept()
        {
            // With no row selected this returns without a result, so the dialog stays open.
            if (!(_list.SelectedItem is IntroductionMethodBusiness item)) return;
            Current = item;
            DialogResult = DialogResult.OK;
        }
    }
}
