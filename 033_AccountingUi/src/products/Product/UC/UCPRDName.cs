using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The list under the product-name box of the product form: the names of stored products that
    /// contain the typed text, so that a product is not defined twice. Empty text or no match
    /// hides it.
    /// </summary>
    public class UCPRDName : UserControl
    {
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private CancellationTokenSource _token;

        public string ContextGuid { get; set; }

        public UCPRDName() => Controls.Add(_list);

        /// <summary>Shows the first 50 stored names containing text (case-insensitive).</summary>
        public async Task ShowSimilarAsync(string text)
        {
            try
            {
                _token?.Cancel();
                _token = new CancellationTokenSource(30000);
                var token = _token.Token;
                text = text?.Trim() ?? "";
                if (text.Length == 0 || string.IsNullOrEmpty(ContextGuid))
                {
                    Visible = false;
                    return;
                }
                var all = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, null, token);
                if (token.IsCancellationRequested || IsDisposed) return;
                var names = (all ?? Enumerable.Empty<ProductCompactBusiness>())
                    .Select(p => p.Name)
                    .Where(n => n != null && n.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Distinct().Take(50).ToList();
                _list.DataSource = names;
                Visible = names.Count > 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
