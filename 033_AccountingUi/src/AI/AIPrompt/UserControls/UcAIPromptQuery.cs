using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.AI.Records;
using Serilog;

namespace AccountingUi.AI.AIPrompt.UserControls
{
    /// <summary>
    /// One query of an AI prompt on the queries page (frm03_AIPropmtQueries): its title and its
    /// text, and a delete button that asks the page to remove this row (OnDeleteRequest with the
    /// row's Guid). A row is kept on save only when DataIsValid (the query text is not empty).
    /// </summary>
    public class UcAIPromptQuery : UserControl
    {
        private readonly TextBox txtTitle;
        private readonly TextBox txtQuery;
        private readonly Button btnDelete;

        /// <summary>Tells this row apart from the other rows of the page.</summary>
        public Guid Guid { get; } = Guid.NewGuid();

        public string ContextGuid { get; private set; }

        /// <summary>Raised with Guid when the user deletes the row.</summary>
        public event Func<Guid, Task> OnDeleteRequest;

        public string Title => txtTitle.Text.Trim();
        public string Query => txtQuery.Text.Trim();
        public bool DataIsValid => !string.IsNullOrWhiteSpace(txtQuery.Text);

        public UcAIPromptQuery()
        {
            RightToLeft = RightToLeft.Yes;
            Height = 110;
            Padding = new Padding(4);

            txtTitle = new TextBox { Dock = DockStyle.Top };
            txtQuery = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
            btnDelete = new Button { Dock = DockStyle.Left, Width = 70, Text = Utilities.GetTranslate("حذف") };
            var lblTitle = new Label { Dock = DockStyle.Top, Height = 18, Text = Utilities.GetTranslate("عنوان") };
            var lblQuery = new Label { Dock = DockStyle.Top, Height = 18, Text = Utilities.GetTranslate("متن پرسش") };

            var fields = new Panel { Dock = DockStyle.Fill };
            fields.Controls.Add(txtQuery);
            fields.Controls.Add(lblQuery);
            fields.Controls.Add(txtTitle);
            fields.Controls.Add(lblTitle);
            Controls.Add(fields);
            Controls.Add(btnDelete);

            btnDelete.Click += BtnDelete_Click;
        }

        public void Init(string contextGuid, AIQuery item)
        {
            ContextGuid = contextGuid;
            txtTitle.Text = item?.Title ?? "";
            txtQuery.Text = item?.Query ?? "";
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var handler = OnDeleteRequest;
                if (handler != null)
                    await handler(Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
