/*
 * Builds an error dialog entirely in code: one read-only grid whose three columns bind by property
 * name to WebTaxErrors, filled once from the list passed to the constructor and closed with
 * Escape.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities.Accounting;

namespace AccountingUi.factor.Tax
{
    /// <summary>
    /// خطاهای سامانه مودیان برای یک صورتحساب: کد، عنوان و شرح هر خطا در یک جدول فقط خواندنی.
    /// </summary>
    public class frmTaxError : CacheBaseForm
    {
        public frmTaxError(string contextGuid, IEnumerable<WebTaxErrors> errors) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("خطاهای سامانه مودیان");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(800, 400);
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, RightToLeft = RightToLeft.Yes };
            // AutoGenerateColumns is false, so only these three columns appear and any other
            // properties of WebTaxErrors stay hidden.
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "کد", DataPropertyName = nameof(WebTaxErrors.Code), Width = 80 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "عنوان", DataPropertyName = nameof(WebTaxErrors.Title), Width = 250 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "شرح", DataPropertyName = nameof(WebTaxErrors.Describtion), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            // A null errors argument gives an empty grid instead of an exception; ToList takes the
            // rows once, so later changes to the source are not shown.
            grid.DataSource = (errors ?? Enumerable.Empty<WebTaxErrors>()).ToList();
            Controls.Add(grid);
            // KeyPreview lets the form's KeyDown handler see keys even while the grid has focus,
            // so Escape closes the dialog from anywhere.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }
    }
}
