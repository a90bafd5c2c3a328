/*
 * Builds lists of price-type entries for display. Each call creates a new list and sets only
 * ValueMember on every entry. GetSellPrices returns eleven entries: none, the two last-sell
 * options, then sell1 to sell8. GetSellPrices_fixedTo8Items returns only sell1 to sell8.
 */
using System;
using System.Collections.Generic;
using static PacketParser.Entities.WebErrorLog;

namespace PacketParser.Entities.Accounting
{
    public class PriceTypes : EnumForUi<EnPriceType>
    {
        public static List<PriceTypes> GetSellPrices()
        {
            var retLst = new List<PriceTypes>();
            try
            {
                // The order of Add calls is the order the entries appear in the list. Entries are
                // not sorted here.
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.none });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.LastSellToAll });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.LastSellToCus });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell1 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell2 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell3 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell4 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell5 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell6 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell7 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell8 });

            }
            catch (Exception ex)
            {
                // Exceptions are logged and the list built so far is still returned.
                ErrorLogInstance.StartLog(ex);

            }
            return retLst;

        }
        public static List<PriceTypes> GetSellPrices_fixedTo8Items()
        {
            var retLst = new List<PriceTypes>();
            try
            {

                // Leaves out none and the last-sell options, so exactly eight entries are
                // returned.
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell1 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell2 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell3 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell4 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell5 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell6 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell7 });
                retLst.Add(new PriceTypes { ValueMember = EnPriceType.sell8 });
            }
            catch (Exception ex)
            {
                // A failure here also returns the entries added before it, not null.
                ErrorLogInstance.StartLog(ex);

            }

            return retLst;

        }

    }


}
