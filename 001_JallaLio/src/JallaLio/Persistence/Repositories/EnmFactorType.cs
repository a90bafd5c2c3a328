using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The invoice kinds data check 50 reads from Order.FactorType, which holds the Document value
    /// of the invoice. Sales and sales returns are this version's Document.Sell and
    /// Document.BackSell; the "samane" sales and capital purchases are kinds this version's Document
    /// does not have, numbered after its last value, so no invoice here carries them.
    /// </summary>
    internal enum EnmFactorType
    {
        Foroush = Document.Sell,
        MarjooForoosh = Document.BackSell,
        SamaneDuni = 881,
        KharidSarmaye = 882
    }
}
