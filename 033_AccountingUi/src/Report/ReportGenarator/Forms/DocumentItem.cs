/*
 * Wraps a Document with display text for a selection list: a zero value gets a fixed "select all"
 * label, and any other value gets its text from Utilities.GetDisplay.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    public class DocumentItem
    {
        public Document Document { get; private set; }
        public string DocumentStr { get; private set; }
        public DocumentItem(Document _doc)
        {
            Document= _doc;
            if(_doc==0)
            {
                DocumentStr = "انتخاب همه";
                return;
            }
            DocumentStr = Utilities.GetDisplay(Document);
        }
    }
}
