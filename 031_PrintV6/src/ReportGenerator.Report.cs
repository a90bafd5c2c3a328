using EntityCache;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrintV6
{
    /// <summary>
    /// One report of a kind (StiType): its layout is the stored report of that kind (ReportGeneratorBusiness), or, where
    /// none is stored, the kind's layout file (the cheque leaf's: SetSti/ClsCheckPrint);
    /// the caller sets the document (SanadGuid, SanadType), the stored selection (RefrenceId), rows (ListData)
    /// and extra variables (DictionaryVariable), then prints, previews, designs or exports it through _CLSPrint.
    /// </summary>
    public partial class ReportGenerator : IHasContext
    {
        public string ContextGuid { get; set; }
        public StiType StiType { get; private set; }
        /// <summary>Paper the caller asked for; null when the kind has one layout for every paper.</summary>
        public ENPrintType? PrintType { get; private set; }
        public Guid SanadGuid { get; set; }
        public int SanadType { get; set; }
        public int RefrenceId { get; set; }
        public List<object> ListData { get; set; } = new List<object>();
        public Dictionary<string, string> DictionaryVariable { get; set; }
        /// <summary>Print goes to the preview instead of the printer.</summary>
        public bool DisplayePrintPreview { get; set; }
        /// <summary>Company details handed to the report ("مشخصات_شرکت") when a call asks for them.</summary>
        public object CompanyInfo { get; set; }
        /// <summary>The stored layout; null when none is stored for the kind.</summary>
        public ReportGeneratorBusiness Layout { get; private set; }

        private ReportGenerator(string contextGuid, StiType stiType, ENPrintType? printType, Dictionary<string, string> dictionaryVariable)
        {
            ContextGuid = contextGuid;
            StiType = stiType;
            PrintType = printType;
            DictionaryVariable = dictionaryVariable;
        }

        public static Task<ReportGenerator> GetFactoryAsync(string contextGuid, StiType stiType, Dictionary<string, string> dictionaryVariable = null, CancellationToken token = default)
            => CreateAsync(contextGuid, stiType, null, dictionaryVariable, token);

        public static Task<ReportGenerator> GetFactoryAsync(string contextGuid, StiType stiType, ENPrintType printType, CancellationToken token = default)
            => CreateAsync(contextGuid, stiType, printType, null, token);

        private static async Task<ReportGenerator> CreateAsync(string contextGuid, StiType stiType, ENPrintType? printType,
            Dictionary<string, string> dictionaryVariable, CancellationToken token)
        {
            var generator = new ReportGenerator(contextGuid, stiType, printType, dictionaryVariable);
            try
            {
                // A program with no accounting database (the cheque printer) has no cache for its context: no layout
                // is stored there, so the kind's own layout file is used.
                if (ClsCache.GetCache(contextGuid) == null)
                    return generator;
                var list = await ReportGeneratorBusiness.GetAllAsync(contextGuid, new ReportGeneratorFilter { Type = stiType, Status = true }, token);
                // The newest version of the kind is used.
                generator.Layout = list?.Where(p => p.Type == stiType).OrderByDescending(p => p.Version).FirstOrDefault();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Report layout of {stiType}");
            }

            return generator;
        }

        /// <summary>The report with its layout (when one is stored) and the caller's variables.</summary>
        private StiReport BuildReport()
        {
            var st = new StiReport();
            if (!string.IsNullOrEmpty(Layout?.Rpt))
                st.LoadFromString(Layout.Rpt);
            else if (StiType == StiType.CHECKPRINT)
                SetSti.ClsCheckPrint.GetSti(st);
            st.ReportName = string.IsNullOrEmpty(Layout?.Title) ? StiType.ToString() : Layout.Title;
            if (DictionaryVariable != null)
                foreach (var item in DictionaryVariable)
                    st.Dictionary.Variables.Add(item.Key, item.Value);
            foreach (var source in _dataSources)
                st.RegData(source is DataView dv ? dv.Table?.TableName : "منبع داده ها", source);
            return st;
        }

        private _CLSPrint Printer => new _CLSPrint(ContextGuid);

        /// <summary>Prints, or shows the preview when DisplayePrintPreview is set.</summary>
        public Task<bool> PrintAsync(IWin32Window owner, CancellationToken token = default, bool withCompanyInfo = false)
        {
            token.ThrowIfCancellationRequested();
            return DisplayePrintPreview ? PrintPreviewAsync(owner, withCompanyInfo) : Print2PrinterAsync(owner, withCompanyInfo);
        }

        public Task<bool> Print2PrinterAsync(IWin32Window owner, bool withCompanyInfo = false)
            => Printer.Print2PrinterAsync(BuildReport(), SanadGuid, SanadType, ListData, RefrenceId, withCompanyInfo ? CompanyInfo : null);

        public Task<bool> PrintPreviewAsync(IWin32Window owner, bool withCompanyInfo = false)
            => Printer.PrintPreviewAsync(BuildReport(), SanadGuid, SanadType, ListData, RefrenceId, withCompanyInfo ? CompanyInfo : null);

        /// <summary>Exports the report under the title, asking where to save it.</summary>
        public Task<bool> ExportReportAsync(IWin32Window owner, string title, StiExportFormat format)
            => ExportReportAsync(owner, title, true, format);

        /// <summary>
        /// Exports the report with the document, selection, rows and variables it would print with. With
        /// showSaveDialog the user picks the file (the name suggested); otherwise it goes to the report folder
        /// under the name. False when nothing was written (cancelled, or the error was logged).
        /// </summary>
        public Task<bool> ExportReportAsync(IWin32Window owner, string fileName, bool showSaveDialog, StiExportFormat format)
        {
            try
            {
                var extension = ExportExtension(format);
                var name = string.IsNullOrWhiteSpace(fileName) ? StiType.ToString() : fileName;
                if (!name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                    name += extension;
                string path;
                if (showSaveDialog)
                {
                    using var dialog = new SaveFileDialog { FileName = name, Filter = $"{format}|*{extension}" };
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                        return Task.FromResult(false);
                    path = dialog.FileName;
                }
                else
                {
                    path = System.IO.Path.Combine(ReportPath.Create(), name);
                }

                var st = BuildReport();
                st.Dictionary.Variables.Add("SanadGuid", SanadGuid);
                st.Dictionary.Variables.Add("RefrenceId", RefrenceId);
                st.Dictionary.Variables.Add("SanadType", SanadType);
                if (ListData?.Count > 0)
                    st.RegBusinessObject("مشخصات_داده", ListData);
                st.ExportDocument(format, path);
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Export of {StiType}");
                return Task.FromResult(false);
            }
        }

        private static string ExportExtension(StiExportFormat format) => format switch
        {
            StiExportFormat.Pdf => ".pdf",
            StiExportFormat.Html => ".html",
            StiExportFormat.Word2007 => ".docx",
            StiExportFormat.Excel => ".xls",
            StiExportFormat.Excel2007 => ".xlsx",
            StiExportFormat.Csv => ".csv",
            StiExportFormat.ImageJpeg => ".jpg",
            StiExportFormat.ImagePng => ".png",
            _ => ".txt"
        };

        /// <summary>Opens the designer; an empty string means it opened, null that the error was logged.</summary>
        public Task<string> DesignAsync(bool withCompanyInfo = false)
            => Task.FromResult(Printer.Design(BuildReport(), SanadGuid, SanadType, ListData, RefrenceId, withCompanyInfo ? CompanyInfo : null));
    }
}
