// Stand-in for the Stimulsoft report engine (Stimulsoft.Report.StiReport). It keeps the layout bytes it
// is given, registers data sources, business objects and variables, and shows them in a plain window
// (StiDataWindow) for Show, Print and Design. No layout is rendered and nothing is sent to a printer.
using Stimulsoft.Report.Dictionary;
using System.IO;
using System.Text;

namespace Stimulsoft.Report
{
    /// <summary>One report: its layout bytes, its dictionary and the data registered for it.</summary>
    public class StiReport
    {
        private byte[] _layout = new byte[0];

        public StiReport()
        {
            Dictionary = new StiDictionary();
        }

        /// <summary>Variables, databases and data sources of the report.</summary>
        public StiDictionary Dictionary { get; }

        /// <summary>Name shown in the window title; a loaded file gives its name.</summary>
        public string ReportName { get; set; } = "Report";

        /// <summary>The report that Render works on: this stand-in compiles nothing, so it is the report itself.</summary>
        public StiReport CompiledReport => this;

        #region Layout
        /// <summary>Reads the layout file as it is.</summary>
        public void Load(string path)
        {
            _layout = File.ReadAllBytes(path);
            ReportName = Path.GetFileNameWithoutExtension(path);
        }

        public void Load(byte[] bytes)
        {
            _layout = bytes == null ? new byte[0] : (byte[])bytes.Clone();
        }

        public void LoadFromString(string layout)
        {
            Load(Encoding.UTF8.GetBytes(layout ?? ""));
        }

        /// <summary>Writes the layout back as it was loaded (nothing for a new report).</summary>
        public void Save(string path)
        {
            File.WriteAllBytes(path, _layout);
        }

        public string SaveToString()
        {
            return Encoding.UTF8.GetString(_layout);
        }
        #endregion

        #region Data
        /// <summary>Registers a data source under a name; a later call with the same name replaces it.</summary>
        public void RegData(string name, object data)
        {
            Dictionary.DataStore[name ?? ""] = data;
        }

        /// <summary>Registers an object or list whose properties the report reads.</summary>
        public void RegBusinessObject(string name, object value)
        {
            Dictionary.BusinessObjects[name ?? ""] = value;
        }
        #endregion

        #region Output
        /// <summary>Nothing is drawn: the data window reads the registered data as it is when shown.</summary>
        public void Render()
        {
            Dictionary.Synchronize();
        }

        public void Render(bool showProgress)
        {
            Render();
        }

        /// <summary>Shows the registered data in a window that does not block the caller.</summary>
        public void Show()
        {
            Render();
            StiDataWindow.Open(this, "Preview", false);
        }

        /// <summary>Shows the registered data; as a modal window when asked to.</summary>
        public void Show(bool showInPreviewMode)
        {
            Render();
            StiDataWindow.Open(this, "Preview", showInPreviewMode);
        }

        /// <summary>Shows the data that would be printed, without blocking the caller; nothing is sent to a printer.</summary>
        public void Print()
        {
            Print(true, 1);
        }

        public void Print(bool showPrintDialog)
        {
            Print(showPrintDialog, 1);
        }

        public void Print(bool showPrintDialog, int copies)
        {
            Render();
            StiDataWindow.Open(this, "Print (" + copies + ")", false);
        }

        /// <summary>Writes the registered data as a plain text listing (one block per table, columns separated by
        /// tabs), whatever the format asked for.</summary>
        public void ExportDocument(StiExportFormat format, string fileName)
        {
            Render();
            var text = new StringBuilder();
            text.AppendLine(ReportName + " (" + format + ")");
            foreach (var pair in StiDataWindow.Tables(this))
            {
                text.AppendLine();
                text.AppendLine(pair.Key);
                var columns = new System.Collections.Generic.List<string>();
                foreach (System.Data.DataColumn c in pair.Value.Columns) columns.Add(c.ColumnName);
                text.AppendLine(string.Join("\t", columns));
                foreach (System.Data.DataRow row in pair.Value.Rows)
                    text.AppendLine(string.Join("\t", System.Array.ConvertAll(row.ItemArray, v => System.Convert.ToString(v))));
            }
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        /// <summary>Shows the report's data for checking; the layout itself is not edited.</summary>
        public void Design()
        {
            StiDataWindow.Open(this, "Design", true);
        }
        #endregion
    }
}
