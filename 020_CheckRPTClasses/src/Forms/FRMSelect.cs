/*
 * Lists cheques in a grid, one row each, with a print box that starts checked, and prints or
 * previews only the checked ones. The title takes the header's bank name, falling back to the
 * passed name. Each button click rebuilds the print objects from the rows' current state through
 * Checked, so box changes made just before the click are counted. Print sends every checked cheque
 * to the printer, and Preview shows each of them in turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CheckPrint;
using CheckPrint.Classes;
using FormCustom.Cache;
using PacketParser.Entities;

namespace CheckRPT.Forms
{
    /// <summary>
    /// The cheque print selection: the cheques of a list (the bank's, whose name's first word the caller passes) shown
    /// one to a row; Print prints the checked ones on the cheque printer (CheckPrint's CLSPrit), Preview shows them.
    /// </summary>
    public class FRMSelect : CacheBaseForm
    {
        private readonly DataGridView DGV;
        private readonly List<Row> _rows;

        public FRMSelect(string contextGuid, EnCheckPrintCallerForm callerForm, string bankName, List<CheckInfo> main, BankInfo header)
            : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("چاپ چک") + " - " + (header?.Name ?? bankName);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(700, 400);
            // Each row wraps one cheque from the list; a null list leaves the grid empty.
            _rows = (main ?? new List<CheckInfo>()).Select(q => new Row { Cheque = q }).ToList();
            // Adding rows is turned off so the grid holds only the given cheques. The binding list
            // wraps _rows, so checkbox edits land in the same Row objects that Checked reads.
            DGV = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, DataSource = new BindingList<Row>(_rows) };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var btnPrint = new Button { Text = PacketParser.Utilities.GetTranslate("چاپ"), Width = 100 };
            var btnPreview = new Button { Text = PacketParser.Utilities.GetTranslate("پیش نمایش"), Width = 100 };
            btnPrint.Click += (s, e) => Checked().ForEach(p => p.Print2Printer(this));
            btnPreview.Click += (s, e) => Checked().ForEach(p => p.PrintPreview(this));
            buttons.Controls.AddRange(new Control[] { btnPrint, btnPreview });
            Controls.Add(DGV);
            Controls.Add(buttons);
        }

        private List<CLSPrit> Checked()
        {
            // Commits a checkbox still in edit; without this the last box clicked before pressing
            // a button would not yet be in Row.Print.
            DGV.EndEdit();
            return _rows.Where(r => r.Print).Select(r => new CLSPrit(r.Cheque.DateM, r.Cheque.Price, r.Cheque.NationalCode, r.Cheque.DarVajh, ContextGuid)).ToList();
        }

        private sealed class Row
        {
            internal CheckInfo Cheque;
            [DisplayName("چاپ")] public bool Print { get; set; } = true;
            [DisplayName("شماره چک")] public string Number => Cheque.Number;
            /// <summary>
            /// Shows the stored date converted to the Shamsi calendar.
            /// </summary>
            [DisplayName("تاریخ")] public string Date => PacketParser.Calendar.MiladiToShamsi(Cheque.DateM);
            [DisplayName("مبلغ")] public decimal Price => Cheque.Price;
            [DisplayName("در وجه")] public string DarVajh => Cheque.DarVajh;
        }
    }
}
