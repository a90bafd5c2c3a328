/*
 * Builds a two-column form with one label and one input for each active parameter of a report,
 * then runs the report with the typed values. The constructor walks the parameter rows by
 * OrderIndex and picks a control by parameter type. It records each control in _inputs under the
 * parameter name. ShowReport later reads _inputs in that same order, turns each control into a
 * value, adds it to a freshly loaded report as a variable and shows the report. F5 and the Show
 * button both run it, and Escape closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.ReportGenarator.classes;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    /// <summary>
    /// The parameters of one report-generator report: one box per parameter of the report (a date, a number or
    /// an amount, or text), in its order. Show loads the report's layout, gives it each parameter as a variable
    /// of the parameter's name and shows it. Opened from the main menu it stands as a window of its own.
    /// </summary>
    public class FRMRPTGenFilter : AccountingBaseForm
    {
        private readonly ReportGeneratorBusiness _report;
        private readonly IMenuAccess _access;
        /// <summary>
        /// A list of pairs keeps the parameter order. If two parameters share a name, there are two
        /// entries, and both are added as variables.
        /// </summary>
        private readonly List<KeyValuePair<string, Control>> _inputs = new List<KeyValuePair<string, Control>>();

        public FRMRPTGenFilter(string contextGuid, ReportGeneratorBusiness report, bool isFromMenu, IMenuAccess access) : base(contextGuid)
        {
            // The report is read here and again at each Show, so a null report is refused at once.
            _report = report ?? throw new ArgumentNullException(nameof(report));
            _access = access;
            // Opened from the menu, the window gets a taskbar button of its own. Opened from the
            // report list, it does not.
            ShowInTaskbar = isFromMenu;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65));
            var names = SqlParameters.GetAll();
            // A null DetList yields a form with no inputs. Rows whose Status is false get no input
            // at all.
            foreach (var det in (_report.DetList ?? new List<ReportGeneratorDetBusiness>()).Where(d => d.Status).OrderBy(d => d.OrderIndex))
            {
                // The label is the Persian name that SqlParameters gives for the same parameter
                // name. If there is no match, or the FaName is null, the raw parameter name is
                // shown.
                var title = names.FirstOrDefault(n => n.Name == det.ParameterName)?.FaName ?? det.ParameterName;
                // Number and Price share an input that spans the whole decimal range. Any other
                // type gets a plain text box.
                Control input = det.ParameterType switch
                {
                    EnReportGeneratorFilterType.Date => new DateTimePicker { Dock = DockStyle.Fill },
                    EnReportGeneratorFilterType.Number or EnReportGeneratorFilterType.Price =>
                        new NumericUpDown { Dock = DockStyle.Fill, Maximum = decimal.MaxValue, Minimum = decimal.MinValue, ThousandsSeparator = true },
                    _ => new TextBox { Dock = DockStyle.Fill }
                };
                // A label followed by its input fills both columns, so each parameter takes one
                // row of the table.
                table.Controls.Add(new Label { Text = title, AutoSize = true, Anchor = AnchorStyles.Right });
                table.Controls.Add(input);
                _inputs.Add(new KeyValuePair<string, Control>(det.ParameterName, input));
            }

            var buttons = ListFormParts.NewButtonBar();
            var btnShow = ListFormParts.NewButton("نمایش (F5)");
            btnShow.Click += (s, e) => ShowReport();
            buttons.Controls.Add(btnShow);
            Controls.Add(table);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, _report.Title ?? "گزارش ساز", 480, 360);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    ShowReport();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private void ShowReport()
        {
            try
            {
                // A new report is loaded on every Show, so variables from an earlier run never
                // carry over.
                var report = new StiReport { ReportName = _report.Title };
                report.LoadFromString(_report.Rpt);
                foreach (var input in _inputs)
                {
                    // A date gives midnight of the chosen day, so a pick at 14:30 becomes 00:00. A
                    // number gives its decimal, and a text box gives its text.
                    object value = input.Value switch
                    {
                        DateTimePicker date => date.Value.Date,
                        NumericUpDown number => number.Value,
                        _ => input.Value.Text
                    };
                    report.Dictionary.Variables.Add(input.Key, value);
                }
                report.Show();
            }
            catch (Exception ex)
            {
                // A bad layout or a failure while showing is only logged, and the user sees
                // nothing.
                Log.Error(ex, "");
            }
        }
    }
}
