/*
 * Shows one summary line for a master product and raises OnUpdateRequested when its edit button is
 * clicked; the control does no editing itself.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using Serilog;

namespace AccountingUi.Products.Variation.UserControls
{
    /// <summary>
    /// The master product of the variation manager: its code, name and stock, and a button that
    /// asks the window to edit it (OnUpdateRequested).
    /// </summary>
    public class UcVariationMaster : UserControl
    {
        private readonly Label _lblInfo = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight };
        private readonly Button _btnEdit = new Button { Dock = DockStyle.Left, Width = 90 };

        public event EventHandler OnUpdateRequested;

        public UcVariationMaster()
        {
            _btnEdit.Text = PacketParser.Utilities.GetTranslate("ویرایش کالا");
            _btnEdit.Click += (s, e) => OnUpdateRequested?.Invoke(this, EventArgs.Empty);
            Controls.Add(_lblInfo);
            Controls.Add(_btnEdit);
        }

        public async Task InitAsync(string contextGuid, ProductBusiness master)
        {
            try
            {
                // A null master leaves the label as it was.
                if (master == null) return;
                var group = await master.GetGroupNameAsync();
                // For product 105 named Shirt in group Men with Amount 12.5, this gives "105
                // Shirt  (Men)" followed by the translated stock label and "12.5". The 0.###
                // format keeps up to three decimals and drops trailing zeros, so 3.000 shows as
                // "3".
                var text = $"{master.IdProduct}  {master.Name}  ({group})  {PacketParser.Utilities.GetTranslate("موجودی")}: {master.Amount:0.###}";
                if (IsDisposed) return;
                // The label is set on the UI thread if the await resumed on another thread.
                if (InvokeRequired) Invoke(new Action(() => _lblInfo.Text = text)); else _lblInfo.Text = text;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
