/*
 * Pairs a Document value with display text fixed at construction: Document.ALL gets its own
 * translated label, and others get their translated display name.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class DocumentItem
    {
        public Document Document { get; private set; }

        public string DocumentStr { get; private set; }

        public DocumentItem(Document _doc)
        {
            Document = _doc;
            if (_doc == Document.ALL)
                DocumentStr = "انتخاب همه".GetTranslate();
            else
                DocumentStr = Document.GetDisplay().GetTranslate();
        }
    }
}
