/*
 * Builds a small fixed dialog in code: a combo of report kinds and three buttons. Each click asks
 * GetFactoryAsync for a fresh ReportGenerator of the kind picked in the combo. It fills that
 * generator with the document, selection, rows and company details kept from the constructor, then
 * prints, previews or opens the designer, and nothing carries from one click to the next. The
 * combo index is used directly as the index into _types, so both must keep the same order.
 */
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrintV6.UI
{
    /// <summary>
    /// Print window for one or more report kinds: the user picks the kind (when there are several)
    /// and prints, previews or designs it; the document (sanadGuid), the stored selection (sp_value),
    /// the rows, the company details and the name/value pairs go to the report as given.
    /// </summary>
    public class FRMGenericPrint : CacheBaseForm
    {
        private readonly List<StiType> _types;
        private readonly Guid? _sanadGuid;
        private readonly int _spValue;
        private readonly List<object> _listData;
        private readonly object _companyInfo;
        private readonly Tuple<string, string>[] _variables;
        private readonly ComboBox cmbType;

        /// <summary>
        /// The single-kind form passes no company details, so its buttons call with withCompanyInfo
        /// false.
        /// </summary>
        public FRMGenericPrint(string contextGuid, StiType type, Guid? sanadGuid = null, int sp_value = 0,
            List<object> listData = null, params Tuple<string, string>[] variables)
            : this(contextGuid, new List<StiType> { type }, sanadGuid, sp_value, listData, null, variables)
        {
        }

        public FRMGenericPrint(string contextGuid, List<StiType> types, Guid? sanadGuid = null, int sp_value = 0,
            List<object> listData = null, object companyInfo = null, params Tuple<string, string>[] variables)
            : base(contextGuid)
        {
            // A null list gives an empty combo with nothing selected.
            _types = types ?? new List<StiType>();
            _sanadGuid = sanadGuid;
            _spValue = sp_value;
            _listData = listData;
            _companyInfo = companyInfo;
            // An explicit null for the params array becomes empty, so CreateReportAsync's Where
            // and GroupBy always have a sequence.
            _variables = variables ?? new Tuple<string, string>[0];

            Text = Utilities.GetTranslate("چاپ");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(380, 110);
            KeyPreview = true;

            // The combo can only be changed when there is more than one kind; with one kind it
            // still shows and selects it.
            cmbType = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(12, 12),
                Width = 356,
                Enabled = _types.Count > 1
            };
            // Items are added in _types order, so item i stands for _types[i].
            foreach (var t in _types)
                cmbType.Items.Add(Utilities.GetDisplay(t));
            if (cmbType.Items.Count > 0)
                cmbType.SelectedIndex = 0;
            Controls.Add(cmbType);

            // withCompanyInfo is true exactly when company details were given, so the report
            // receives them only then.
            AddButton("چاپ", 12, async () => await (await CreateReportAsync())?.Print2PrinterAsync(this, _companyInfo != null));
            AddButton("پیش نمایش", 132, async () => await (await CreateReportAsync())?.PrintPreviewAsync(this, _companyInfo != null));
            // The designer call takes no owner window.
            AddButton("طراحی", 252, async () => await (await CreateReportAsync())?.DesignAsync(_companyInfo != null));
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// Buttons sit in one row at y 60, 116 wide, starting at x 12, 132 and 252, which leaves a
        /// 4-pixel gap (12 + 116 = 128, next at 132).
        /// </summary>
        private void AddButton(string text, int left, Func<Task> action)
        {
            var btn = new Button
            {
                Text = Utilities.GetTranslate(text),
                Location = new Point(left, 60),
                Size = new Size(116, 34)
            };
            btn.Click += async (s, e) =>
            {
                try
                {
                    // The button stays disabled while its action runs, so repeated clicks cannot
                    // start overlapping runs. The finally block re-enables it even after an error.
                    btn.Enabled = false;
                    await action();
                }
                catch (Exception ex)
                {
                    // Errors are only written to the Serilog log; the user sees no message.
                    Log.Error(ex, "");
                }
                finally
                {
                    btn.Enabled = true;
                }
            };
            Controls.Add(btn);
        }

        /// <summary>The generator of the chosen kind with everything the caller gave; null when no kind is chosen.</summary>
        private async Task<ReportGenerator> CreateReportAsync()
        {
            // This guards against an empty combo, where SelectedIndex is -1.
            if (cmbType.SelectedIndex < 0 || cmbType.SelectedIndex >= _types.Count)
                return null;
            // Duplicate names keep the last value: ("a","1") then ("a","2") gives a = "2". Without
            // the GroupBy, ToDictionary would throw on the repeat. Null tuples are dropped.
            var generator = await ReportGenerator.GetFactoryAsync(ContextGuid, _types[cmbType.SelectedIndex],
                _variables.Where(p => p != null).GroupBy(p => p.Item1).ToDictionary(g => g.Key, g => g.Last().Item2));
            // With no document given, the generator gets Guid.Empty.
            generator.SanadGuid = _sanadGuid ?? Guid.Empty;
            generator.RefrenceId = _spValue;
            // Without rows, the generator keeps its own empty list rather than null.
            if (_listData != null)
                generator.ListData = _listData;
            // CompanyInfo is always set, but it only reaches the report when a button passes
            // withCompanyInfo true.
            generator.CompanyInfo = _companyInfo;
            return generator;
        }
    }
}
