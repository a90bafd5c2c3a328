using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Data;

namespace PrintV6
{
    /// <summary>
    /// The older way of making a report (SetSti/NotePrint's Note): a kind, a paper and the rows as a view or a data set,
    /// with no context, so no stored layout is looked up; each call answers with the printer's result.
    /// </summary>
    public partial class ReportGenerator
    {
        private readonly List<object> _dataSources = new List<object>();

        public ReportGenerator(StiType stiType, ENPrintType paper) : this(null, stiType, paper, null)
        {
        }

        public ReportGenerator(StiType stiType, ENPrintType paper, DataView dv) : this(stiType, paper)
        {
            AddView(dv);
        }

        public ReportGenerator(StiType stiType, ENPrintType paper, DataSet ds) : this(stiType, paper)
        {
            if (ds != null)
                _dataSources.Add(ds);
        }

        /// <summary>Adds the rows to those the report gets (under their table's name).</summary>
        public void AddView(DataView dv)
        {
            if (dv != null)
                _dataSources.Add(dv);
        }

        public ReturnedSaveFuncInfo Print() => Result(PrintAsync(null).GetAwaiter().GetResult());

        public ReturnedSaveFuncInfo Print2Printer() => Result(Print2PrinterAsync(null).GetAwaiter().GetResult());

        public ReturnedSaveFuncInfo PrintPreview() => Result(PrintPreviewAsync(null).GetAwaiter().GetResult());

        public ReturnedSaveFuncInfo Design() => Result(DesignAsync().GetAwaiter().GetResult() != null);

        private ReturnedSaveFuncInfo Result(bool done)
            => done ? new ReturnedSaveFuncInfo() : new ReturnedSaveFuncInfo().AddError($"Report {StiType} was not printed");
    }
}
