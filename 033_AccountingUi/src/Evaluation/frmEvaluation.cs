/*
 * Builds the revaluation editor in code: a grid bound to the evaluation's detail rows, a header
 * with date and description, and a save button. Saving runs from the button or F5 and writes the
 * header values into the business object before saving it for the depot system. A returned error
 * shows a warning and leaves the form open. Success closes it with OK, and Escape closes it
 * without saving.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Evaluation;
using FormCustom;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Evaluation
{
    /// <summary>
    /// One stock revaluation (تجدید ارزیابی): its date and description and, per product, the last kardex price and
    /// quantity with the new price the user edits. Save stores the revaluation and closes with OK.
    /// </summary>
    public class frmEvaluation : AccountingBaseForm
    {
        private readonly EvaluationBusiness _cls;
        private readonly DataGridView DGrid;
        private readonly TextBox TXTDescription;
        private readonly DateTimePicker DTPDate;

        public frmEvaluation(string contextGuid, EvaluationBusiness evaluation) : base(contextGuid)
        {
            _cls = evaluation;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.ReadOnly = false;
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.IdProduct), "کد کالا");
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.ProductName), "نام کالا");
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.UnitName), "واحد");
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.LastQuantity), "موجودی");
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.LastKardexPrice), "آخرین نرخ کاردکس");
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.NewPrice), "نرخ جدید");
            DGrid.AddBoundColumn(nameof(EvaluationDetailModel.NewTotalPrice), "ارزش جدید");
            foreach (DataGridViewColumn column in DGrid.Columns)
                column.ReadOnly = column.DataPropertyName != nameof(EvaluationDetailModel.NewPrice);
            // A value the cell cannot convert, such as text in the price column, is dropped
            // quietly instead of throwing or raising the grid's default error dialog.
            DGrid.DataError += (s, e) => e.ThrowException = false;
            // The grid is bound to a new list built from ListDetail, not to ListDetail itself.
            DGrid.DataSource = _cls.ListDetail.ToList();

            // A default DateM shows today's date instead of the minimum date.
            DTPDate = new DateTimePicker { Dock = DockStyle.Right, Width = 160, Value = _cls.DateM == default ? DateTime.Now : _cls.DateM };
            TXTDescription = new TextBox { Dock = DockStyle.Fill, Text = _cls.Description };
            var header = new Panel { Dock = DockStyle.Top, Height = 30 };
            header.Controls.Add(TXTDescription);
            header.Controls.Add(DTPDate);

            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ذخیره (F5)");
            btnSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(btnSave);
            Controls.Add(DGrid);
            Controls.Add(header);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, PacketParser.Utilities.GetTranslate("تجدید ارزیابی شماره ") + _cls.Id2, 900, 520);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                    await SaveAsync();
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private async Task SaveAsync()
        {
            try
            {
                // Commits a cell still in edit mode, so a price typed but not yet left is part of
                // the save.
                DGrid.EndEdit();
                _cls.DateM = DTPDate.Value;
                _cls.Description = TXTDescription.Text;
                var res = await _cls.SaveAsync(EnSystem.Depot);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
