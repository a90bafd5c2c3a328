// Stand-in for the Stimulsoft report viewer, printer and designer windows: one plain window that lists
// what was registered for a report (its variables and each data source as a table). No layout is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Stimulsoft.Report
{
    internal static class StiDataWindow
    {
        /// <summary>Opens the window for the report; modal when asked to.</summary>
        public static void Open(StiReport report, string mode, bool modal)
        {
            var form = Build(report, mode);
            if (modal)
            {
                using (form) form.ShowDialog();
            }
            else
            {
                form.Show();
            }
        }

        public static Form Build(StiReport report, string mode)
        {
            var form = new Form
            {
                Text = mode + " - " + report.ReportName,
                Size = new Size(900, 600),
                StartPosition = FormStartPosition.CenterScreen,
            };
            var tabs = new TabControl { Dock = DockStyle.Fill };
            Fill(tabs, report);
            form.Controls.Add(tabs);
            return form;
        }

        /// <summary>Puts one page per table of the report into the tab control, replacing what it held.</summary>
        public static void Fill(TabControl tabs, StiReport report)
        {
            tabs.TabPages.Clear();
            if (report == null) return;
            foreach (var pair in Tables(report))
            {
                var page = new TabPage(pair.Key);
                page.Controls.Add(new DataGridView
                {
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                    DataSource = pair.Value,
                });
                tabs.TabPages.Add(page);
            }
        }

        /// <summary>The variables and every registered source, each as a table, in registration order.</summary>
        public static List<KeyValuePair<string, DataTable>> Tables(StiReport report)
        {
            var result = new List<KeyValuePair<string, DataTable>>();
            var variables = new DataTable("Variables");
            variables.Columns.Add("Name");
            variables.Columns.Add("Value");
            foreach (var v in report.Dictionary.Variables)
                variables.Rows.Add(v.Name, Convert.ToString(v.Value));
            result.Add(new KeyValuePair<string, DataTable>("Variables", variables));

            foreach (var pair in report.Dictionary.DataStore.Concat(report.Dictionary.BusinessObjects))
            {
                if (pair.Value is DataSet ds)
                {
                    foreach (DataTable t in ds.Tables)
                        result.Add(new KeyValuePair<string, DataTable>(pair.Key + "." + t.TableName, t));
                }
                else
                {
                    result.Add(new KeyValuePair<string, DataTable>(pair.Key, ToTable(pair.Value)));
                }
            }
            return result;
        }

        /// <summary>A table of the value: a table as it is, a list row by row, one object as one row.</summary>
        public static DataTable ToTable(object value)
        {
            if (value is DataTable table) return table;
            if (value is DataView view) return view.ToTable();
            var rows = value is IEnumerable list && !(value is string)
                ? list.Cast<object>().ToList()
                : new List<object> { value };
            var result = new DataTable();
            var items = rows.Where(r => r != null).ToList();
            if (items.Count == 0) return result;
            var first = items[0].GetType();
            if (first.IsPrimitive || first == typeof(string) || first == typeof(decimal) || first == typeof(DateTime) || first == typeof(Guid))
            {
                result.Columns.Add("Value");
                foreach (var item in items) result.Rows.Add(Convert.ToString(item));
                return result;
            }
            var props = TypeDescriptor.GetProperties(items[0]).Cast<PropertyDescriptor>().ToList();
            foreach (var p in props) result.Columns.Add(p.Name);
            foreach (var item in items)
            {
                var itemProps = TypeDescriptor.GetProperties(item);
                result.Rows.Add(props.Select(p =>
                {
                    var own = itemProps.Find(p.Name, false);
                    try { return (object)Convert.ToString(own?.GetValue(item)); }
                    catch (Exception ex) { return ex.GetType().Name; }
                }).ToArray());
            }
            return result;
        }
    }
}
