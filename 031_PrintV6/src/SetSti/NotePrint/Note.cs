/*
 * Wraps a ReportGenerator set up for the Note report type. The paper layout is fixed when the
 * object is built, and the data comes as a DataView, a DataSet or nothing, with more views passed
 * on later through AddView. Print, printer output, preview and design calls all go straight to
 * that one generator.
 */
using System.Data;
using PacketParser.BusinessLayer;

namespace PrintV6.SetSti.NotePrint
{
    public class Note
    {
        /// <summary>
        /// Only the DataSet constructor sets this, and only the DataView constructor sets _dv.
        /// </summary>
        private DataSet _ds;
        private DataView _dv;
        private ReportGenerator _cls;
        private PacketParser.Entities.ENPrintType _paper;

        public Note(PacketParser.Entities.ENPrintType paper, DataView dv)
        {
            _paper = paper;
            _dv = dv;
            _cls = new ReportGenerator(PacketParser.Entities.StiType.Note, _paper, dv);
        }


        public Note(PacketParser.Entities.ENPrintType paper, DataSet ds)
        {
            _paper = paper;
            _ds = ds;
            _cls = new ReportGenerator(PacketParser.Entities.StiType.Note, _paper, _ds);
        }

        public Note(PacketParser.Entities.ENPrintType paper)
        {
            _paper = paper;
            _cls = new ReportGenerator(PacketParser.Entities.StiType.Note, _paper);
        }

        public Note()
        {
            // With no arguments, the paper layout defaults to Vertical5_5.
            _paper = PacketParser.Entities.ENPrintType.Vertical5_5;
            _cls = new ReportGenerator(PacketParser.Entities.StiType.Note, _paper);
        }

        public ReturnedSaveFuncInfo Print()
        {
            return _cls.Print();
        }

        public ReturnedSaveFuncInfo PrintToPrinter()
        {
            return _cls.Print2Printer();
        }

        public ReturnedSaveFuncInfo PrintPreview()
        {
            return _cls.PrintPreview();
        }

        public ReturnedSaveFuncInfo Design()
        {
            return _cls.Design();
        }

        /// <summary>
        /// Hands the view to the generator and leaves _dv unchanged.
        /// </summary>
        public void AddView(DataView dv)
        {
            _cls.AddView(dv);
        }
    }
}
