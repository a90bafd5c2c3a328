/*
 * Builds a fixed dialog in code for one document's report. An optional panel holds the customer's
 * name, phone, mobile and address, and three buttons sit below it. Setting CustomerMotefareghe
 * fills and shows the panel. On each click RunAsync copies the boxes back into that object, saves
 * it when IsSaveMotefareghe is set, and stops on a failed save. Otherwise it makes a fresh
 * ReportGenerator for the document and runs the button's action. Only the print button closes the
 * window, with OK.
 */
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrintV6.UI
{
    /// <summary>
    /// Print window of one document (sanadGuid of the given document type): print, preview or design
    /// its report. With CustomerMotefareghe set, the misc customer's name, phone, mobile and address
    /// are shown for editing first; with IsSaveMotefareghe they are saved for the document before the
    /// report is made. A print closes the window with OK.
    /// </summary>
    public class FRMPrint : CacheBaseForm
    {
        private readonly StiType _type;
        private readonly Guid _sanadGuid;
        private readonly Document _document;
        private readonly List<object> _listData;
        private readonly Dictionary<string, string> _variables;
        private readonly TextBox txtName, txtTel, txtMob, txtAddress;
        private readonly Panel pnlCustomer;
        private SanadPrintBusiness _customerMotefareghe;

        /// <summary>مشخصات مشتری متفرقه ای که روی چاپ می آید</summary>
        public SanadPrintBusiness CustomerMotefareghe
        {
            get => _customerMotefareghe;
            // Setting null hides the panel and empties all four boxes, so RunAsync then skips the
            // customer step.
            set
            {
                _customerMotefareghe = value;
                // The panel stays hidden until a non-null value is given.
                pnlCustomer.Visible = value != null;
                txtName.Text = value?.Name ?? "";
                txtTel.Text = value?.Tel ?? "";
                txtMob.Text = value?.Mob ?? "";
                txtAddress.Text = value?.Address ?? "";
            }
        }

        /// <summary>مشخصات مشتری متفرقه پیش از چاپ ذخیره شود</summary>
        public bool IsSaveMotefareghe { get; set; }

        /// <summary>
        /// document gives both the window title and the SanadType that is sent to the report.
        /// </summary>
        public FRMPrint(string contextGuid, StiType type, Guid sanadGuid, Document document, List<object> listData = null,
            Dictionary<string, string> variables = null) : base(contextGuid)
        {
            _type = type;
            _sanadGuid = sanadGuid;
            _document = document;
            _listData = listData;
            _variables = variables;

            Text = Utilities.GetTranslate("چاپ") + " " + Utilities.GetDisplay(document);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            // The height of 230 fits the 160-pixel panel above the button row at y 180.
            ClientSize = new Size(380, 230);
            KeyPreview = true;

            // The panel keeps its space even while hidden, since the buttons are placed below it
            // regardless.
            pnlCustomer = new Panel { Location = new Point(0, 0), Size = new Size(380, 160), Visible = false };
            // Fields sit 35 pixels apart (tops 10, 45, 80, 115), and each label is offset 3 pixels
            // down so it lines up with its box.
            txtName = AddField("نام", 10);
            txtTel = AddField("تلفن", 45);
            txtMob = AddField("موبایل", 80);
            txtAddress = AddField("آدرس", 115);
            Controls.Add(pnlCustomer);

            // The window closes only when RunAsync returns true, that is, when no customer save
            // failed. RunAsync takes a Func returning a plain Task, so the printer's own bool is
            // not part of that result.
            AddButton("چاپ", 12, async () => { if (await RunAsync(r => r.Print2PrinterAsync(this))) { DialogResult = DialogResult.OK; Close(); } });
            AddButton("پیش نمایش", 132, async () => await RunAsync(r => r.PrintPreviewAsync(this)));
            // The designer call takes no owner window.
            AddButton("طراحی", 252, async () => await RunAsync(r => r.DesignAsync()));
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private TextBox AddField(string caption, int top)
        {
            pnlCustomer.Controls.Add(new Label { Text = Utilities.GetTranslate(caption), Location = new Point(290, top + 3), AutoSize = true });
            var txt = new TextBox { Location = new Point(12, top), Width = 270 };
            pnlCustomer.Controls.Add(txt);
            return txt;
        }

        private void AddButton(string text, int left, Func<Task> action)
        {
            // Buttons are 116 wide at x 12, 132 and 252, in one row under the panel.
            var btn = new Button { Text = Utilities.GetTranslate(text), Location = new Point(left, 180), Size = new Size(116, 34) };
            btn.Click += async (s, e) =>
            {
                try
                {
                    // The button is disabled while its action runs and re-enabled in finally;
                    // errors only go to the Serilog log.
                    btn.Enabled = false;
                    await action();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                finally
                {
                    btn.Enabled = true;
                }
            };
            Controls.Add(btn);
        }

        /// <summary>Saves the misc customer when asked, then runs the report action; false when the save failed.</summary>
        private async Task<bool> RunAsync(Func<ReportGenerator, Task> action)
        {
            // The boxes are copied back even when IsSaveMotefareghe is off, so the caller's object
            // carries the edits either way.
            if (_customerMotefareghe != null)
            {
                _customerMotefareghe.Name = txtName.Text;
                _customerMotefareghe.Tel = txtTel.Text;
                _customerMotefareghe.Mob = txtMob.Text;
                _customerMotefareghe.Address = txtAddress.Text;
                if (IsSaveMotefareghe)
                {
                    var res = await _customerMotefareghe.SaveAsync();
                    // A failed save shows its message and returns before any report is made, so
                    // the window stays open.
                    if (res.HasError)
                    {
                        MessageBox.Show(this, res.ErrorMessage, Utilities.GetTranslate("پیغام سیستم"));
                        return false;
                    }
                }
            }
            // A new generator is created, with its stored-layout lookup, on every click.
            var generator = await ReportGenerator.GetFactoryAsync(ContextGuid, _type, _variables);
            generator.SanadGuid = _sanadGuid;
            // SanadType is the int value of the Document enum member given to the constructor.
            generator.SanadType = (int)_document;
            // Without rows, the generator keeps its own empty list rather than null.
            if (_listData != null)
                generator.ListData = _listData;
            await action(generator);
            return true;
        }
    }
}
