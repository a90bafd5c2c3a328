/*
 * Wraps an EnChequeType with two derived views: its translated display text and the enum's numeric
 * value cast to short, both recomputed on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Cheque
{
    public class ChequeTypeModel
    {
        public EnChequeType ChequeType { get; set; }

        public string ChequeTypeStr => Utilities.GetTranslate(Utilities.GetDisplay(ChequeType));

        public short ChequeTypeShort => (short)ChequeType;

        public ChequeTypeModel(EnChequeType model)
        {
            ChequeType = model;
        }
    }
}
