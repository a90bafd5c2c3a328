using System.Windows.Forms;

namespace AccountingUi.SiteManagement
{
    /// <summary>
    /// The site texts' editor (product descriptions, the order-taker app's rules): the page is edited as its HTML
    /// markup, which <see cref="Html"/> reads and sets. Written from the forms that use it.
    /// </summary>
    public class Editor : UserControl
    {
        private readonly TextBox _source;

        public Editor()
        {
            _source = new TextBox
            {
                Multiline = true,
                AcceptsReturn = true,
                AcceptsTab = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                Dock = DockStyle.Fill,
                RightToLeft = RightToLeft.No,
                Name = "txtHtml"
            };
            Controls.Add(_source);
        }

        /// <summary>The HTML of the page; null sets an empty page.</summary>
        public string Html
        {
            get => _source.Text;
            set => _source.Text = value ?? "";
        }
    }
}
